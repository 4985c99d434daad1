/*
 * Fills the detail panel for the selected challenge list item. The title and subtitle are copied
 * from the item's labels, and the description and title icon come from its ChallengeData. The
 * reward line is built from the item's PrimaryRewardData. A null item hides the panel.
 */
using UnityEngine;

public class ChallengeInfoPanel : MonoBehaviour
{
    public UIImage TitleIcon;
    public UILabel Title;
    public UILabel SubTitle;
    public UILabel Description;
    public UILabel UnlockTitle;
    public UILabel UnlockSubTitle;
    public UIImage UnlockIcon;
    public GameObject CompletedCheckBox;

    private ChallengeData m_data;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetData(ChallengeListItem challenge)
    {
        if (challenge == null)
        {
            // Passing null is how the window clears the panel when nothing is selected.
            gameObject.SetActive(false);
            return;
        }

        m_data = challenge.Data;
        // If the item has no data, the panel keeps its current active state and text.
        if(m_data != null)
        {
            gameObject.SetActive(true);

            Title.text = challenge.Title.text;
            SubTitle.text = challenge.SubTitle.text;
            // An empty details field falls back to a string table key made from the uppercased
            // challenge name, e.g. "cave_1" gives "CAVE_1_DETAIL".
            Description.text = string.IsNullOrEmpty(m_data.details) ? StringTables.Challenges[m_data.challenge_name.ToUpper() + "_DETAIL"] : m_data.details;
            TitleIcon.ImageName = m_data.icon_name;

            // A reward type of None matches no case, so UnlockSubTitle keeps its previous text;
            // the icon below is still set.
            switch(challenge.PrimaryRewardData.rewardType)
            {
                case ChallengeListItem.ChallengeRewardTypes.Reward:     UnlockSubTitle.text = StringTables.Challenges["CHAL_REWARD_EARN_DEFAULT_02"] + " " + challenge.PrimaryRewardData.rewardName; break;
                case ChallengeListItem.ChallengeRewardTypes.Unlock:     UnlockSubTitle.text = StringTables.Challenges["CHAL_REWARD_UNLOCKS_DEFAULT_02"] + " " + challenge.PrimaryRewardData.rewardName; break;
            }

            UnlockIcon.ImageName = challenge.PrimaryRewardData.rewardIconName;
        }
    }
}
