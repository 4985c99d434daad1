/*
 * Styles one numbered rank row according to a RankFormat. It sets the number label's visibility,
 * colour and size, the row background, and whether the next-unlock price panel shows. Alternating
 * row backgrounds come from a rank number parsed out of the GameObject's name.
 */
using UnityEngine;

public class GuildRankEntryFormat : NumberedColumnEntryFormat
{
	// Public
	public NextUnlockDisplay UnlockDisplay;

	public Color UnlockedColor;
	public Color DefaultColor;
	public Color GuildRankColor;
	public Color DefaultBackgroundColor;
	public Color AlternateBackgroundColor;
	public Color NextUnlockBackgroundColor;
	public Color GuildRankBackgroundColor;
	public int DefaultFontSize;
	public int GuildRankFontSize;

	/// <summary>
	/// Write-only; assigning it restyles the row at once through OnFormatChange.
	/// </summary>
	public RankFormat Format
	{
		set
		{
			OnFormatChange(value);
		}
	}

	// Inits the format
	public void OnFormatChange(RankFormat format)
	{
		// Every branch sets the price panel's visibility, so switching formats never leaves it
		// showing on a numbered row. Label size changes are followed by MakePixelPerfect.
		switch(format)
		{
		case RankFormat.UNLOCKED:
			NumberLabel.gameObject.SetActive(true);
			NumberLabel.color = UnlockedColor;
			NumberLabel.MaxShrinkScale = DefaultFontSize;
			NumberLabel.MakePixelPerfect();
			Background.color = GetBackgroundColor();
			UnlockDisplay.ParentObject.SetActive(false);
			break;

		case RankFormat.NEXT_UNLOCK:
			// The price replaces the number here and is recomputed each time the row switches to
			// this format.
			NumberLabel.gameObject.SetActive(false);
			Background.color = NextUnlockBackgroundColor;
			UnlockDisplay.ParentObject.SetActive(true);
			UnlockDisplay.PriceLabel.text = GetCost();
			break;

		case RankFormat.GUILD_RANK:
			NumberLabel.gameObject.SetActive(true);
			NumberLabel.color = GuildRankColor;
			NumberLabel.MaxShrinkScale = GuildRankFontSize;
			NumberLabel.MakePixelPerfect();
			Background.color = GuildRankBackgroundColor;
			UnlockDisplay.ParentObject.SetActive(false);
			break;
		case RankFormat.GUILD_RANK_UNLOCKED:
			NumberLabel.gameObject.SetActive(true);
			NumberLabel.color = UnlockedColor;
			NumberLabel.MaxShrinkScale = GuildRankFontSize;
			NumberLabel.MakePixelPerfect();
			Background.color = GuildRankBackgroundColor;
			UnlockDisplay.ParentObject.SetActive(false);
			break;

		// Any unlisted value is styled like DEFAULT.
		case RankFormat.DEFAULT:
		default:
			NumberLabel.gameObject.SetActive(true);
			NumberLabel.color = DefaultColor;
			NumberLabel.MaxShrinkScale = DefaultFontSize;
			NumberLabel.MakePixelPerfect();
			Background.color = GetBackgroundColor();
			UnlockDisplay.ParentObject.SetActive(false);
			break;
		}
	}

	Color GetBackgroundColor()
	{
		// Reads the characters at indexes 1 to 3 of the GameObject name as the rank. A name
		// shorter than four characters, or non-digits there, makes Substring or int.Parse throw.
		// For example, "x012" gives 12, which is even, so DefaultBackgroundColor applies.
		var rank = int.Parse(name.Substring(1, 3));

		return rank % 2 == 0 ? DefaultBackgroundColor : AlternateBackgroundColor;
	}

	string GetCost()
	{
		// Uses the cumulative gold for the current perks level and formats it in short form after
		// casting to int.
		return DkUtil.FormatShortAmountText((int) GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(GameManager.CoreData.GuildPerks.GuildPerksLevel));
	}

	[System.Serializable]
	public class NextUnlockDisplay
	{
		public GameObject ParentObject;
		public UILabel PriceLabel;
	}

	public enum RankFormat
	{
		UNLOCKED,
		NEXT_UNLOCK,
		GUILD_RANK,
		GUILD_RANK_UNLOCKED,
		DEFAULT
	}
}
