/// <summary>
/// One rank of a league (league data JSON): the trophy count that reaches it and the resource
/// bonus it grants.
/// </summary>
public class Rank
{
    public class ResourceBonus
    {
        public uint gold;
        public uint stone;
        /// <summary>
        /// Combat points bonus, in percent.
        /// </summary>
        public uint points;
    }

    public uint promotion_threshold;
    public ResourceBonus resource_bonus = new ResourceBonus();
}
