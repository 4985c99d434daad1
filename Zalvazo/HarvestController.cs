/*
 * Turns a tap on a building's shown resource icon into a harvest. It finds the building under the
 * tap and asks each of its behaviors to harvest at one clock time. On success it sends that
 * position and time to the server and logs telemetry. The tapped building and time are also kept
 * so ContinueLastHarvest can replay that harvest once.
 */
using dkprotocol;
using UnityEngine;

[RequireComponent(typeof(DungeonLayoutController))]

public class HarvestController : InputListener
{
	public enum HarvestReason
	{
		PLAYER_TAP,
		BUILDING_UPGRADE,
	}

	/// <summary>
	/// Set on every tap that reaches a shown resource icon, before the harvest result is known, and
	/// cleared only by ContinueLastHarvest.
	/// </summary>
	private Building m_lastTarget = null;
	private long m_lastHarvestTime = 0;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override bool OnTap(int touchId, Vector2 screenPos)
	{
		DungeonCube cube = InputController.GetCubeFromScreenPos(screenPos);

		if (cube != null)
		{
			Building building = GameManager.Layout.GetBuildingOn(cube.Position);

			if (building == null || !building.BuildingController.IsResourceIconShowing())
			{
				return false;
			}

			// One clock reading feeds the amount estimate, the local harvest and the server
			// message, so all three use the same harvest time.
			long harvestTime = SyncClock.Current;

			m_lastTarget = building;
			m_lastHarvestTime = harvestTime;

			uint harvestSize = 0;
			ResourceMeter.Resource resType = ResourceMeter.Resource.None;

			// If more than one behavior is a ResourceDrip, the last one sets harvestSize and
			// resType; these feed only the mana hint and telemetry.
			foreach( BehaviorBase behavior in building.Behaviors )
			{
				if( behavior is ResourceDrip )
				{
					ResourceDrip drip = behavior as ResourceDrip;
					harvestSize = drip.CalcAmount(building, harvestTime);

					switch( drip.resource )
					{
						case DungeonCubeResourceType.DCRT_GOLD: 
							resType =  ResourceMeter.Resource.Gold;
							break;
						case DungeonCubeResourceType.DCRT_STONE: 
							resType =  ResourceMeter.Resource.Stone;
							break;
						case DungeonCubeResourceType.DCRT_MANA: 
							resType =  ResourceMeter.Resource.Mana;
							break;
					}
				}
			}

			// The hint starts only when mana is collected, the player has no spell tiers, and no
			// spell outside the "ftue" prefix meets its requirements.
			if(harvestSize > 0 && resType == ResourceMeter.Resource.Mana && GameManager.CurrentPlayer.spell_tiers.Count == 0)
			{
				bool hasValidSpellUnlock = false;
				foreach(string spell in GameManager.CoreData.spells)
				{
					if( spell.StartsWith("ftue") )
						continue;
					if( GameManager.CoreData.GetTieredSpellData(spell).requirements.MeetsRequirements(GameManager.CurrentPlayer) )
					{
						hasValidSpellUnlock = true;
						break;
					}
				}
				if(!hasValidSpellUnlock)
				{
					TutorialController.Instance.StartCollectManaBeforeUnlockingASpellHintSequence();
				}
			}

			if (HarvestBuilding(building, harvestTime, HarvestReason.PLAYER_TAP))
			{
				SendHarvestBuilding(building.Tile, harvestTime);

				TelemetryManager.LogResourceHarvest(resType.ToString(), harvestSize.ToString());
				return true;
			}
		}

		return false;
	}

	public void ContinueLastHarvest()
	{
		// A zero time means nothing is stored; both fields are cleared after one replay, so a
		// second call returns at once.
		if (m_lastTarget == null || m_lastHarvestTime <= 0)
		{
			return;
		}

		if (HarvestBuilding(m_lastTarget, m_lastHarvestTime, HarvestReason.PLAYER_TAP))
		{
			SendHarvestBuilding(m_lastTarget.Tile, m_lastHarvestTime);
		}

		m_lastTarget = null;
	    m_lastHarvestTime = 0;
	}

	private void SendHarvestBuilding(IntVector2 pos, long harvestTime)
	{
		HarvestBuilding msg = new HarvestBuilding();
		msg.position = new dkprotocol.Coordinates();
		msg.position.x = pos.x;
		msg.position.y = pos.y;
		msg.harvest_time = harvestTime;


		ClientNet.SendMessageToUEP<HarvestBuilding>(MessageType.MsgType_HarvestBuilding, msg, ClientNet.Compression.None);
	}

	public static bool HarvestBuilding(Building building, long harvestTime, HarvestReason harvestReason = HarvestReason.PLAYER_TAP)
	{
		BehaviorBase.UpdateResult result = BehaviorBase.UpdateResult.NoOp;

		bool harvested = false;

		if (building != null)
		{
			// Every behavior is asked to harvest even after one succeeds; any result other than
			// NoOp marks the building harvested.
			foreach (BehaviorBase behavior in building.Behaviors)
			{
				result = behavior.HarvestBuilding(building, harvestTime, harvestReason);
				if (result != BehaviorBase.UpdateResult.NoOp)
				{
					harvested = true;
				}
			}
		}

		if (harvested)
		{
			NotificationController.ScheduleQuarryFull(building);
		}

		return harvested;
	}


}
