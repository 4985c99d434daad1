/// <summary>
/// Names of the badges (the "new" markers on buttons) that are raised and cleared through
/// BadgeController by name.
/// </summary>
public static class Badge
{
    public static class BadgeId
    {
        public const string LEAGUE_OF_EVIL = "league_of_evil";
    }
}
