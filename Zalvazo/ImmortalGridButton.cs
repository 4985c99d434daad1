/*
 * Drives one immortal's button in a selection grid by turning an ImmortalWindow status into an
 * ImmortalGrid preset and passing that preset by ref to the nested portrait, overlay, level, cost,
 * revive-timer and info displays, each of which shows or hides its own parts. The preset in
 * m_setting is the only state the displays share, and State reads it back through ImmortalGrid
 * instead of storing the status. Start subscribes to the revive-timer display's two expiry events
 * and OnDestroy removes them. Each frame, Update polls that display while the preset shows a
 * timer, and the button re-raises each expiry with itself as the argument.
 */
using UnityEngine;
using System;

/// <summary>
/// An interactable immortal button used for selecting this immortal.
/// </summary>
public sealed class ImmortalGridButton : GuardPostGridButton
{
	#region Hook-Up References
	[Space(8)]  
	[SerializeField]
	public PortraitDisplay  Portrait;
	[SerializeField]
	public Overlay          DisabledOverlay;
	[SerializeField]
	public LevelDisplay     Level;
	[SerializeField]
	public CostDisplay      Cost;
	[SerializeField]
	public ReviveTimerDisplay ReviveTimer;
	[SerializeField]
	public InfoDisplay      Info;
	#endregion //Hook-Up References

	#region Class Variables
	ImmortalGrid.Preset m_setting;
	#endregion //Class Variables

	#region Unity API
	void Start()
	{
		ReviveTimer.CapturedTimeExpired += CapturedTimeExpire;
		ReviveTimer.ReviveTimeExpired += ReviveTimeExpire;
	}

	void Update()
	{
		// Until State is first assigned, m_setting holds its default value, so polling depends on
		// that default's ShowReviveTimer flag.
		if(m_setting.ShowReviveTimer == true)
		{
			ReviveTimer.Refresh(ref m_setting);
		}
	}

	void OnDestroy()
	{
		ReviveTimer.CapturedTimeExpired -= CapturedTimeExpire;
		ReviveTimer.ReviveTimeExpired -= ReviveTimeExpire;
	}
	#endregion //Unity API

	#region Properties
	public event Action<ImmortalGridButton> CapturedTimeExpired;
	public event Action<ImmortalGridButton> ReviveTimeExpired;
	public ImmortalWindow.ImmortalStatus State
	{
		get
		{
			return ImmortalGrid.GetStateByPreset(m_setting);
		}
		set
		{
			ChangeState(value);
		}
	}

	/// <summary>
	/// Starts as an empty Currency, so PurchaseCost is never null even before a cost is assigned.
	/// </summary>
	Currency m_purchaseCost = new Currency();
	public Currency PurchaseCost
	{
		get
		{
			return m_purchaseCost;
		}
		set
		{
			ChangePurchaseCost(value);
		}
	}
	
	/// <summary>
	/// Write-only; the text goes straight to the disabled overlay's label and is not kept here.
	/// </summary>
	public string RequirementText
	{
		set
		{
			ChangeRequirementText(value);
		}
	}
	#endregion //Properties

	#region Helper Methods
	protected override void ChangeImmortal(string immortal)
	{
		m_immortal = immortal;
		Portrait.Update(m_immortal);
		// Resetting the timer display drops its cached owned-immortal record, so the next Refresh
		// looks up the new name.
		ReviveTimer.SetImmortal(immortal);
	}

	protected override void ChangeTier(uint tier)
	{
		m_tier = tier;
		Level.Update(DisplayTier);
	}

	protected override void ChangeSelected(bool selected)
	{
		// Only the border changes; the preset decides whether the selected colour is allowed.
		Portrait.Select(selected, ref m_setting);
	}

	void ChangeRequirementText(string text)
	{
		DisabledOverlay.Update(text);
	}

	void ChangeState(ImmortalWindow.ImmortalStatus state)
	{
		m_setting = ImmortalGrid.GetPresetByState(state);

		// Portrait.Refresh ends by calling Select, so a state change also reapplies the stored
		// selection under the new preset.
		Portrait.Refresh(ref m_setting);
		DisabledOverlay.Refresh(ref m_setting);
		Level.Refresh(ref m_setting);
		Cost.Refresh(ref m_setting);
		ReviveTimer.Refresh(ref m_setting);
		Info.Refresh(ref m_setting);
	}

	void ChangePurchaseCost(Currency cost)
	{
		// Copies both fields into this button's own Currency instead of keeping the caller's
		// object.
		m_purchaseCost.amount = cost.amount;
		m_purchaseCost.currencyType = cost.currencyType;
		Cost.SetCost(m_purchaseCost);		
	}	
	#endregion //Helper Methods

	#region Event Responses
	void CapturedTimeExpire()
	{
		// The null check lets the timer expire with no listeners attached.
		if(CapturedTimeExpired != null)
		{
			CapturedTimeExpired(this);
		}
	}
	
	void ReviveTimeExpire()
	{
		if(ReviveTimeExpired != null)
		{
			ReviveTimeExpired(this);
		}
	}
	#endregion //Event Responses

	[System.Serializable]
	public class PortraitDisplay
	{
		public UISprite Icon;       //Foreground portrait image.
		public UISprite Background; //Background portrait image.
		public UISprite Border;     //Border surrounding the portrait images.
		public GameObject CageBars; //Graphic of cage bars that will overlap the portrait.
		public GameObject CheckMark;//Graphic of check mark that will overlap the portrait.
		bool m_selected;            //True when the user clicks on this portrait button.

