/*
 * Holds achievement definitions, each with an ordered list of ranks, and looks them up by key, by
 * linked challenge, or by key plus rank index. Lookups return null instead of throwing when a key
 * or index has no match, so GetAchievementRank can be chained without guards but its result must
 * be checked. Visible-rank counts are computed lazily per achievement and summed across the whole
 * list for totals.
 */
using System.Collections.Generic;

public class AchievementsData
{
    public class GooglePlayId
    {
        public string na;
        public string row;
    }

    public class Rank
    {
        public uint value;
        public uint gem_reward;
        public bool skip_unlock_window;
        public bool skip_achievement_window;
        public string  gamecenter;
        public GooglePlayId googleplayservices;
        public string gamecircle;
    }

    public class Achievement
    {
        public string key;
        public string icon;
        public AchievementEvent type;
        public string param1;
        public uint default_value;
        public bool skip_unlock_window;
        public bool skip_achievement_window;
        public List<Rank> ranks = new List<Rank>();

        /// <summary>
        /// Returns the rank at the zero-based index, or null when the index is at or past
        /// ranks.Count; with three ranks, index 3 yields null.
        /// </summary>
        public Rank GetRank(uint rank)
        {
            if (rank >= 0 && rank < ranks.Count)
            {
                return ranks[(int)rank];
            }

            return null;
        }

        /// <summary>
        /// Caches the count on first read, so later changes to ranks or to the skip flags are not
        /// reflected once it has been set.
        /// </summary>
        private int? m_numVisibleRanks = null;
        public int NumVisibleRanks
        {
            get
            {
                if (!m_numVisibleRanks.HasValue)
                {
                    m_numVisibleRanks = 0;

                    // A hidden achievement contributes 0 however many of its ranks are
                    // individually visible.
                    if (!skip_achievement_window)
                    {
                        foreach (Rank rank in ranks)
                        {
                            if (!rank.skip_achievement_window)
                            {
                                m_numVisibleRanks += 1;
                            }
                        }
                    }
                }

                return m_numVisibleRanks.Value;
            }
        }
    }

    public List<Achievement> achievements = new List<Achievement>();

    public AchievementsData()
    {
    }

    /// <summary>
    /// Linear search that returns the first achievement with an ordinal key match, or null when
    /// none matches.
    /// </summary>
    public Achievement GetAchievement(string key)
    {
        foreach (Achievement achievement in achievements)
        {
            if (achievement.key.Equals(key))
            {
                return achievement;
            }
        }

        return null;
    }

    public Achievement GetAchievementForChallenge(ChallengeData challenge)
    {
        foreach (Achievement achievement in achievements)
        {
            // Only challenge-completion achievements can match, and for them param1 is compared
            // with the challenge name.
            if (achievement.type != AchievementEvent.AE_CHALLENGE_COMPLETE)
            {
                continue;
            }

            if (achievement.param1.Equals(challenge.challenge_name))
            {
                return achievement;
            }
        }

        return null;
    }

    public Rank GetAchievementRank(string key, uint rank)
    {
        Achievement achievement = GetAchievement(key);
        if (achievement != null)
        {
            return achievement.GetRank(rank);
        }

        return null;
    }

    public int GetTotalNumVisibleAchievementRanks()
    {
        int numVisibleAchievementRanks = 0;

        for (int i = 0; i < achievements.Count; i++)
        {
            numVisibleAchievementRanks += achievements[i].NumVisibleRanks;
        }

        return numVisibleAchievementRanks;
    }
}
