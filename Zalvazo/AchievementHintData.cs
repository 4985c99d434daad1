/// <summary>
/// Pairs one hint sequence with an unsigned rank for achievement hints.
/// </summary>
public class AchievementHintData
{
    public TutorialSequenceID hint_sequence;
    public uint rank;
}
