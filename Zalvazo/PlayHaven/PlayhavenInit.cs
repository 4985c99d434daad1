/*
 * On start, finds the scene object named PlayHavenManager and asks its PlayHavenManager component
 * to open a notification. The PlayHaven namespace below holds plain result records for an error
 * (code and text), a reward and a purchase, each with a ToString that joins its fields into one
 * readable line.
 */
using UnityEngine;

public class PlayhavenInit : MonoBehaviour {
   GameObject ourPlayHaven; 

	void Start () {
      ourPlayHaven = GameObject.Find("PlayHavenManager");
      PlayHaven.PlayHavenManager ForPlayHaven = ourPlayHaven.GetComponent<PlayHaven.PlayHavenManager>();
        if(ForPlayHaven != null) 
        {
          ForPlayHaven.OpenNotification();
        }
        
	}
}

namespace PlayHaven
{
	public class Error
	{
		public int code = 0;

		public string description = string.Empty;
		
		public override string ToString()
		{
			return "code: " + code + ", description: " + description;
		}
	}
	
	public class Reward
	{
		public string receipt = null;

		public string name = null;

		public int quantity = 0;

		public override string ToString()
		{
			return "name: " + name + ", quantity: " + quantity + ", receipt: " + receipt;
		}
	}
	
	public class Purchase
	{
		public string productIdentifier = null;

		public int quantity = 0;

		public string receipt = null;

		public string orderId = null;
		
		/*
		 * The price of the purchase in the given store
		 */
		public double price = 0;
		
		/*
		 * Get or sets the store the purchase was made from
		 */
		public string store = null;

		public override string ToString()
		{
			// Only product, quantity and receipt are printed; orderId, price and store are not
			// part of this text.
			return "productIdentifier: " + productIdentifier + ", quantity: " + quantity + ", receipt: " + receipt;
		}
	}
}
