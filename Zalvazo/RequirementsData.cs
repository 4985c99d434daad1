/*
 * Checks whether a player has reached given achievement ranks, and turns the first unmet one into
 * a localized message. A RequirementsData holds an ordered list of key/rank pairs.
 * MeetsRequirements walks that list and reports the first pair the player fails.
 * GetRequirementString maps that pair, through its achievement's type, to a string-table entry,
 * and as a side effect it also sets a voice-error cue. Challenge requirements recurse into the
 * challenge's own requirement list, and instances are read and written as a bare JSON array
 * through RequirementsDataConverter.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

[JsonConverter(typeof(RequirementsDataConverter))]
public class RequirementsData
{
	/// <summary>
	/// One achievement gate: key names the achievement and rank is the rank the player must pass.
	/// </summary>
	public class Requirement
	{
		public string key;
		public uint rank;

		public bool MeetsRequirement(PlayerData player)
		{
			// Passes only when the player holds a record for this key whose rank is strictly
			// greater than rank; e.g. rank 2 needs a recorded rank of 3 or more, and a missing
			// record always fails.
			PlayerData.AchievementRecord achievementRecord = player.achievements.Find((PlayerData.AchievementRecord x) => x.key == key);

			return achievementRecord != null && achievementRecord.rank > rank;
		}
	}

	public List<Requirement> requirements = new List<Requirement>();

	public bool MeetsRequirements(PlayerData player)
	{
		Requirement failedRequirement;
		return MeetsRequirements(player, out failedRequirement);
	}

	/// <summary>
	/// Stops at the first requirement the player fails, in list order, so failedRequirement is that
	/// first one; an empty list passes with failedRequirement null.
	/// </summary>
	public bool MeetsRequirements(PlayerData player, out Requirement failedRequirement)
	{
		foreach (Requirement requirement in requirements)
		{
			if (!requirement.MeetsRequirement(player))
			{
                failedRequirement = requirement;
                return false;
			}
		}

        failedRequirement = null;
		return true;
	}

    /// <summary>
    /// Returns empty text when the current player meets every requirement, otherwise the message
    /// for the first unmet one.
    /// </summary>
    public static string GetRequirementString(RequirementsData requirementData)
    {
        string ret = string.Empty;

        RequirementsData.Requirement failedRequirement = null;

        if (!requirementData.MeetsRequirements(GameManager.CurrentPlayer, out failedRequirement))
        {
            ret = GetRequirementString(failedRequirement);
        }

        return ret;
    }

    /// <summary>
    /// Picks the message by achievement type, where ranks[rank].value is the target amount for the
    /// requested rank; e.g. rank 1 on an achievement whose rank values are [1, 3] asks for 3.
    /// </summary>
    public static string GetRequirementString(Requirement requirement)
	{
        string requirementString = string.Empty;
        AchievementsData.Achievement failedAchievement = GameManager.CoreData.Achievements.GetAchievement(requirement.key);
        switch (failedAchievement.type)
        {
            case AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING:
                string buildingToUpgrade = StringTables.Building["BUILDING_" + failedAchievement.param1.ToUpper()];
                // The rank's target value is read as the required building tier and shown through
                // DkUtil.NumericTier.
                uint upgrade = failedAchievement.ranks[(int)requirement.rank].value;
                requirementString = StringTables.Ui["REQUIREMENT_BUILDING_UPGRADE_BY_BUILDING", buildingToUpgrade, DkUtil.NumericTier(failedAchievement.param1, (int)upgrade)];
                AudioController.VoiceError.ErrorHolder = string.Format("{0}{1}{2}", "PLAY_VO_HORNY_", failedAchievement.param1.ToUpper(), "LOW_01");
                break;

            case AchievementEvent.AE_BUILDING_BUILD_BY_BUILDING:
                //$(Building 1) Required
                //$(Building 1) x $(value) Required
                string buildBuildingPluralKey = failedAchievement.param1.ToUpper();
                AudioController.VoiceError.ErrorHolder = string.Format("{0}{1}{2}", "PLAY_VO_HORNY_", buildBuildingPluralKey, "LOW_01");
                // The plural key and the _NUMBER message are used only when the rank exists and
                // asks for more than one; e.g. value 3 gives the plural building name with 3,
                // while value 1, or a rank past the end of the list, gives the singular message.
                if (failedAchievement.ranks.Count > requirement.rank && failedAchievement.ranks[(int)requirement.rank].value > 1)
                {
                    DkUtil.PluralizeKey(ref buildBuildingPluralKey);
                    string buildBuilding = StringTables.Building["BUILDING_" + buildBuildingPluralKey];
                    requirementString = StringTables.Ui["REQUIREMENT_BUILDING_BUILD_BY_BUILDING_NUMBER", buildBuilding, failedAchievement.ranks[(int)requirement.rank].value];
                }
                else
                {
                    string buildBuilding = StringTables.Building["BUILDING_" + buildBuildingPluralKey];
                    requirementString = StringTables.Ui["REQUIREMENT_BUILDING_BUILD_BY_BUILDING", buildBuilding];
                }
                break;

            case AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING:
                //$(Building 1) x $(value) Claim Required
                string claimBuildingPluralKey = failedAchievement.param1.ToUpper();
                AudioController.VoiceError.ErrorHolder = string.Format("{0}{1}{2}", "PLAY_VO_HORNY_", claimBuildingPluralKey, "LOW_01");
                if (failedAchievement.ranks.Count > requirement.rank && failedAchievement.ranks[(int)requirement.rank].value > 1)
                {
                    DkUtil.PluralizeKey(ref claimBuildingPluralKey);
                    string claimBuilding = StringTables.Building["BUILDING_" + claimBuildingPluralKey];
                    requirementString = StringTables.Ui["REQUIREMENT_CLAIM_RESOURCE_BY_BUILDING_NUMBER", claimBuilding, failedAchievement.ranks[(int)requirement.rank].value];
                }
                else
                {
                    string claimBuilding = StringTables.Building["BUILDING_" + claimBuildingPluralKey];
                    requirementString = StringTables.Ui["REQUIREMENT_CLAIM_RESOURCE_BY_BUILDING", claimBuilding];
                }

                break;

            case AchievementEvent.AE_COMBAT_POINTS:
                // The target combat points are formatted for display before going into the
                // achievement string.
                string combatPoints = DkUtil.FormatAmountText((int)(failedAchievement.ranks[(int)requirement.rank].value), false);
                requirementString = StringTables.Achievement["COMBAT_POINTS", combatPoints];
                AudioController.VoiceError.ErrorHolder = AudioController.VoiceError.LowCombat;
                break;

            case AchievementEvent.AE_SPELL_RESEARCH_BY_SPELL:
                //$(Spell 1) Lvl $(value) Required
                string spell = DkUtil.GetSpellDisplayName(failedAchievement.param1);
                requirementString = StringTables.Ui["REQUIREMENT_BUILDING_UPGRADE_BY_BUILDING", spell, 1];
                break;

            case AchievementEvent.AE_CHALLENGE_COMPLETE:
                // A challenge gate asks about the challenge's own requirements: if all are met the
                // generic challenge message is shown, otherwise the message for the challenge's
                // first unmet requirement, found by calling this method again.
                ChallengeData requiredChallenge = GameManager.CoreData.Challenges.GetChallenge(failedAchievement.param1);

                RequirementsData.Requirement challengeFailedRequirement;
                if (requiredChallenge.requirements.MeetsRequirements(GameManager.CurrentPlayer, out challengeFailedRequirement))
                    requirementString = StringTables.Ui["REQUIREMENT_CHALLENGE"];
                else
                    requirementString = GetRequirementString(challengeFailedRequirement);
                break;

            default:
                requirementString = "UNIMPLEMENTED";
                break;
        }

        return requirementString;
	}
}
