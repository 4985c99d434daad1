/*
 * Sets the button label to either the next open challenge's name, under a localized heading, or an
 * all-challenges-complete message. The label is refreshed at the end of the frame after each
 * enable.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ChallengeRaidButton : RaidSelectButton
{
    [SerializeField]
    private UILabel m_label;

    private void OnEnable()
    {
        StartCoroutine(OnEnableCR());
    }

    private IEnumerator OnEnableCR()
    {
        yield return new WaitForEndOfFrame();
        Refresh();
    }

    private void Refresh()
    {
        if (m_label != null) {
            string displayName = null;
            if (GameManager.CoreData != null && GameManager.CoreData.Challenges != null && GameManager.CurrentPlayer != null) {
                List<ChallengeData> challenges = GameManager.CoreData.Challenges.challenges;
                if (challenges != null) {
                    // The first challenge in list order that is not complete, meets the current
                    // player's requirements and is enabled is chosen. If none qualifies, or the
                    // data or player is missing, displayName stays null and the complete message
                    // is shown.
                    foreach (ChallengeData challenge in challenges) {
                        if (!DkUtil.IsChallengeComplete(challenge) && challenge.requirements.MeetsRequirements(GameManager.CurrentPlayer) && challenge.enabled) {
                            displayName = challenge.challenge_name;
                            break;
                        }
                    }
                }
            }
            m_label.gameObject.SetActive(true);
            if (displayName == null) {
                m_label.text = StringTables.Challenges["CHAL_ALL_CHALLENGES_COMPLETE_01"];
            } else {
                m_label.text = string.Format("{0}:\n{1}", StringTables.Ui["RAID_BUTTON_SKIP"], DkUtil.GetChallengeDisplayName(displayName));
            }
        }
    }
}
