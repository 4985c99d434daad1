/// <summary>
/// Wall and floor treatment options for a building's footprint; each trailing comment gives that
/// option's effect on walls and surrounding floor.
/// </summary>
public enum BuildingWallType
{
	BuildingWalls,		//Display a low valued wall
	NoWalls,			//Used for individual buildings, keep the floor but remove the walls surrounding it.
	NoWallsOrFloor,		//Like NoWalls, but cut out the surrounding floor
	RaisedBuilding,		//Similar to doors, have space above or on the sides to step on the raised building base
	None,				//No walls, keep floor in the middle
	NoFloor,			//Used on timelapse entries to remove booster room attack structure floors
}
