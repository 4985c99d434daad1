/*
 * Shows one prize tier row. The rank picks between a ring, a gold, silver or bronze medal, or a
 * numeric rank label, and the reward amounts are scaled larger for higher places. Zero rewards
 * hide their own entries.
 */
using System;
using UnityEngine;

public class PayoutItem : MonoBehaviour
{
	//--------------------------
	//    Serialized Members
	//--------------------------
	[SerializeField]
	private UISprite Ring;

	[SerializeField]
	private UISprite Medal;

	[SerializeField]
	private UILabel Rank;

	[SerializeField]
	private Reward Dreadstones;

	[SerializeField]
	private Reward Gems;

	[SerializeField]
	private UISprite Divider;

	[Serializable]
	private class Reward
	{
		[SerializeField]
		private GameObject Parent;

		[SerializeField]
		private UILabel Quantity;

		public void Set(uint quantity, uint textSize)
		{
			// A zero amount hides the whole reward entry, though its label text and scale are
			// still set.
			Parent.SetActive(quantity != 0);
			Quantity.text = DkUtil.FormatAmountText(quantity);

			Quantity.transform.localScale = new Vector3(textSize, textSize, 1.0f);
		}
	}

	private const string c_MEDAL_GOLD = "icon_medal_gold";
	private const string c_MEDAL_SILVER = "icon_medal_silver";
	private const string c_MEDAL_BRONZE = "icon_medal_bronze";

	/// <summary>
	/// Reward text scales by rank: index 0 is first place and index 3 covers fourth and below.
	/// </summary>
	private static uint[] c_TEXT_SIZE = new uint[] { 31, 28, 26, 24 };

	public void Set(bool elite, GuildTournamentWinners.Rank rank, ScheduledTournamentData.ScheduledTournament.Payout payout)
	{
		switch(rank)
		{
			case GuildTournamentWinners.Rank.FIRST:
				// Elite first place shows the ring; standard first place shows the gold medal.
				Ring.gameObject.SetActive(elite);
				Medal.gameObject.SetActive(!elite);
				Medal.spriteName = c_MEDAL_GOLD;
				Rank.gameObject.SetActive(false);
				Gems.Set(payout.gems, c_TEXT_SIZE[0]);
				Dreadstones.Set(payout.dreadstones, c_TEXT_SIZE[0]);

				break;

			case GuildTournamentWinners.Rank.SECOND:
				Ring.gameObject.SetActive(false);
				Medal.gameObject.SetActive(true);
				Medal.spriteName = c_MEDAL_SILVER;
				Rank.gameObject.SetActive(false);
				Gems.Set(payout.gems, c_TEXT_SIZE[1]);
				Dreadstones.Set(payout.dreadstones, c_TEXT_SIZE[1]);
				break;

			case GuildTournamentWinners.Rank.THIRD:
				Ring.gameObject.SetActive(false);
				Medal.gameObject.SetActive(true);
				Medal.spriteName = c_MEDAL_BRONZE;
				Rank.gameObject.SetActive(false);
				Gems.Set(payout.gems, c_TEXT_SIZE[2]);
				Dreadstones.Set(payout.dreadstones, c_TEXT_SIZE[2]);
				break;

			case GuildTournamentWinners.Rank.FOURTH_PLUS:
				Ring.gameObject.SetActive(false);
				Medal.gameObject.SetActive(false);
				// A starting rank of 0 hides the label. When the end is at or above the start, a
				// range is shown, e.g. 4 and 10 give the range format; otherwise only the start is
				// shown.
				Rank.gameObject.SetActive(payout.rank_start != 0);
				Rank.text = payout.rank_end >= payout.rank_start ? StringTables.Ui["GENERIC_RANGE_FORMAT", DkUtil.FormatAmountText(payout.rank_start), DkUtil.FormatAmountText(payout.rank_end)] : Rank.text = DkUtil.FormatAmountText(payout.rank_start);
				Gems.Set(payout.gems, c_TEXT_SIZE[3]);
				Dreadstones.Set(payout.dreadstones, c_TEXT_SIZE[3]);
				break;

			default :
				Ring.gameObject.SetActive(false);
				Medal.gameObject.SetActive(false);
				Rank.gameObject.SetActive(false);
				Gems.Set(0, 0);
				Dreadstones.Set(0, 0);
				Divider.gameObject.SetActive(false);
				// Returns before the divider line, so only the divider is hidden here and the
				// other rewards are cleared to zero.
				return;
		}

		// The divider appears only when both gems and dreadstones are nonzero, since it separates
		// the two visible amounts.
		Divider.gameObject.SetActive((payout.gems > 0) && (payout.dreadstones != 0));
	}
}
