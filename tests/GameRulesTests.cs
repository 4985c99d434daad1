using Xunit;

// Rules of the dungeon grid, the saved dungeon and costs that the game's jobs rest on.
public class GameRulesTests
{
    [Fact]
    public void BoundsFromCentreCoverTheFootprintInclusively()
    {
        // Creature.cs builds its bounds this way: a centre tile and an extent.
        IntBounds bounds = IntBounds.FromCenter(new IntVector2(10, 10), IntVector2.One * 4);

        Assert.Equal(new IntVector2(8, 8), bounds.Min);
        Assert.Equal(new IntVector2(12, 12), bounds.Max);
        Assert.True(bounds.Contains(new IntVector2(12, 8)));
        Assert.False(bounds.Contains(new IntVector2(13, 10)));
    }

    [Fact]
    public void ManhattanDistanceToAreaIsZeroInsideAndOneAlongside()
    {
        // A 2x2 room at (5, 5) covers tiles 5..6; BuildingController treats <= 1 as adjacent.
        IntVector2 room = new IntVector2(5, 5);
        IntVector2 size = new IntVector2(2, 2);

        Assert.Equal(0, IntVector2.ManhattanDistanceToArea(new IntVector2(6, 6), room, size));
        Assert.Equal(1, IntVector2.ManhattanDistanceToArea(new IntVector2(7, 5), room, size));
        Assert.Equal(2, IntVector2.ManhattanDistanceToArea(new IntVector2(4, 4), room, size));
    }

    [Fact]
    public void RadiusTestTrimsTheCornersOfTheSquare()
    {
        IntVector2 origin = new IntVector2(10, 10);

        Assert.True((origin + IntVector2.Right * 4).IsWithinRadiusOf(origin, 4));
        Assert.False((origin + new IntVector2(3, 3)).IsWithinRadiusOf(origin, 4));
        // Against a goal area, the distance is taken to its nearest tile.
        Assert.True(new IntVector2(0, 12).IsWithinRadiusOf(new IntVector2(2, 10), new IntVector2(4, 14), 2));
    }

    [Fact]
    public void ClampKeepsASearchAreaInsideTheDungeon()
    {
        // DungeonLayout clamps corners of a search area in place like this.
        IntVector2 dungeonMax = new IntVector2(19, 19);
        IntVector2 low = new IntVector2(2, 3) - IntVector2.One * 5;
        IntVector2 high = new IntVector2(17, 3) + IntVector2.One * 5;
        low.Clamp(IntVector2.Zero, dungeonMax);
        high.Clamp(IntVector2.Zero, dungeonMax);

        Assert.Equal(new IntVector2(0, 0), low);
        Assert.Equal(new IntVector2(19, 8), high);
        Assert.True(new IntVector2(19, 0).IsWithin(IntVector2.Zero, dungeonMax));
        Assert.False(new IntVector2(20, 0).IsWithin(IntVector2.Zero, dungeonMax));
    }

    [Fact]
    public void MovementGridPositionMapsToItsTile()
    {
        // Creatures move in hundredths of a tile; the tile is the x/z part divided by 100.
        IntVector3 position = new IntVector3(250, 0, 399);
        IntVector2 tile = position / 100;

        Assert.Equal(new IntVector2(2, 3), tile);
        Assert.Equal(new IntVector3(200, 0, 300), tile.ToIntVector3() * 100);
    }

    [Fact]
    public void SavedDungeonParsesFromThePlayerJsonAndAnswersBuildingQueries()
    {
        // The shape the server sends in the player JSON: rocks[x][y], buildings with a tile.
        string json = "{\"size_x\":2,\"size_y\":3,\"rocks\":[[9,3,9],[9,1,9]],\"dig_tags\":[]," +
            "\"buildings\":[{\"type\":\"gold_mine\",\"tier\":-1,\"position\":{\"x\":1,\"y\":1}}," +
            "{\"type\":\"gold_mine\",\"tier\":2,\"position\":{\"x\":0,\"y\":1}}]}";
        DungeonData dungeon = Newtonsoft.Json.JsonConvert.DeserializeObject<DungeonData>(json);

        Assert.Equal(DungeonTileType.DTT_FLOOR, dungeon.rocks[1, 1]);
        Assert.Equal(new IntVector2(1, 1), dungeon.buildings[0].position);
        Assert.Equal(2, dungeon.GetBuildingCount("gold_mine"));
        Assert.Equal(2, dungeon.GetHighestBuildingTier("gold_mine"));
        Assert.Equal(-1, dungeon.GetHighestBuildingTier("quarry"));
        Assert.True(dungeon.HasCompletedBuildingOfType("gold_mine"));
        Assert.False(dungeon.HasCompletedBuildingOfType("quarry"));
    }

    [Fact]
    public void ATierCostsItsFirstNonZeroResourceAndAFreeTierCostsNothing()
    {
        BuildingData tier = new BuildingData();
        tier.stone_cost = 500;
        tier.dreadstone_cost = 7;
        Currency cost = tier.GetCost();

        Assert.Equal(ResourceMeter.Resource.Stone, cost.currencyType);
        Assert.Equal(500u, cost.amount);
        Assert.Equal(ResourceMeter.Resource.None, new BuildingData().GetCost().currencyType);
        Assert.Equal(0u, new BuildingData().GetCost().amount);
    }
}
