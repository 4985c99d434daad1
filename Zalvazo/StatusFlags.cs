/*
 * A fixed 11-bit set of StatusFlag values, indexed by the enum's integer value. Enumerating it
 * yields only the set flags, in ascending order. Xor returns a new set holding the flags that
 * differ between two sets, which lets callers find changed flags.
 */
using System.Collections;
using System.Text;

public class StatusFlags : IEnumerable
{
	private readonly BitArray m_bitArray;

	public StatusFlags() { m_bitArray = new BitArray(11, false); }
	public StatusFlags(bool value) { m_bitArray = new BitArray(11, value); }
	/// <summary>
	/// The bits are copied, so changing the new set leaves the source untouched.
	/// </summary>
	public StatusFlags(StatusFlags flags) { m_bitArray = new BitArray(flags.m_bitArray); }

	public static readonly StatusFlags All = new StatusFlags(true);
	public static readonly StatusFlags None = new StatusFlags(false);

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	public bool this[StatusFlag flag]
	{
		get { return m_bitArray[(int)flag]; }
		set	{ m_bitArray[(int)flag] = value; }
	}

	public void Clear()
	{
		m_bitArray.SetAll(false);
	}

	/// <summary>
	/// Returns the capacity (11), not the number of set flags.
	/// </summary>
	public int Count()
	{
		return m_bitArray.Count;
	}

	public Enumerator GetEnumerator()
	{
		return new Enumerator(m_bitArray);
	}

	public static StatusFlags Xor(StatusFlags a, StatusFlags b)
	{
		var result = new StatusFlags(a);
		result.m_bitArray.Xor(b.m_bitArray);
		return result;
	}
	
	public override string ToString()
	{
		var builder = new StringBuilder();
		foreach (var flag in this)
		{
			if (builder.Length > 0)
				builder.Append(", ");

			// Set flags are joined by ", " with the "STATUS_" prefix removed.
			builder.Append(flag.ToString().Replace("STATUS_", string.Empty));
		}
		
		return builder.ToString();
	}
	
	public class Enumerator : IEnumerator
	{
		private int m_index;
		private BitArray m_bitArray;

		public Enumerator(BitArray bitArray)
		{
			m_bitArray = bitArray;
			m_index = -1;
		}

		object IEnumerator.Current { get { return this.Current; } }

		public bool MoveNext()
		{
			do
			{
				m_index++;
			} while (m_index < m_bitArray.Length && m_bitArray[m_index] == false);

			return m_index < m_bitArray.Length;
		}

		public void Reset() { m_index = -1; }

		/// <summary>
		/// Meaningful only after MoveNext has returned true.
		/// </summary>
		public StatusFlag Current { get { return (StatusFlag)m_index; } }
	}
}
