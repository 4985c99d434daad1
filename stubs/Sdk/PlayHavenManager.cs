// Stand-in for the ads/cross-promotion SDK's manager (PlayHaven.PlayHavenManager, and the same
// class in the global namespace). It never has content: a content request shows nothing, no
// purchase prompt is ever presented, and purchase tracking records nothing.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenManager : MonoBehaviour
	{
		static PlayHavenManager s_instance;

		/// <summary>The manager in the scene, or null when there is none.</summary>
		public static PlayHavenManager Instance
		{
			get { return s_instance; }
		}

		/// <summary>Whether the user opted out of ad tracking.</summary>
		public bool OptOutStatus { get; set; }

		/// <summary>Raised when content offers a purchase; there is never content, so never raised.</summary>
		public event PurchasePresentedTriggerHandler OnPurchasePresented
		{
			add { }
			remove { }
		}

		void Awake()
		{
			if (s_instance == null) s_instance = this;
		}

		void OnDestroy()
		{
			if (s_instance == this) s_instance = null;
		}

		/// <summary>There is no content for any placement; nothing is shown.</summary>
		public void ContentRequest(string placement)
		{
		}

		/// <summary>There are no notifications to open.</summary>
		public void OpenNotification()
		{
		}

		/// <summary>Records nothing.</summary>
		public void ProductPurchaseTrackingRequest(Purchase purchase, PurchaseResolution resolution)
		{
		}
	}
}

/// <summary>The same manager under the name the game also uses without the namespace.</summary>
public class PlayHavenManager : PlayHaven.PlayHavenManager
{
}
