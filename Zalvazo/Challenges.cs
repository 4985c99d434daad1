/*
 * Describes challenges and finds them. GetChallenge returns the first challenge with a matching
 * name, or null. GetChallengesFromAchievementKey returns every challenge that has at least one
 * requirement with the given key.
 */
using System.Collections.Generic;

public class ChallengeData
{
    public string challenge_name;
    public string icon_name;
    public string raid_icon_name;
    public string reward_icon_name;
    public string title;
    public string subtitle;
    public string details;
    public bool enabled = true;
    public bool is_event;
    public RequirementsData requirements;
    public RewardData reward;
}

public class Challenges
{
    public List<ChallengeData> challenges = new List<ChallengeData>();

    public ChallengeData GetChallenge(string name)
    {
        return this.challenges.Find(challenge => challenge.challenge_name == name);
    }

    public List<ChallengeData> GetChallengesFromAchievementKey(string key)
    {
        // Each challenge's requirements and their inner list must be non-null here, because both
        // are read directly.
        return this.challenges.FindAll(challenge => (null != challenge.requirements.requirements.Find(requirement => requirement.key == key)));
    }
}
