/*
 * Holds the immortal window's colors, set in the inspector and grouped into serializable nested
 * classes, each with its own Options enum. Awake stores the component in the static Instance. Each
 * static GetColor overload reads the matching group field on that instance, so the overloads work
 * only after a scheme has woken. Each group's GetColor maps an enum value to the color field of
 * the same name. Values outside a group's cases fall back to a default chosen per group.
 */
using UnityEngine;

public class ImmortalWindowColorScheme : MonoBehaviour 
{
	#region Static Members
	/// <summary>
	/// Set by whichever scheme ran Awake last. While it is null, every static GetColor call throws
	/// NullReferenceException.
	/// </summary>
	public static ImmortalWindowColorScheme Instance = null;
	#endregion

	#region Nested Types
	[System.Serializable]
	public class IconBorder
	{
		/// <summary>
		/// Values start at 0 in the declared order; Default is also the fallback for values outside
		/// the listed cases.
		/// </summary>
		public enum Options
		{
			Active = 0,
			Captured,
			CapturedActive,
			Reviving,
			RevivingActive,
			Unlocked,
			Locked,
			Selected,
			Default
		}

		public Color Active;
		public Color Captured;
		public Color CapturedActive;
		public Color Reviving;
		public Color RevivingActive;
		public Color Unlocked;
		public Color Locked;
		public Color Selected;
		public Color Default;

		public Color GetColor(Options option)
		{
			switch(option)
			{
				case Options.Active:
					return Active;
				case Options.Captured:
					return Captured;
				case Options.CapturedActive:
					return CapturedActive;
				case Options.Reviving:
					return Reviving;
				case Options.RevivingActive:
					return RevivingActive;
				case Options.Unlocked:
					return Unlocked;
				case Options.Locked:
					return Locked;
				case Options.Selected:
					return Selected;
				// Both Options.Default and any cast value outside the enum, such as (Options)42,
				// land here.
				default:
					return Default;
			}
		}
	}

	[System.Serializable]
	public class BackgroundTint
	{
		public enum Options
		{
			Captured = 0,
			Reviving,
			Unlocked,
			Locked,
			Default
		}

		public Color Captured;
		public Color Reviving;
		public Color Unlocked;
		public Color Locked;
		public Color Default;

		public Color GetColor(Options option)
		{
			switch(option)
			{
				case Options.Captured:
					return Captured;
				case Options.Reviving:
					return Reviving;
				case Options.Unlocked:
					return Unlocked;
				case Options.Locked:
					return Locked;
				default:
					return Default;
			}
		}
	}

	[System.Serializable]
	public class TierIconTint
	{
		public enum Options
		{
			Enabled = 0,
			Disabled
		}

		public Color Enabled;
		public Color Disabled;

		public Color GetColor(Options option)
		{
			switch(option)
			{
				case Options.Enabled:
					return Enabled;
				// Only Enabled has its own case, so Disabled and every other value return the
				// Disabled color.
				default:
					return Disabled;
			}
		}
	}

	[System.Serializable]
	public class ActionButton
	{
		public enum Options
		{
			BuyNowGold = 0,
			BuyNowStone,
			BuyNowGems,
			BuyNowCombatPoints
		}

		/// <summary>
		/// The fields are declared in a different order from the enum. GetColor matches by name, so
		/// neither order affects the lookup.
		/// </summary>
		public Color BuyNowGold;
		public Color BuyNowStone;
		public Color BuyNowCombatPoints;
		public Color BuyNowGems;

		public Color GetColor(Options option)
		{
			switch(option)
			{
				case Options.BuyNowGold:
					return BuyNowGold;
				case Options.BuyNowStone:
					return BuyNowStone;
				case Options.BuyNowGems:
					return BuyNowGems;
				case Options.BuyNowCombatPoints:
					return BuyNowCombatPoints;
				// Values outside the enum fall back to the gems color.
				default:
					return BuyNowGems;
			}
		}
	}

	[System.Serializable]
	public class IdleText
	{
		public enum Options
		{
			SelectImmortal = 0,
			ReadyForBattle
		}

		public Color SelectImmortal;
		public Color ReadyForBattle;

		public Color GetColor(Options option)
		{
			switch(option)
			{
				case Options.SelectImmortal:
					return SelectImmortal;
				case Options.ReadyForBattle:
					return ReadyForBattle;
				default:
					// Values outside the enum fall back to the SelectImmortal color.
					return SelectImmortal;
			}
		}
	}

	[System.Serializable]
	public class PurchaseCost
	{
		public enum Options
		{
			Affordable = 0,
			NotAffordable
		}

		public Color Affordable;
		public Color NotAffordable;

		public Color GetColor(Options option)
		{
			switch(option)
			{
				case Options.Affordable:
					return Affordable;
				case Options.NotAffordable:
					return NotAffordable;
				default:
					// Values outside the enum fall back to the affordable color.
					return Affordable;
			}
		}
	}
	#endregion

	#region Instance Members
	//instance properties exposed in inspector
	public IconBorder Border = null;
	public BackgroundTint Background = null;
	public TierIconTint Tier = null;
	public ActionButton Button = null;
	public IdleText Idle = null;
	public PurchaseCost Cost = null;
	#endregion

	#region Static Methods
	public static Color GetColor(IconBorder.Options option)
	{
		return ImmortalWindowColorScheme.Instance.Border.GetColor(option);
	}
	
	public static Color GetColor(BackgroundTint.Options option)
	{
		return ImmortalWindowColorScheme.Instance.Background.GetColor(option);
	}

	public static Color GetColor(TierIconTint.Options option)
	{
		return ImmortalWindowColorScheme.Instance.Tier.GetColor(option);
	}

	public static Color GetColor(ActionButton.Options option)
	{
		return ImmortalWindowColorScheme.Instance.Button.GetColor(option);
	}

	public static Color GetColor(IdleText.Options option)
	{
		return ImmortalWindowColorScheme.Instance.Idle.GetColor(option);
	}

	public static Color GetColor(PurchaseCost.Options option)
	{
		return ImmortalWindowColorScheme.Instance.Cost.GetColor(option);
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		ImmortalWindowColorScheme.Instance = this;
	}
	#endregion
}
