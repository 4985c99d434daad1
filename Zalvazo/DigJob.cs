/*
 * A dig job for one cube. On its first start it tells the server when digging began and records
 * that time on its dig tag. On finish it flattens the cube, reports either a gem-rushed or a
 * normal completion, and drops the dig tag from the player's dungeon. Job.Start calls OnStart
 * before stamping TimeStarted, which lets OnStart tell a fresh dig from a resumed one.
 */
using dkprotocol;

public class DigJob : Job
{
	public override int Priority
	{
		get
		{
			return 50;
		}
	}

	public override CreatureState CreatureState
	{
		get
		{
			return CreatureState.Dig;
		}
	}

	protected override void OnStart()
	{
		// TimeStarted is still zero only on a fresh dig, so a resumed job that already has a start
		// time sends no second start message.
		if (TimeStarted == 0L)
		{
			dkprotocol.CubeDigStart cubeDigStart = new dkprotocol.CubeDigStart();
			cubeDigStart.cube_position = new dkprotocol.Coordinates();
			cubeDigStart.cube_position.x = Position.x;
			cubeDigStart.cube_position.y = Position.y;
			cubeDigStart.start_time = SyncClock.Current;
			ClientNet.SendMessageToUEP<dkprotocol.CubeDigStart>(dkprotocol.MessageType.MsgType_CubeDigStart, cubeDigStart, ClientNet.Compression.None);
			// AcceleratedData must hold a DigTag here, or the cast throws.
			DungeonData.DigTag digTag = (DungeonData.DigTag)AcceleratedData;
			digTag.time_started_digging = SyncClock.Current;
		}
	}

	protected override void OnFinish()
	{
		GameManager.Layout.FlattenCube(Position);
		NotificationController.CancelRockDigComplete(Position);
		// A rushed dig reports the acceleration and charges RushGems, computed at finish time,
		// instead of sending a normal finish.
		if (Rushed)
		{
			dkprotocol.CubeAccelerated cubeAccelerated = new dkprotocol.CubeAccelerated();
			cubeAccelerated.cube_position = new dkprotocol.Coordinates();
			cubeAccelerated.cube_position.x = Position.x;
			cubeAccelerated.cube_position.y = Position.y;
			cubeAccelerated.finish_time = SyncClock.Current;
			ClientNet.SendMessageToUEP<dkprotocol.CubeAccelerated>(dkprotocol.MessageType.MsgType_CubeAccelerated, cubeAccelerated, ClientNet.Compression.None);
			GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, RushGems(), "accelerate_dig");
		}
		else
		{
			dkprotocol.CubeDigFinish cubeDigFinish = new dkprotocol.CubeDigFinish();
			cubeDigFinish.cube_position = new dkprotocol.Coordinates();
			cubeDigFinish.cube_position.x = Position.x;
			cubeDigFinish.cube_position.y = Position.y;
			// For an unrushed dig the finish message goes out only in build mode while the build
			// UI is not pending a match; otherwise nothing is sent.
			if (DkUtil.IsCurrentGameState<BuildModeState>() && BuildUIController.CurrentState != BuildUIController.State.PendingMatch)
			{
				ClientNet.SendMessageToUEP<dkprotocol.CubeDigFinish>(dkprotocol.MessageType.MsgType_CubeDigFinish, cubeDigFinish, ClientNet.Compression.None);
				if (GameManager.Layout.Cubes[Position.x, Position.y].TileType == DungeonTileType.DTT_HARD_ROCK)
					NotificationController.ShowCenterScreenNotificationWithAudio(NotificationController.NotificationType.LONG_DIG_COMPLETE, AudioController.Voice.JobDone, new string[0]);
			}
		}
		GameManager.BuildManager.RefreshCursor();
		// This runs after both branches, so the tag leaves dig_tags whether or not the dig was
		// rushed.
		DungeonData.DigTag digTag = (DungeonData.DigTag)AcceleratedData;
		GameManager.CurrentPlayer.Dungeon.dig_tags.Remove(digTag);
	}

	protected override void OnAccelerate()
	{
	}
}
