/*
 * A creature icon of the post-raid results: the creature (or immortal, or guild banner) deployed
 * and how many.
 */
public class ScoreboardCreatureListItem : ScoreboardListItem
{
    public void SetData(Data data)
    {
        SetDataAsCreature(data);
    }
}
