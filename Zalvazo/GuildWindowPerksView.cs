using System;
using System.Collections.Generic;
using dkprotocol;
using UnityEngine;

/// <summary>
/// Guild perks tab. It shows the guild level, achievement and gold meters, a single "next/latest
/// perk" panel and the full perk grid, and it also handles the donate dialog's result.
/// </summary>
public class GuildWindowPerksView : MonoBehaviour, IGuildWindowView 
{
	private const string c_PAST_COLOR = "FFFFFF";
	private const string c_CURRENT_COLOR = "F5B21C";
	private const string c_FUTURE_COLOR = "878787";

	public UIGrid PerksGrid;
	public GuildWindowPerkItem PerkItemPrefab;
	public UIDraggablePanel DragPanel;

	public UISlider AchievementsMeter;
	public UILabel AchievementsMeterLabel;
	public UILabel GuildLevelLabel;

	public GameObject GoldDonatedParent;
	public UISlider GoldDonatedSlider;
	public UILabel GoldDonatedLabel;

	public UIButtonMessage DonateButton;
	public UISprite DonateButtonBackground;

	public GameObject DonateDialog;

	public GameObject UnlockLatestCaption;
	public UILabel PerkToUnlockName;
	public UILabel PerkToUnlockDescription;
	public UISprite PerkToUnlockIcon;
	public UILabel PerkToUnlockTier;
	public UILabel ParkToUnlockTitle;
	public GameObject UnlockLatestRequirement;
	public UILabel UnlockLatestLevel;

	public static uint DisplayGuildLevel
	{
		get
		{
			// The display level comes from the perk table and need not equal the raw GuildLevel
			// that drives the unlock checks.
			return GameManager.CoreData.GuildPerks.GetGuildDisplayLevel(GameManager.GuildData.GuildLevel);
		}
	}

	public static int DisplayUnlockLevel
	{
		get
		{
			// The perk level is shown one higher than it is stored, so a stored 0 reads as 1 in
			// the max-donation message.
			return GameManager.CoreData.GuildPerks.GuildPerksLevel + 1;
		}
	}

	public static uint GoldDonated
	{
		get
		{
			return GameManager.GuildData.goldDonated;
		}
	}

	public static uint TotalGoldToUnlock
	{
		get
		{
			return GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(GameManager.CoreData.GuildPerks.GuildPerksLevel);
		}
	}

	public static uint GoldNeeded
	{
		get 
		{
			// Unsigned subtraction. If goldDonated ever exceeds the cumulative target, this wraps
			// to a very large value instead of going negative.
			return GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(GameManager.CoreData.GuildPerks.GuildPerksLevel) - GameManager.GuildData.goldDonated;
		}
	}

	public static bool IsDonationMaxed 
	{
		get
		{
			// Keyed on GuildLevel - 1, not on GuildPerksLevel as TotalGoldToUnlock is. Equality
			// holds only when donations exactly hit the cap for the current guild level.
			return GameManager.GuildData.goldDonated == GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext((int)GameManager.GuildData.GuildLevel - 1);
		}
	}

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

	public void Refresh(GuildData data)
	{
		PopulateHeader(data);
		PopulatePerks(data);
	}