		public void Update(string immortal)
		{
			Icon.spriteName = DkUtil.GetCreatureSpriteName(immortal);
			Icon.MakePixelPerfect();
		}

		public void Select(bool selected, ref ImmortalGrid.Preset setting)
		{
			m_selected = selected;

			// With a Captured preset and selected set to true, the border takes the Selected
			// colour; under the Active preset the border keeps Active's BorderColor even when
			// selected.
			if(m_selected == true && setting != ImmortalGrid.Active)
			{
				Border.color = ImmortalWindowColorScheme.GetColor(ImmortalWindowColorScheme.IconBorder.Options.Selected);
			}
			else
			{
				Border.color = setting.BorderColor;
			}
		}

		public void Refresh(ref ImmortalGrid.Preset setting)
		{
			Icon.grayscale = setting.Grayscale;
			Background.color = setting.BackgroundTint;
			CageBars.SetActive(setting.ShowCage);
			CheckMark.SetActive(setting.ShowCheckMark);
			
			// The icon is fitted to the cage graphic's scale while the cage is shown, and
			// otherwise to the background's scale.
			if(CageBars.activeSelf == true)
			{
				DkUtil.FitKeepingRatio(Icon.transform, CageBars.transform.localScale, true);
			}
			else
			{
				DkUtil.FitKeepingRatio(Icon.transform, Background.cachedTransform.localScale, true);
			}

			Select(m_selected, ref setting);
		}
	}

	[System.Serializable]
	public class Overlay
	{
		public GameObject ParentObject;         //Parent object of this whole sub structure.
		public UILabel RequirementLabel;        //Ex. You need level X of Y to use Z (only visible when locked).
		
		public void Update(string requirement)
		{
			RequirementLabel.text = requirement; 
		}

		public void Refresh(ref ImmortalGrid.Preset setting)
		{
            // The overlay and its requirement text appear only for presets that are not enabled.
            ParentObject.SetActive(!setting.Enabled);
		}
	}
	
	[System.Serializable]
	public class LevelDisplay
	{
		public GameObject ParentObject;         //Parent object of this whole sub structure.
		public UISprite Icon;                   //Background image for the level.
		public UILabel Label;                   //Number text for the level.
		
		public void Update(uint level)
		{
			Label.text = level.ToString(); 
		}
		
		public void Refresh(ref ImmortalGrid.Preset setting)
		{
			ParentObject.SetActive(setting.ShowTier);
			// The tier icon is tinted Disabled whenever the preset greys out the portrait.
			if(setting.Grayscale == true)
			{
				Icon.color = ImmortalWindowColorScheme.GetColor(ImmortalWindowColorScheme.TierIconTint.Options.Disabled);
			}
			else
			{
				Icon.color = ImmortalWindowColorScheme.GetColor(ImmortalWindowColorScheme.TierIconTint.Options.Enabled);
			}
		}
	}

	[System.Serializable]
	public class ReviveTimerDisplay
	{
		public GameObject ParentObject;  //Parent object of this whole sub structure.
		public UISlider TimeSlider;      //Slider that shows pecent time left to recovery from captured or captured circle cooldown.
		public UILabel TimeLabel;        //Text in the slider that overlaps it that shows the cooldown time left.
		string m_immortalName;
		ArmyData.OwnedImmortal m_immortal;

		public event Action CapturedTimeExpired;
		public event Action ReviveTimeExpired;

		public void SetImmortal(string immortal)
		{
			m_immortalName = immortal;
			m_immortal = null;
		}

		public void Refresh(ref ImmortalGrid.Preset setting)
		{
			// The owned immortal is looked up lazily and cached. If no name is set or the player
			// owns no such immortal, Refresh returns before touching visibility.
			if(m_immortal == null)
			{
				if(m_immortalName == null)
				{
					return;
				}

				m_immortal = GameManager.CurrentPlayer.army.GetOwnedImmortal(m_immortalName);
				if(m_immortal == null)
				{
					return;
				}
			}

			ParentObject.SetActive(setting.ShowReviveTimer);

			if(setting.ShowReviveTimer)
			{
				long capturedTimeLeftMS = m_immortal.CapturedTimeLeftMS;
				long reviveTimeLeftMS = m_immortal.CooldownTimeLeftMS;

                // An elapsed knockdown timer raises ReviveTimeExpired and skips the label and
                // slider updates. Because Update calls Refresh every frame, the event fires again
                // on each call until the preset stops showing the timer.
                if (m_immortal.knockdown_timer.HasElapsed == true)
                {
					if(ReviveTimeExpired != null)
					{
						ReviveTimeExpired();
					}
					return;
                }
				else if(setting == ImmortalGrid.Captured || setting == ImmortalGrid.CapturedActive)
				{
					if(capturedTimeLeftMS <= 0 && CapturedTimeExpired != null)
					{
						CapturedTimeExpired();
					}
				}
				
				// The label shows the cooldown time left, while the slider shows the knockdown
				// timer's percent complete.
				if(TimeLabel != null)
				{
					TimeLabel.text = DkUtil.FormatShortTimerTextMS(reviveTimeLeftMS, 2);
				}

				TimeSlider.sliderValue = m_immortal.knockdown_timer.PercentComplete;
			}
		}
	}

	[System.Serializable]
	public class InfoDisplay
	{
		public GameObject ParentObject;         //Parent object of this whole sub structure.

		public void Refresh(ref ImmortalGrid.Preset setting)
		{
			// The info button follows the preset's ShowInfoButton flag alone.
			ParentObject.SetActive(setting.ShowInfoButton);
		}
	}
}
