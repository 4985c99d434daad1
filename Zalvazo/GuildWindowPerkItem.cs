/*
 * Draws one guild perk entry with a name, icon, tier, description and gold meter, in one of four
 * states. Each state method sets the same group of widgets, so the last call decides how the entry
 * looks, whatever state it was in before. The name, icon and tier setters write both the coloured
 * and the grayscale copies. Because of that, switching Grayscale only changes which picture region
 * is active.
 */
using UnityEngine;

public class GuildWindowPerkItem : MonoBehaviour
{
	public UILabel PerkName;
	public UILabel ShiftedName;
	public UILabel Description;
	public UISprite IconColored;
	public UISprite IconGrayscale;
	public UISprite IconBackground;
	public UILabel TierColored;
	public UILabel TierGrayscale;
	public GameObject PictureRegionColored;
	public GameObject PictureRegionGrayscale;

	public GameObject UnlockMark;
	public GameObject RequiresGuild;
	public GameObject GoldMeter;
	public GameObject Locked;

	public UILabel LevelRequired;

	public UISprite GoldSliderForeground;
	public UISprite GoldIcon;
	public UISlider GoldSlider;
	public UILabel GoldDonatedLabel;

	public UIDragPanelContents DragPanelContents;

	/// <summary>
	/// Colours used by the state methods for text, the gold slider, the coin icon and the icon
	/// background.
	/// </summary>
	private Color c_ENABLED_COLOR = Color.white;
	private Color c_HIGHLIGHT_COLOR = Color.yellow;
	private Color c_DISABLED_COLOR = Color.grey;
	private Color c_SLIDER_ENABLED_COLOR = new Color(0.8671875f, 0.73046875f, 0.2734375f);
	private Color c_SLIDER_DISABLED_COLOR = new Color(0.3f, 0.3f, 0.3f);
	private Color c_SLIDER_COIN_ENABLED_COLOR = new Color(1f, 1f, 1f);
	private Color c_SLIDER_COIN_DISABLED_COLOR = new Color(0.5f, 0.5f, 0.5f);
	private Color c_UNLOCKED_BACKGROUND_COLOR = new Color(0.3203125f, 0.33984375f, 0.53125f);
	private Color c_UNLOCKING_BACKGROUND_COLOR = new Color(0.8671875f, 0.73046875f, 0.2734375f);
	private Color c_LOCKED_BACKGROUND_COLOR = new Color(0.5f, 0.5f, 0.5f);

	public string Name
	{
		set
		{
			PerkName.text = value;
			ShiftedName.text = value;
		}
	}

	public string Icon
	{
		set
		{
			// Both sprites use the same name and are resized to the sprite's pixel size, so the
			// coloured and grayscale pictures line up.
			IconColored.spriteName = IconGrayscale.spriteName = value;
			IconColored.MakePixelPerfect();
			IconGrayscale.MakePixelPerfect();
		}
	}

	public string Tier
	{
		set
		{
			TierColored.text = value;
			TierGrayscale.text = value;
		}
	}
	public bool Grayscale
	{
		set
		{
			// Exactly one of the two picture regions is active at a time.
			PictureRegionColored.gameObject.SetActive(!value);
			PictureRegionGrayscale.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Unlocked perks hide the gold meter and show the unlock mark on a coloured picture.
	/// </summary>
	public void SetUnlocked()
	{
		Description.color = c_ENABLED_COLOR;
		PerkName.color = c_ENABLED_COLOR;

		GoldMeter.SetActive(false);
		GoldSliderForeground.grayscale = false;
		GoldSliderForeground.color = c_SLIDER_ENABLED_COLOR;
		GoldIcon.grayscale = false;
		GoldIcon.color = c_SLIDER_COIN_ENABLED_COLOR;

		RequiresGuild.SetActive(false);
		UnlockMark.SetActive(true);

		Locked.SetActive(false);
		PerkName.gameObject.SetActive(true);

		IconBackground.color = c_UNLOCKED_BACKGROUND_COLOR;

		Grayscale = false;
	}

	/// <summary>
	/// A perk being unlocked shows a full-colour gold meter and highlighted text.
	/// </summary>
	public void SetUnlocking()
	{
		Description.color = c_HIGHLIGHT_COLOR;
		PerkName.color = c_HIGHLIGHT_COLOR;

		GoldMeter.SetActive(true);
		GoldSliderForeground.grayscale = false;
		GoldSliderForeground.color = c_SLIDER_ENABLED_COLOR;
		GoldIcon.grayscale = false;
		GoldIcon.color = c_SLIDER_COIN_ENABLED_COLOR;

		RequiresGuild.SetActive(false);
		UnlockMark.SetActive(false);

		Locked.SetActive(false);
		PerkName.gameObject.SetActive(true);

		IconBackground.color = c_UNLOCKING_BACKGROUND_COLOR;

		Grayscale = false;
	}

	/// <summary>
	/// Locked perks grey out the gold meter and coin, hide the name and show the lock.
	/// </summary>
	public void SetLocked()
	{
		Description.color = c_DISABLED_COLOR;
		PerkName.color = c_DISABLED_COLOR;

		GoldMeter.SetActive(true);
		GoldSliderForeground.grayscale = true;
		GoldSliderForeground.color = c_SLIDER_DISABLED_COLOR;
		GoldIcon.grayscale = true;
		GoldIcon.color = c_SLIDER_COIN_DISABLED_COLOR;

		RequiresGuild.SetActive(false);
		UnlockMark.SetActive(false);

		Locked.SetActive(true);
		PerkName.gameObject.SetActive(false);

		IconBackground.color = c_LOCKED_BACKGROUND_COLOR;

		Grayscale = true;
	}

	/// <summary>
	/// Shows that the guild's level is too low: the gold meter is hidden, the guild requirement is
	/// shown, the name stays visible and the picture switches to grayscale.
	/// </summary>
	public void SetGuildLevelNotEnough()
	{
		Description.color = c_DISABLED_COLOR;
		PerkName.color = c_DISABLED_COLOR;

		GoldMeter.SetActive(false);
		GoldSliderForeground.grayscale = false;
		GoldSliderForeground.color = c_SLIDER_DISABLED_COLOR;
		GoldIcon.grayscale = false;
		GoldIcon.color = c_SLIDER_COIN_DISABLED_COLOR;

		RequiresGuild.SetActive(true);
		UnlockMark.SetActive(false);

		Locked.SetActive(false);
		PerkName.gameObject.SetActive(true);

		IconBackground.color = c_LOCKED_BACKGROUND_COLOR;

		Grayscale = true;
	}
}