    public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void CloseDonateDialog(GuildDonateGoldResponse.ResponseStatus status)
	{
		// The navigation callback is popped first, and it runs TriggerCloseDialog, which refreshes
		// from GuildData before the success branch below adds the new donation.
		BackKeyController.GoBack();
		switch (status)
		{
			case GuildDonateGoldResponse.ResponseStatus.SUCCESS:
			{
				CenterScreenMessage.QueueCenterMessage(StringTables.Guild["DONATION_SUCCESSFUL"], AudioController.Voice.GuildLend);
				DonateDialog donateDialog = DonateDialog.GetComponent<DonateDialog>();
				if (donateDialog != null)
				{
					// PendingGuildData and GuildData both get the amount added to thisPlayer.
					// UpdateMemberFromMember is then fed PendingGuildData's record for both, so
					// the two copies should end up agreeing.
					GameManager.PendingGuildData.thisPlayer.goldDonated += (uint)donateDialog.DonateAmout;
					GameManager.PendingGuildData.UpdateMemberFromMember(GameManager.PendingGuildData.thisPlayer);
					GameManager.GuildData.thisPlayer.goldDonated += (uint)donateDialog.DonateAmout;
					GameManager.GuildData.UpdateMemberFromMember(GameManager.PendingGuildData.thisPlayer);
				}
				break;
			}
			case GuildDonateGoldResponse.ResponseStatus.MAX_CAPACITY_REACHED:
				DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], StringTables.Guild["ERROR_MAX_DONATION", DisplayUnlockLevel], new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null, null, string.Empty), false, null, false);
				AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
				break;
			default:
				DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"], new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null, null, string.Empty), false, null, false);
				break;
		}
	}

	public void OnDonateClick()
	{
		DonateDialog.SetActive(true);
		// This pairs with the GoBack in CloseDonateDialog and OnCloseDialogClicked, so the back
		// key and those paths close the dialog the same way.
		BackKeyController.PushNavigationCallback(TriggerCloseDialog);	
	}

	private void TriggerCloseDialog()
	{
		DonateDialog.SetActive(false);
		Refresh(GameManager.GuildData);
	}

	private void OnCloseDialogClicked()
	{
		BackKeyController.GoBack();
	}

	private void PopulateHeader(GuildData data)
	{
		GuildPerkData perkData = GameManager.CoreData.GuildPerks;
		uint guildLevel = data.GuildLevel;
		// current player perk level
		int playerCurrentPerkLevel = GameManager.CoreData.GuildPerks.GuildPerksLevel;
		// get the gold to unlock whats next
		uint goldToUnlockNext = perkData.GetCumulativeGoldToUnlockNext(Mathf.Min(playerCurrentPerkLevel, (int)guildLevel - 1));

		if (goldToUnlockNext == 0)
		{
			GoldDonatedParent.SetActive(false);
		}
		else
		{
			GoldDonatedParent.SetActive(true);
			GoldDonatedLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", DkUtil.FormatShortAmountText((int)data.goldDonated), DkUtil.FormatShortAmountText((int)goldToUnlockNext)];
			// The target is cumulative, so the ratio is total donated over total needed. Example:
			// 1500 / 2000 gives 0.75.
			GoldDonatedSlider.sliderValue = (float)data.goldDonated / (float)goldToUnlockNext;
		}

		uint numAchievementsEarned = perkData.GetNumAchievementsEarnedForNextLevel(guildLevel, data.AchievmentsEarned);
		uint numAchievementsRequired = perkData.GetNumAchievementsRequiredForNextLevel(guildLevel);
		// if we are at the max level then we use perkdata from the perk data at level (guild level - 1);
		if (numAchievementsRequired > 0)
		{
			AchievementsMeterLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", numAchievementsEarned, numAchievementsRequired];
			AchievementsMeter.sliderValue = (float)numAchievementsEarned / (float)numAchievementsRequired;
		}
		else
		{
			// A zero requirement means the guild is at the top level. The meter then shows the
			// previous level's requirement as full, e.g. "30/30".
			numAchievementsRequired = perkData.GetNumAchievementsRequiredForNextLevel(guildLevel - 1);
			AchievementsMeterLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", numAchievementsRequired, numAchievementsRequired];
			AchievementsMeter.sliderValue = 1.0f;
		}

		// to data displayed on the top of the the gold donated meter. this is not the same as what is actualluy the guild level.
		uint level = perkData.GetGuildDisplayLevel(guildLevel);
		GuildLevelLabel.text = level.ToString();

		// update unlock next
		string perk = string.Empty;
		int perkLevelTier = 0;
		uint perkPercent = 0;
		bool unlockIsReady = false;
		int unlockAtGuildLevel = -1;

		foreach (string curPerk in DkUtil.GetPerks())
		{
			List<int> reqLevels = GameManager.CoreData.GuildPerks.RequiredGuildLevelsForPerk(curPerk);
			List<uint> percents = GameManager.CoreData.GuildPerks.PercentModifiersByPerk(curPerk);
			for (int i = 0; i < reqLevels.Count; ++i)
			{
				// Finds the first perk, in GetPerks order, that unlocks at the next perk level.
				// Only the first match is taken, because of the break below.
				if (reqLevels[i] == playerCurrentPerkLevel+1)
				{
					// if we are between levels we need to test if the perk is unlocked or unlocking
					unlockIsReady = reqLevels[i] <= GameManager.GuildData.GuildLevel;
					unlockAtGuildLevel = reqLevels[i];
					perk = curPerk;
					perkLevelTier = i;
					perkPercent = percents[i];
					break;
				}
			}

			if (perk!= string.Empty)
			{
				break;
			}
		}

	
		// update the perk unlock buttons
		if (perk != string.Empty)
		{
			// update unlocl bsase don what the perk level is and guild level is
			perkLevelTier+=1;
			PerkToUnlockTier.text = perkLevelTier.ToString();
			PerkToUnlockName.text = GetTitle(perk);
			UnlockLatestCaption.SetActive(unlockIsReady);
			UnlockLatestRequirement.SetActive(!unlockIsReady);
			// +1 matches the display shift used elsewhere: a perk keyed to level 4 is shown as
			// needing level 5.
			UnlockLatestLevel.text = (unlockAtGuildLevel+1).ToString();
			PerkToUnlockDescription.text = GetDescription(perk, perkPercent);
			PerkToUnlockIcon.spriteName = DkUtil.GetPerkSpriteName(perk);
			ShowDonateButton(unlockIsReady);
			ParkToUnlockTitle.text = StringTables.Guild["UNLOCK_LATEST_TITLE"];
		}
		else
		{
			// walk the perk to get the latest
			int unlockedAtLevel = 0;
			foreach (string curPerk in DkUtil.GetPerks())
			{
				List<int> reqLevels = GameManager.CoreData.GuildPerks.RequiredGuildLevelsForPerk(curPerk);
				List<uint> percents = GameManager.CoreData.GuildPerks.PercentModifiersByPerk(curPerk);
				for (int i = 0; i < reqLevels.Count; ++i)
				{
					if (reqLevels[i] > unlockedAtLevel)
					{
						unlockedAtLevel = reqLevels[i];
						perk = curPerk;
						perkLevelTier = i;
						perkPercent = percents[i];
					}
				}
			}

			// Tiers are zero-based in the lists and one-based on screen.
			perkLevelTier+=1;
			PerkToUnlockTier.text = perkLevelTier.ToString();
			PerkToUnlockName.text = GetTitle(perk);
			PerkToUnlockDescription.text = GetDescription(perk, perkPercent);
			PerkToUnlockIcon.spriteName = DkUtil.GetPerkSpriteName(perk);
			DonateButton.gameObject.SetActive(false);
			ParkToUnlockTitle.text = StringTables.Guild["LATEST_UNLOCKED_TITLE"];
		}
	}

	private void PopulatePerks(GuildData data)
	{
		// create data in case we have more in the future. we wont have to change the comparator.
		List<Perk> PerkData = new List<Perk>();

		foreach (string perkname in DkUtil.GetPerks())
		{
			List<int> reqLevels = GameManager.CoreData.GuildPerks.RequiredGuildLevelsForPerk(perkname);
			List<uint> percents = GameManager.CoreData.GuildPerks.PercentModifiersByPerk(perkname);
			for (int i = 0; i < reqLevels.Count; ++i)
			{
				Perk p = new Perk();
				p.Name = perkname;
				p.UnlocksAtGuildLevel = reqLevels[i];
				p.Tier = i;
				p.Percent = percents[i];
				PerkData.Add(p);
			}
		}

		// List.Sort is unstable, so entries with equal unlock levels may come out in any order.
		PerkData.Sort(new PerkCompare());

        DkUtil.PopulateGrid<Perk, GuildWindowPerkItem>(PerksGrid.transform, PerkItemPrefab, PerkData, PopulatePerkItem);
	}

	private void PopulatePerkItem(GuildWindowPerkItem item, Perk data, int index)
	{

		item.Name = GetTitle(data.Name);
		item.Description.text = GetDescription(data.Name, data.Percent);
		item.Icon = DkUtil.GetPerkSpriteName(data.Name);
		int tier = data.Tier + 1;
		item.Tier = tier.ToString();

		// what we need
		uint goldToUnlock = GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(data.UnlocksAtGuildLevel - 1);
		
		// what we need done to unlock it. because we unlock it at levels. we need to look at the previous level for perk lock
		int unlockAtLevel = data.UnlocksAtGuildLevel;
		if (unlockAtLevel > 0)
		{
			unlockAtLevel -= 1;
		}
		// The cumulative gold at the previous step, i.e. the bottom of its bar. For a perk at
		// level 0, unlockAtLevel stays 0 and this queries level -1.
		uint goldToUnlockPerk = GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(unlockAtLevel - 1);

		int playerCurrentPerkLevel = GameManager.CoreData.GuildPerks.GuildPerksLevel;
		// is perk unlocked
		if (data.UnlocksAtGuildLevel <= playerCurrentPerkLevel)
		{
			item.SetUnlocked();
		}
		// we are at the perk level or above max donation level
		else if (data.UnlocksAtGuildLevel <= GameManager.GuildData.GuildLevel)
		{
			
			// we are at the max perk level. so we fill up the bar.
			uint currentDonations = GameManager.GuildData.goldDonated;
			// Clamps below the bar's floor so the unsigned subtraction cannot wrap.
			if (goldToUnlockPerk > currentDonations)			
			{
				currentDonations = 0;
			}
			else
			{
				currentDonations -= goldToUnlockPerk;
			}
			uint maxDonations = goldToUnlock;
			maxDonations -= goldToUnlockPerk;
			// The bar shows progress within this perk's own band. Example: floor 1000, top 3000,
			// donated 1800 gives 800/2000 = 0.4. If both levels cost the same, maxDonations is 0
			// and the ratio is not finite.
			item.GoldSlider.sliderValue = (float)currentDonations / (float)maxDonations;
			item.GoldDonatedLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", DkUtil.FormatShortAmountText((int)currentDonations), DkUtil.FormatShortAmountText((int)maxDonations)];

			// is perk unlocking
			if (data.UnlocksAtGuildLevel == (playerCurrentPerkLevel + 1))
			{
				item.SetUnlocking();
			}
			else
			{
				item.SetLocked();
			}
		}
		// the guild is not currently able to unlock the perk because the guild level is too low
		else
		{
			// we need to get the percentage at which we would be unlocking it
			// we are grabbing the next one becuase lock levels are at level. Means you come to the level to unlock the perk then donate to advanced to the next
			int unlockAtGuildLevel = data.UnlocksAtGuildLevel + 1;
			item.LevelRequired.text = unlockAtGuildLevel.ToString();
			item.SetGuildLevelNotEnough();
		}
		item.DragPanelContents.draggablePanel = DragPanel;
	}

	private string GetTitle(string perk)
	{
		return StringTables.Perks["PERK_" + perk.ToUpper()];
	}

	private string GetDescription(string perk, uint percent)
	{
		return StringTables.Perks["INFO_DESCRIPTION_" + perk.ToUpper(), StringTables.Ui["GENERIC_PERCENT_FORMAT", percent]];
	}

	private void ShowDonateButton(bool value)
	{
		DonateButton.gameObject.SetActive(value);
		GoldDonatedParent.SetActive(value);
	}

	/// <summary>
	/// One perk tier. Tier is zero-based and UnlocksAtGuildLevel is in the same units as
	/// GuildPerksLevel.
	/// </summary>
	private class Perk
	{
		public string Name;
		public int UnlocksAtGuildLevel;
		public uint Percent;
		public int Tier;
	}	

	/// <summary>
	/// Orders by unlock level only. Ties compare equal.
	/// </summary>
	private class PerkCompare : Comparer<Perk>
	{
		public override int Compare(Perk x, Perk y)
		{
			if (x.UnlocksAtGuildLevel > y.UnlocksAtGuildLevel)
			{
				return 1;
			}
			else if (x.UnlocksAtGuildLevel < y.UnlocksAtGuildLevel)
			{
				return -1;
			}

			return 0;
		}
	}
}
