using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Announces unlocked achievement ranks one at a time: name, objective, gem reward and icon. Ranks
/// arriving while one is shown wait in a queue; closing shows the next. Achievements and ranks
/// marked skip_achievement_window are not shown.
/// </summary>
public class AchievementUnlockedWindow : MonoBehaviour
{
    public GameObject WindowRoot;
    public UILabel NameLabel;
    public UILabel DescriptionLabel;
    public UILabel RewardLabel;
    public UISprite Icon;

    private readonly Queue<KeyValuePair<string, uint>> m_queue = new Queue<KeyValuePair<string, uint>>();
    private bool m_showing = false;

    /// <summary>
    /// Rank is the number of ranks reached (one-based), as the server reports it.
    /// </summary>
    public void QueueAchievement(string achievement, uint rank)
    {
        AchievementsData.Achievement data = GameManager.CoreData.Achievements.GetAchievement(achievement);
        AchievementsData.Rank rankData = (data != null && rank > 0) ? data.GetRank(rank - 1) : null;
        if (rankData == null || data.skip_achievement_window || rankData.skip_achievement_window)
        {
            return;
        }

        m_queue.Enqueue(new KeyValuePair<string, uint>(achievement, rank));

        if (!m_showing)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (m_queue.Count == 0)
        {
            m_showing = false;
            WindowRoot.SetActive(false);
            return;
        }

        KeyValuePair<string, uint> item = m_queue.Dequeue();
        AchievementsData.Achievement data = GameManager.CoreData.Achievements.GetAchievement(item.Key);
        AchievementsData.Rank rankData = data.GetRank(item.Value - 1);

        NameLabel.text = DkUtil.GetAchievementDisplayName(item.Key.ToUpper());
        DescriptionLabel.text = DkUtil.GetAchievementText(data, (int)rankData.value);
        RewardLabel.text = DkUtil.FormatAmountText(rankData.gem_reward);
        RewardLabel.gameObject.SetActive(rankData.gem_reward > 0);
        Icon.spriteName = data.icon;

        m_showing = true;
        WindowRoot.SetActive(true);
    }

    void OnCloseClicked()
    {
        ShowNext();
    }
}
