using UnityEngine;

public class MathI 
{
	/// <summary>
	/// Negative y returns 1, the same as y = 0. Overflow wraps silently, since int math is
	/// unchecked by default.
	/// </summary>
	public static int Pow(int x, int y) 
	{
		if ( y == 0 ) 
		{
			return 1;
		}
		
		int retVal = 1;
		for ( int i=0; i<y; ++i ) 
		{
			retVal *= x;
		}
		
		return retVal;
	}
	
	// Integer square root by Newton's iteration
	public static int Sqrt(int num) 
	{
		if (num == 0) 
		{
			return 0; // Avoid zero divide
		}
		// Starts at or above the true root so the estimates only decrease. For 10: 6, then 3, then
		// stops at 3.
		int n = (num / 2) + 1; // Initial estimate, never low
		int n1 = (n + (num / n)) / 2;
		while (n1 < n) 
		{
			n = n1;
			n1 = (n + (num / n)) / 2;
		}
		return n;
	}

	public static int RandomSign()
	{
		// RandomRange is assumed inclusive, so 0 or 1 maps to -1 or +1.
		return NGUITools.RandomRange(0, 1) * 2 - 1;
	}
}
