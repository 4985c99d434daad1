/*
 * Runs the client side of placing, moving, swapping, upgrading, finishing, cancelling and
 * bolstering dungeon buildings, and of rearming traps. A lazily created build cursor and
 * placeable-area mesh hold the on-screen placement state. ToggleBuildMode sets them up or tears
 * them down. RefreshCursor and SetBuildCursorPosition re-check the cursor through
 * CanBuildAtLocation. CursorConfirmClicked turns a valid cursor into a fill, PlaceBuilding,
 * MoveBuilding or SwapBuildings. Each game action changes local state (Layout, job manager, player
 * resources, notifications) and sends a matching protocol message through
 * ClientNet.SendMessageToUEP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dkprotocol;
using UnityEngine;

/// <summary>
/// Instance state is the cursor, the mesh, the mesh controller hidden during a move and the touch
/// offset used for dragging. Everything else is read from GameManager statics, so those must be set
/// up before most methods here are called.
/// </summary>
public class BuildManager
{
	/// <summary>
	/// Created on first access through the BuildCursor property and set back to null by ClearAll,
	/// so the first access after ClearAll builds a new cursor GameObject.
	/// </summary>
	private BuildCursor m_buildCursor;
	
	/// <summary>
	/// Created once on first access through PlaceableAreaMesh. ClearAll does not reset it; leaving
	/// build mode only clears its mesh contents.
	/// </summary>
	private PlaceableAreaMeshController m_placeableAreaMesh;
	
	/// <summary>
	/// Set by BeginBuildingMove to the moving building's mesh controller, which stays hidden while
	/// the cursor stands in for it. ToggleBuildMode(false) shows it again and clears this field.
	/// CursorConfirmClicked moves its transform after a move or swap.
	/// </summary>
	private BuildingMeshController m_movingBuildingController = null;
	
	// store the touch offset when we bring up a build cursor, so we can keep it relative when we move it
	private Vector3 m_buildCursorTouchOffset = Vector3.zero;
	
	#region Getters / Setters ///////////////////////////////////////////////
	public BuildCursor BuildCursor
	{
		get
		{
			// Any read through this property, even a check of Active, creates the cursor if it
			// does not exist yet. IsBuildCursorActive avoids this.
			if (m_buildCursor == null)
			{
				Transform cursorTransform = new GameObject("BuildCursor").transform;
				// The cursor object is put on the "3DUI" layer before the BuildCursor wrapper is
				// built around its transform.
				cursorTransform.gameObject.layer = LayerMask.NameToLayer("3DUI");
				m_buildCursor = new BuildCursor(cursorTransform);
			}
			return m_buildCursor;
		}
	}

	public bool IsBuildCursorActive
	{
		// Reads the field directly, so asking whether the cursor is active never creates a cursor
		// object.
		get { return m_buildCursor != null && m_buildCursor.Active; }
	}
	
	public PlaceableAreaMeshController PlaceableAreaMesh
	{
		get
		{
			if (m_placeableAreaMesh == null)
			{
				GameObject placeableAreaMeshObject = new GameObject("PlaceableAreaMesh");
				// Initialize is called right after AddComponent, so the controller is ready before
				// the first caller gets it back.
				m_placeableAreaMesh = placeableAreaMeshObject.AddComponent<PlaceableAreaMeshController>();
				m_placeableAreaMesh.Initialize();
			}
			return m_placeableAreaMesh;
		}
	}

    /// <summary>
    /// Chooses whether IsTouchingBuildCursor counts only tiles under the cursor, or also touches on
    /// the move arrows drawn around it.
    /// </summary>
    public enum CursorArea
    {
        JustCursor,
        CursorPlusMoveArrows,
    };
	#endregion ///////////////////////////////////////////////////////////////
	
	//--------------------------------------------------------------------------
	public static GameObject LoadBuildingPrefab(string type)
	{
		// The prefab name is stripped first, then a current scheduled event may map it to another
		// model name. The asset loaded is "Buildings/<name>". The result is null when nothing
		// loads at that path or the asset is not a GameObject, because the "as" cast yields null.
		string name = DkUtil.StripPrefabName(type);
		// check for an event that overrides this model
		ScheduledEventData.ScheduledEvent activeEvent = GameManager.CoreData.CurrentEvent;
		if (activeEvent != null && activeEvent.building_models.ContainsKey(name))
			name = activeEvent.building_models[name];
		GameObject building = Resources.Load(string.Format("Buildings/{0}", name)) as GameObject;
		return building;
	}
	
	//--------------------------------------------------------------------------
	public static GameObject CreateBuildingObject(IntVector2 pos, string type, int tier, IntVector2 footprint)
	{
		GameObject buildingObject = null;
		
		GameObject prefab = LoadBuildingPrefab(type);
		// Returns null when no prefab loads. Otherwise the clone is named from type and tier, for
		// example "type (Tier 2)".
		if (prefab != null)
		{
    		buildingObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
    		buildingObject.name = string.Format("{0} (Tier {1})", type, tier);
        }
		return buildingObject;
	}
	
	// Clear all in preparation for a new Layout & BuildController
	//--------------------------------------------------------------------------
	public void ClearAll()
	{
		// Only acts when a cursor exists. It destroys the cursor's GameObject and nulls the field
		// so the next BuildCursor access makes a new one. It then asks Unity to unload assets that
		// are no longer referenced.
		if (m_buildCursor != null)
		{
			m_buildCursor.DestroyCursorObject();
			m_buildCursor = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
	//--------------------------------------------------------------------------
	public void ToggleBuildMode(bool isBuilding)
	{
		// On entry there are three cases. If the cursor is already active, costs and placement are
		// checked again. If the cursor carries a building being moved, it is pinned to that
		// building's tile. Otherwise a fresh cursor is placed at the screen centre.
		if (isBuilding)
		{
            if (this.BuildCursor.Active)
            {
                // Trap-fill cursors skip the cost and cap checks. Build mode stays on only if
                // FindBestNearbyPosition reports a position.
                if (this.BuildCursor.BuildingData.building_name.Contains("trap_fill"))
                {
                    isBuilding = this.BuildCursor.FindBestNearbyPosition();
                }
                else
                {
                    bool bCapacityPermits = true;
                    // The free-worker check only matters when the building data sets
                    // requires_imp_to_build; then at least one free worker must exist.
                    bool isWorkerNeededAvailable = (!this.BuildCursor.BuildingData.requires_imp_to_build || GameManager.JobManager.CountFreeWorkers > 0);
                    // Costs are compared against tier 0 only, because this path places new
                    // buildings. Gold, stone and dreadstones must all be covered.
                    bool hasResources = this.BuildCursor.BuildingData.tiers[0].gold_cost <= GameManager.CurrentPlayer.gold &&
                        this.BuildCursor.BuildingData.tiers[0].stone_cost <= GameManager.CurrentPlayer.stone &&
                            this.BuildCursor.BuildingData.tiers[0].dreadstone_cost <= GameManager.CurrentPlayer.dreadstones;

                    uint buildingCap = GameManager.DungeonData.GetBuildingCap(this.BuildCursor.BuildingData.building_name);
                    long buildingCount = GameManager.Layout.GetBuildingCount(this.BuildCursor.BuildingData.building_name);

                    // For example, a cap of 3 with 3 buildings of that name already in the layout
                    // blocks placement. The uint cap is widened to long for the comparison.
                    if (buildingCount >= buildingCap)
                    {
                        bCapacityPermits = false;
                    }

                    //let them pick a position, even though it will probably fail initially
                    if (isBuilding)
                    {
                        // isBuilding can turn false here. FindBestNearbyPosition still runs, and
                        // its result is ignored on this path.
                        isBuilding = isWorkerNeededAvailable && hasResources && bCapacityPermits;
                        this.BuildCursor.FindBestNearbyPosition();
                    }
                }
            }
            else if (this.BuildCursor.MovingBuilding != null)
			{
				// Build cursor is already on the target building - no movement allowed
				this.BuildCursor.Position = this.BuildCursor.MovingBuilding.Tile;
			}
			else
			{
				// Find where the center of the screen is on the virtual dungeon plane, and
				// from that center move to the building's top-left corner
				Plane inputPlane = new Plane(Vector3.up, Vector3.zero);
				// A ray through the viewport centre is intersected with the y = 0 plane. If
				// Raycast fails, for example when the camera looks away from the plane, the cursor
				// position is left unchanged.
				Ray androidCenterRay = Camera.main.ViewportPointToRay(new Vector2(0.5f, 0.5f));
				float distFromRayOriginToPlane;
				if (inputPlane.Raycast(androidCenterRay, out distFromRayOriginToPlane))
				{
					Vector3 worldCenter = androidCenterRay.GetPoint(distFromRayOriginToPlane);
					// Half the footprint is subtracted so the building ends up centred on the
					// screen centre rather than starting at it.
					worldCenter -= (this.BuildCursor.Footprint / 2).ToVector3();
					IntVector2 initialTile = IntVector2.Zero;
					// The (int) casts truncate toward zero before clamping into the layout's
					// range. For example, 9.7 becomes tile 9.
					initialTile.x = Mathf.Clamp((int)worldCenter.x, 0, GameManager.Layout.Width);
					initialTile.y = Mathf.Clamp((int)worldCenter.z, 0, GameManager.Layout.Height);
					this.BuildCursor.Position = initialTile;
				}
			}
		}
		
		// Active is written only after the cases above, so failed checks leave the cursor inactive
		// and send control into the teardown branch below.
		this.BuildCursor.Active = isBuilding;
		
		if (isBuilding)
		{
			RefreshCursor();
		}
		else
		{
			// On exit, the hidden mesh is shown again, any move in progress is finished, the
			// placeable mesh is cleared, and ClearAll destroys the cursor. MovingBuilding must be
			// read before ClearAll nulls m_buildCursor.
			if (m_movingBuildingController != null)
			{
				m_movingBuildingController.Show = true;
				m_movingBuildingController = null;
			}
			// m_buildCursor cannot be null here, because the BuildCursor property was read just
			// above, which creates it if needed.
			if (m_buildCursor.MovingBuilding != null)
			{
				// The moved building's info panel is reopened and its moving flag dropped before
				// its footprint cubes are rebuilt.
				BuildUIController.ShowUnitInfo(m_buildCursor.MovingBuilding.BuildingController);
				m_buildCursor.MovingBuilding.IsMoving = false;
				// mesh will have been cleaned up since the moved Building was moving, so update the footprint
				GameManager.Layout.UpdateBuildingFootprintCubes(m_buildCursor.MovingBuilding);
				m_buildCursor.MovingBuilding = null;
			}
			PlaceableAreaMesh.ClearPlaceableAreaMesh();
			ClearAll();
		}
	}
	
	//--------------------------------------------------------------------------
	public void RefreshCursor()
	{
		// Does nothing while the cursor is inactive. Otherwise it re-checks the current position
		// and rebuilds the placeable-area mesh for the cursor's building data and any moving
		// building.
		if (this.BuildCursor.Active)
		{
			this.BuildCursor.IsPositionValid = CanBuildAtLocation(this.BuildCursor.Position, this.BuildCursor.BuildingData, this.BuildCursor.MovingBuilding);
            PlaceableAreaMesh.BuildPlaceableAreaMesh(this.BuildCursor.BuildingData, this.BuildCursor.MovingBuilding);
		}
	}
	
	//--------------------------------------------------------------------------
	// return true if we affect gameplay
	public bool IsTouchingBuildCursor(Vector2 screenPos, CursorArea area = CursorArea.JustCursor){
		bool result = false;
		if (this.BuildCursor.Active)
		{
			// The screen point is projected onto the dungeon plane and truncated to a tile. A null
			// cube, meaning no tile there, counts as a miss.
			Vector3 touchPos = InputController.ScreenPointToPlanePosition(screenPos);
			DungeonCube touchedCube = GameManager.Layout[(int)touchPos.x, (int)touchPos.z];
			if (touchedCube != null)
			{
				result = IsCubeWithinBuildCursor(touchedCube);
    			if (area == CursorArea.CursorPlusMoveArrows)
    			{
    				// With CursorPlusMoveArrows, a hit on the arrows around the cursor also
    				// counts, even when the touched tile is outside the footprint.
    				result |= InputController.IsTouchOnMoveArrows(screenPos, m_buildCursor.Position, m_buildCursor.Footprint);
    			}
            }
			
			if(result)
			{
				// The offset from the cursor's footprint centre to the touch point is kept.
				// RepositionBuildCursor subtracts it while dragging, so the cursor keeps its place
				// under the finger instead of jumping.
				m_buildCursorTouchOffset = touchPos - m_buildCursor.Position.ToVector3() - m_buildCursor.Footprint.ToVector3() / 2;
				// set height slightly above so we actually move
				m_buildCursorTouchOffset.y = 1;
            }
		}
		if (!result)
		{
			// Any miss resets the offset, so a later drag uses the raw touch position.
			m_buildCursorTouchOffset = Vector3.zero;
		}
		return result;
	}
	
	//--------------------------------------------------------------------------
	public bool RepositionBuildCursor(Vector2 screenPos)
	{
		bool result = false;
		if (this.BuildCursor.Active)
		{
			// Projects at height 0, then subtracts the offset saved by IsTouchingBuildCursor,
			// which should therefore run when the touch begins. Returns true only if the shifted
			// point lands on a cube and the tutorial allows it.
			Vector3 screenPlanePos = InputController.ScreenPointToPlanePosition(screenPos, 0);
			Vector3 realPosition = screenPlanePos - m_buildCursorTouchOffset;
			
			DungeonCube cube = GameManager.Layout[(int)realPosition.x, (int)realPosition.z];
			if (cube != null)
			{
                // Outside the main tutorial every cube is accepted. Inside it, TutorialController
                // can veto a position for the cursor's footprint.
                if (!DkUtil.InMainTutorial || MonoSingleton<TutorialController>.Instance.ValidBuildCursorPosition(cube.Position.ToVector3(), m_buildCursor.Footprint.ToVector3()))
				{
					// SetBuildCursorPosition centres and clamps the footprint around this cube and
					// re-validates it.
					SetBuildCursorPosition(cube.Position);
					result = true;
				}
			}
		}
		return result;
	}
	
	// enable the behavior of a fully-built building
	//--------------------------------------------------------------------------
	public void AddBuilding(Building building, BuildingData buildingData)
	{
		// Does nothing when either argument is null. It clones behaviours, assigns a combat id,
		// registers with the turn manager and may queue bolster jobs.
		if (building != null && buildingData != null)
		{
			// Copy BehaviorBase objects (have to instantiate a new object if we add the list object directly)
			foreach (BehaviorBase baseBehavior in buildingData.behaviors)
			{
				// Each template behaviour from BuildingData is cloned, and Defensive-team boosts
				// are applied to the clone. The boosts land on this building's copy, not on the
				// shared template list.
				BehaviorBase newBehavior = baseBehavior.Clone();
				newBehavior.ApplyBoosts(Creature.TeamType.Defensive);
				building.Behaviors.Add(newBehavior);
			}
			
			// Setup combat ID's for building and equipped creatures
			if (GameManager.CombatManager != null)
			{
				// A combat id is assigned only when a CombatManager exists.
				building.CombatId = GameManager.CombatManager.GetNextId();
			}
		
			// Add idle managers
			GameManager.TurnManager.Add(building);
			
			// Reads building.BuildingData rather than the buildingData parameter to decide how
			// many bolster workers to queue.
			if (building.BuildingData.num_bolstering_imps != 0)
			{
				GameManager.JobManager.AddBolsterJob( building, building.BuildingData.num_bolstering_imps );
			}

		}
	}

    // add construction job at the given position for the given building type.
    //--------------------------------------------------------------------------
    public Building PlaceBuilding(IntVector2 pos, string type)
    {
        //add to ClientLayout/server
        TieredBuildingData tieredBuildingData = GameManager.CoreData.GetTieredBuildingData(type);
        // Returns null when the type is unknown or has no tier 0, so callers must handle a null
        // result.
        if (tieredBuildingData != null)
        {
            BuildingData buildingData = tieredBuildingData.GetTier(0);
            if (buildingData != null)
            {
                // Creates building and building object (model + controller)
                Building building = new Building(new DungeonData.Building { type = type });
                
                // Extensive setup of a newly created building
                building.BuildStartTime = SyncClock.Current;
                building.Tile = pos;
                // Tier -1 marks a building under first construction. FinishBuilding raises it to
                // 0, and CancelBuilding removes any building still below 0.
                building.Tier = -1; // Pre-construction
                building.TimeOfLastHarvest = 0;
                // Set up initial behavior stats for this building type
                var initialBuildingStats = new BuildingStats();
                // Current and maximum hit points both start at tier 0's hit_points.
                initialBuildingStats.HitPoints = initialBuildingStats.MaxHitPoints = buildingData.hit_points;
                building.BuildingStats = new BuildingStats();
                building.BuildingStats.BaseStats = initialBuildingStats;

                // Track building before adding to persistent structures below, since the building gets a type-dependent ID then
                GameManager.Layout.AddBuilding(building);
                // Track in persistent structures
                AddBuilding(building, buildingData);
                
                // Send message
                PlaceBuilding placeMsg = new PlaceBuilding();
                placeMsg.position = new Coordinates();
                placeMsg.position.x = pos.x;
                placeMsg.position.y = pos.y;
                placeMsg.building_type = type;
                placeMsg.place_time = SyncClock.Current;
                // The message carries the tile, the type and the same SyncClock time stored as
                // BuildStartTime. It is sent uncompressed.
                ClientNet.SendMessageToUEP<PlaceBuilding>(MessageType.MsgType_PlaceBuilding, placeMsg, ClientNet.Compression.None);

                // Deduct building costs
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, buildingData.gold_cost, "place_" + tieredBuildingData.building_name);
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Stone, buildingData.stone_cost, "place_" + tieredBuildingData.building_name);
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Dreadstones, buildingData.dreadstone_cost, "place_" + tieredBuildingData.building_name);

                // Add to the job list if there's build time
                if (building.TotalBuildDurationMS > 0)
                {
                    // With a positive build duration, the build becomes a job and the building
                    // switches to its upgrading look. With none, FinishBuilding runs at once using
                    // the start time as the finish time, which raises the tier from -1 to 0.
                    GameManager.JobManager.AddBuildJob(building);
                    
                    // Set a new look for the building
                    building.Upgrading();
                    
                }
                else
                {
                    // Finish the building quietly. For test / debug, these functions usually
                    // work through a network payload typically sent by the server.
                    FinishBuilding(building, building.BuildStartTime);
                }

                return building;
            }
        }

        return null;
    }

    // (Server call verified)
    //--------------------------------------------------------------------------
    public void MoveBuilding(Building building, IntVector2 pos)
    {
        // Does nothing without a Layout. The message is built before the local move, so the
        // previous position is read from the building's current Tile.
        if (GameManager.Layout == null)
        {
            return;
        }

        // Send message
        MoveBuilding moveMsg = new MoveBuilding();
        moveMsg.previous_position = new Coordinates();
        moveMsg.previous_position.x = building.Tile.x;
        moveMsg.previous_position.y = building.Tile.y;
        moveMsg.new_position = new Coordinates();
        moveMsg.new_position.x = pos.x;
        moveMsg.new_position.y = pos.y;
        ClientNet.SendMessageToUEP<MoveBuilding>(MessageType.MsgType_MoveBuilding, moveMsg, ClientNet.Compression.None);
        
        // Alter server location
        IntVector2 oldPos = building.Tile;
        GameManager.Layout.MoveBuilding(building, pos);
        NotificationController.ReKeyBuildingComplete(building, oldPos);
    }

    // (Server call verified)
    //--------------------------------------------------------------------------
    public void SwapBuildings(Building building1, Building building2)
    {
        // Does nothing without a Layout. Both positions in the message are read before the local
        // swap changes the Tiles.
        if (GameManager.Layout == null)
        {
            return;
        }

        // Send message
        SwapBuildings moveMsg = new SwapBuildings();
        moveMsg.first_position = new Coordinates();
        moveMsg.first_position.x = building1.Tile.x;
        moveMsg.first_position.y = building1.Tile.y;
        moveMsg.second_position = new Coordinates();
        moveMsg.second_position.x = building2.Tile.x;
        moveMsg.second_position.y = building2.Tile.y;
        ClientNet.SendMessageToUEP<SwapBuildings>(MessageType.MsgType_SwapBuildings, moveMsg, ClientNet.Compression.None);
        
        // Alter server location
        IntVector2 oldPos1 = building1.Tile;
        IntVector2 oldPos2 = building2.Tile;
        GameManager.Layout.SwapBuildings(building1, building2);

        NotificationController.NotificationType bNotification = NotificationController.GetBuildingNotificationType(building1);
        NotificationController.CancelBuildingComplete(oldPos1, bNotification);
        bNotification = NotificationController.GetBuildingNotificationType(building2);
        NotificationController.CancelBuildingComplete(oldPos2, bNotification);
        NotificationController.ScheduleBuildingComplete(building1);
        NotificationController.ScheduleBuildingComplete(building2);
    }

    // (Server call verified)
    //--------------------------------------------------------------------------
    public void CancelBuilding(Building building)
    {
        // A BuildStartTime of 0 means nothing is under construction, so cancelling is a no-op.
        // Otherwise the start time and acceleration are cleared before the message is sent.
        if (building.BuildStartTime == 0)
        {
            return;
        }
        building.BuildStartTime = 0;
        building.BuildingData.build_acceleration_ms = 0;
        // The harvest clock restarts at the cancel time.
        building.TimeOfLastHarvest = SyncClock.Current;

        // Send message
        CancelBuilding cancelMsg = new CancelBuilding();
        cancelMsg.position = new Coordinates();
        cancelMsg.position.x = building.Tile.x;
        cancelMsg.position.y = building.Tile.y;
        cancelMsg.cancel_time = SyncClock.Current;
        ClientNet.SendMessageToUEP<CancelBuilding>(MessageType.MsgType_CancelBuilding, cancelMsg, ClientNet.Compression.None);

        // Refund building cost
        TieredBuildingData bdata = GameManager.CoreData.GetTieredBuildingData(building.Type);
        if (bdata != null)
        {
            // Tier + 1 is the tier being built. For a new placement at tier -1 that is tier 0; for
            // an upgrade of tier n it is tier n + 1.
            BuildingData tierData = bdata.GetTier(building.Tier + 1);
            if (tierData != null)
            {
                Currency cost = tierData.GetCost();
                
                // Only non-dreadstone costs are scaled. For example, a cost of 1000 with a refund
                // percent of 50 gives 500; fractions are dropped by the uint cast. Dreadstone
                // costs come back in full.
                if (cost.currencyType != ResourceMeter.Resource.Dreadstones)
                {
                    cost.amount = (uint)(((float)cost.amount * GameManager.CoreData.cancel_building_refund_percent) / 100.0f);
                }
                GameManager.CurrentPlayer.AddResource(cost.currencyType, cost.amount, "refund_" + bdata.building_name);	
            }
        }

        // Remove build job
		GameManager.JobManager.CancelJob(building.Tile);
        
        // Local construction state is reverted after the job for this tile is cancelled.
        building.Cancel();
        
        // Cancel build notifications
        NotificationController.CancelBuildingComplete(building.Tile, 
            NotificationController.GetBuildingNotificationType(building));

        // Check for fully cancel
        if (building.Tier < 0)
        {
            // A building whose tier is still below 0 was never finished, so it leaves the layout.
            // A cancelled upgrade keeps the building at its current tier.
            GameManager.Layout.RemoveBuilding(building);
        }
    }

    // Verified client-side message and sent to server
    //--------------------------------------------------------------------------
    public void UpgradeBuilding(Building building)
    {
        //add to ClientLayout/server
        building.BuildStartTime = SyncClock.Current;

        // harvest before upgrading.
        HarvestController.HarvestBuilding(building, building.BuildStartTime, HarvestController.HarvestReason.BUILDING_UPGRADE);
        // The harvest runs at the new start time, so output earned at the old tier is collected
        // before the upgrade. Then the harvest clock is zeroed and the start time refreshed.
        building.TimeOfLastHarvest = 0;
        building.BuildStartTime = SyncClock.Current;

        // Send message
        UpgradeBuilding upgradeMsg = new UpgradeBuilding();
        upgradeMsg.position = new Coordinates();
        upgradeMsg.position.x = building.Tile.x;
        upgradeMsg.position.y = building.Tile.y;
        // The message carries the same time stored locally as BuildStartTime.
        upgradeMsg.upgrade_time = building.BuildStartTime;
        ClientNet.SendMessageToUEP<UpgradeBuilding>(MessageType.MsgType_UpgradeBuilding, upgradeMsg, ClientNet.Compression.None);

        // Deduct building costs
        TieredBuildingData tieredBuildingData = GameManager.CoreData.GetTieredBuildingData(building.Type);
        if (tieredBuildingData != null)
        {
            // The cost comes from the next tier's data as a single currency from GetCost.
            BuildingData buildingData = tieredBuildingData.GetTier(building.Tier + 1);
            if (buildingData != null)
            {
                Currency buildingCost = buildingData.GetCost();
                GameManager.CurrentPlayer.DeductResource(buildingCost.currencyType, buildingCost.amount, "upgrade_" + tieredBuildingData.building_name);
                // A spend sound is posted per currency; any other currency posts nothing.
                switch (buildingCost.currencyType)
                {
                    case ResourceMeter.Resource.Gems:
                        AudioController.PostEvent(AudioController.Ui.SpendGems);
                        break;
                    case ResourceMeter.Resource.Gold:
                        AudioController.PostEvent(AudioController.Ui.SpendGold);
                        break;
                    case ResourceMeter.Resource.Stone:
                        AudioController.PostEvent(AudioController.Ui.SpendGold);
                        break;
                    case ResourceMeter.Resource.Battle:
                        AudioController.PostEvent(AudioController.Ui.SpendCombatPoints);
                        break;
                    case ResourceMeter.Resource.Dreadstones:
                        AudioController.PostEvent(AudioController.Ui.SpendDreadstones);
                        break;
                }
            }
        }

        // Schedule local notification
        NotificationController.ScheduleBuildingComplete(building);

        // Add to the job list if there's build time
        if (building.TotalBuildDurationMS > 0)
        {
            // Same split as PlaceBuilding: a timed job with the upgrading look, or an immediate
            // finish at the start time.
            GameManager.JobManager.AddBuildJob(building);
            building.Upgrading();
        }
        else
        {
            // Finish the building quietly. For test / debug, these functions usually
            // work through a network payload typically sent by the server.
            FinishBuilding(building, building.BuildStartTime);
        }

    }

    // legacy sp
    //--------------------------------------------------------------------------
    public void FinishBuilding(IntVector2 pos, bool accelerated = false, uint rushGems = 0)
    {
        // Looks the building up by tile and finishes it at the current clock time. A tile with no
        // building passes null, which the overload ignores.
        if (GameManager.Layout == null)
        {
            return;
        }

        Building building = GameManager.Layout.GetBuildingAt(pos);
        FinishBuilding(building, SyncClock.Current, accelerated, rushGems);
    }

    // Verified server call
    // Executed by client quite a bit in singleplayer though
    //--------------------------------------------------------------------------
    public void FinishBuilding(Building building, long finishTime, bool accelerated = false, uint rushGems = 0)
    {
        if (building == null)
        {
            return;
        }
        
        // The tier is raised first, so the data looked up next is the new tier's. New construction
        // goes from -1 to 0.
        building.Tier++;
        building.BuildingData.build_acceleration_ms = 0;
        // If the new tier has no data, nothing below runs, but the tier stays raised and
        // acceleration stays cleared.
        BuildingData bdata = GameManager.CoreData.GetBuildingData(building.Type, building.Tier);
        if (bdata != null)
        {
            building.DisplayTier = bdata.display_tier;
            
            // Setup building stats
            // Currently no base-level discrepancies in building stats, BaseStats are the BuildingData's
            var initialBuildingStats = new BuildingStats();
            // Stats are rebuilt with full hit points for the new tier.
            initialBuildingStats.HitPoints = initialBuildingStats.MaxHitPoints = bdata.hit_points;
            building.BuildingStats = new BuildingStats();
            building.BuildingStats.BaseStats = initialBuildingStats;

            // The harvest clock starts at the finish time. Zeroing the start time marks the
            // building as not under construction, which is what CancelBuilding checks.
            building.TimeOfLastHarvest = finishTime;
            building.BuildStartTime = 0;
            // Behaviours are rebuilt from the new tier's templates. UpgradeBuilding is called on
            // each template before it is cloned.
            building.Behaviors.Clear();

            // Copy BehaviorBase objects (have to instantiate a new object if we add the list object directly)
            foreach (BehaviorBase baseBehavior in bdata.behaviors)
            {
                baseBehavior.UpgradeBuilding();
                building.Behaviors.Add(baseBehavior.Clone());
            }
            building.Upgraded();
            // After the upgrade hook runs, the player's maximum resources are cached again.
            GameManager.CurrentPlayer.CacheMaxResources();
            
            FinishBuilding finishMsg = new FinishBuilding();
            finishMsg.position = new Coordinates();
            finishMsg.position.x = building.Tile.x;
            finishMsg.position.y = building.Tile.y;
            finishMsg.finish_time = finishTime;
            finishMsg.accelerated = accelerated;
            // Gems are deducted only for an accelerated finish, by the rushGems amount.
            if (accelerated == true)
            {
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, rushGems, "accelerate_" + building.Type);
            }
            // If the skip message is firing, don't send the finish-building message to the server
            if (DkUtil.IsCurrentGameState<BuildModeState>() && BuildUIController.CurrentState != BuildUIController.State.PendingMatch)
            {
                // The finish message is sent only in BuildModeState while BuildUIController is not
                // in PendingMatch.
                ClientNet.SendMessageToUEP<FinishBuilding>(MessageType.MsgType_FinishBuilding, finishMsg, ClientNet.Compression.None);
            }

            // Tier 0 uses BUILDING_COMPLETE and higher tiers use UPGRADE_COMPLETE. No on-screen
            // notice appears for accelerated finishes or for a claimable type's first upgrade.
            bool showNotification = !accelerated;
            NotificationController.NotificationType bNotification = NotificationController.NotificationType.UPGRADE_COMPLETE;
            if (building.Tier == 0)
            {
                bNotification = NotificationController.NotificationType.BUILDING_COMPLETE;
            }
            else if (building.Tier == 1 && DkUtil.IsTypeClaimable(building.Type))
            {
                // we don't want a notification on the first upgrade for claimable buildings
                showNotification = false;
            }
            
            // Even if we didn't schedule this notification (e.g. accelerated construction),
            // cancel any pending notifications for the building since we just finished it
            NotificationController.CancelBuildingComplete(building.Tile, bNotification);
            
            if (showNotification && (building.BuildingController != null))
            {
                // The notice also needs a live BuildingController, because the display name comes
                // from it.
                NotificationController.ShowCenterScreenNotification(bNotification, DkUtil.GetBuildingDisplayName(building.BuildingController.BuildingName));
            }

            if(building.Type == "library" && building.Tier == 0)
            {
                building.TimeOfLastHarvest = 1; //in case they've got the bookcase perk
            }

            // The power rating is recomputed last, after tier, stats and behaviours have changed.
            GameManager.CurrentPlayer.UpdatePowerRating();
        }
    }
    
    
    // Verified server call
    //--------------------------------------------------------------------------
    public void BolsterBuilding(Building building, int impDelta)
    {
        // delta of zero: no-op
        if (impDelta != 0)
        {
            // A delta of zero does nothing. The old and new counts are logged before the count
            // changes.
            TelemetryManager.LogBuildingBolstered(building.Type,building.BuildingData.num_bolstering_imps,building.BuildingData.num_bolstering_imps+impDelta);
            building.BuildingData.num_bolstering_imps += impDelta;
            
            if (impDelta > 0)
            {
                BuildingData bdata = GameManager.CoreData.GetBuildingData(building.Type, building.Tier);
                // Gold cost is the per-worker bolster cost times the delta, multiplied in long and
                // cast to uint. For example, 250 × 3 = 750 gold.
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, (uint)((long)bdata.imp_bolster_gold_cost * impDelta), "bolster_" + building.Type);

                // Send message
                AddBolsteringImp addBolsterMsg = new AddBolsteringImp();
                addBolsterMsg.building_position = new Coordinates();
                addBolsterMsg.building_position.x = building.Tile.x;
                addBolsterMsg.building_position.y = building.Tile.y;
                addBolsterMsg.num_imps = (uint)impDelta;
                ClientNet.SendMessageToUEP<AddBolsteringImp>(MessageType.MsgType_AddBolsteringImp, addBolsterMsg, ClientNet.Compression.None);

                GameManager.JobManager.AddBolsterJob(building, impDelta);
            }
            else
            {
                // A negative delta is flipped for the message and the job removal. For example, -2
                // removes 2.
                impDelta = -impDelta; // abs
                // Send message
                RemoveBolsteringImp removeBolsterMsg = new RemoveBolsteringImp();
                removeBolsterMsg.building_position = new Coordinates();
                removeBolsterMsg.building_position.x = building.Tile.x;
                removeBolsterMsg.building_position.y = building.Tile.y;
                removeBolsterMsg.num_imps = (uint)impDelta;
                ClientNet.SendMessageToUEP<RemoveBolsteringImp>(MessageType.MsgType_RemoveBolsteringImp, removeBolsterMsg, ClientNet.Compression.None);
                
                GameManager.JobManager.RemoveBolsterJob(building, impDelta);
            }
            
            // After any change, timers tied to the primary and secondary bolster types are
            // re-sped. Other values match no case and do nothing. If both entries are the same
            // type, that timer is adjusted twice with the same scale.
            TieredBuildingData tieredBuildingData = GameManager.CoreData.GetTieredBuildingData(building.Type);
            BolsterType[] bolsterTypes = { tieredBuildingData.primary_imp_bolster_type, 
                                        tieredBuildingData.secondary_imp_bolster_type };
            foreach (BolsterType bolsterType in bolsterTypes)
            {
                switch(bolsterType)
                {
                case BolsterType.BOLSTER_MINION_TRAINING:
                    {
                        int speedScale = GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.Training);
                        GameManager.CurrentPlayer.train_creature_timer.AdjustSpeed(speedScale);
                    }
                    break;
                case BolsterType.BOLSTER_MINION_SUMMONING:
                    {
                        int speedScale = GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.Summoning);
                        System.Collections.Generic.List<PlayerData.Portal> portalList = GameManager.CurrentPlayer.portals;
                        foreach( PlayerData.Portal portal in portalList )
                        {
                            // Null portal entries are skipped; every other portal's summon timer
                            // is adjusted.
                            if (portal == null) continue;
                            portal.summon_timer.AdjustSpeed(speedScale);
                        }
                    }
                    break;
                case BolsterType.BOLSTER_IMMORTAL_RECOVERY:
                    {
                        int speedScale = GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.ImmortalRecovery);
                        System.Collections.Generic.List<ArmyData.OwnedImmortal> armyImmortalList = GameManager.CurrentPlayer.army.owned_immortals;
                        foreach( ArmyData.OwnedImmortal immortal in armyImmortalList )
                        {
                            immortal.knockdown_timer.AdjustSpeed(speedScale);
                        }
                    }
                    break;
                case BolsterType.BOLSTER_MINION_DONATION_WITHDRAW_COOLDOWN:
                    {
                        int speedScale = GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.GuildDonations);
                        GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.AdjustSpeed(speedScale);
                        GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.AdjustSpeed(speedScale);
                    }
                    break;
                }
            }
        }
    }

    public void RearmTrap(Building building)
    {			
        // Rearms locally, then deducts the current tier's gold_rearm_cost, sends the tile, plays
        // the gold sound and logs the same cost.
        building.RearmTrap();
        GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, building.TieredBuildingData.GetTier(building.Tier).gold_rearm_cost, "rearm_" + building.Type);
        RearmTrap rearmMsg = new RearmTrap();
        rearmMsg.position = new Coordinates();
		rearmMsg.position.x = building.Tile.x;
		rearmMsg.position.y = building.Tile.y;
        ClientNet.SendMessageToUEP<RearmTrap>(MessageType.MsgType_RearmTrap, rearmMsg, ClientNet.Compression.None);
        AudioController.PostEvent(AudioController.Ui.SpendGold);
        TelemetryManager.LogRearmTrap(building.Type,building.TieredBuildingData.GetTier(building.Tier).gold_rearm_cost,0);
    }
    
    public void RearmAllTraps()
    {
        // Only buildings flagged IsConsumedTrap are rearmed. Their costs are summed into one
        // deduction and one message without positions. For example, traps costing 100 and 150 give
        // 250 gold for 2 units. With none consumed, a deduction of 0 and the message still go out.
        uint costPerTrap = 0;
        uint totalCost = 0;
        uint unitsRearmed = 0;
        
        for (int i = 0; i < GameManager.Layout.Buildings.Count; i++)
        {
            Building building = GameManager.Layout.Buildings[i];
            if (building.IsConsumedTrap)
            {
                building.RearmTrap();
                costPerTrap = building.TieredBuildingData.GetTier(building.Tier).gold_rearm_cost;
                totalCost += costPerTrap;
                unitsRearmed ++;
            }
        }
        TelemetryManager.LogRearmAllTraps(unitsRearmed, totalCost, 0);
        GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, totalCost, "rearm_all_traps");
        RearmAllTraps rearmMsg = new RearmAllTraps();
        ClientNet.SendMessageToUEP<RearmAllTraps>(MessageType.MsgType_RearmAllTraps, rearmMsg, ClientNet.Compression.None);
        AudioController.PostEvent(AudioController.Ui.SpendGold);
    }
    

    //--------------------------------------------------------------------------
    public bool IsCubeWithinBuildCursor(DungeonCube cube)
    {
        // A null cube is never inside. The cursor field is read directly, so a cursor must exist
        // before this is called.
        if (cube == null) return false;
        return cube.Position.IsWithin(m_buildCursor.Position, m_buildCursor.Extent);
    }
    
    //--------------------------------------------------------------------------
    public void BeginBuildingMove(Building building)
    {
        // Does nothing for a building without a mesh controller. Otherwise its mesh is hidden and
        // the cursor takes over its data. ToggleBuildMode(true) then pins the still-inactive
        // cursor to the building's tile.
        if (building.BuildingMeshController == null)
        {
            return;
        }
        m_movingBuildingController = building.BuildingMeshController;
        building.IsMoving = true;
        this.BuildCursor.MovingBuilding = building;
        this.BuildCursor.BuildingData = GameManager.CoreData.GetTieredBuildingData(building.Type);
        
        m_movingBuildingController.Show = false;
        ToggleBuildMode(true);
    }

    //--------------------------------------------------------------------------
    public bool CursorConfirmClicked()
    {
        // Returns false if the dig controller, build manager or layout is missing. An invalid
        // cursor position also returns false, and build mode is left untouched.
        if (GameManager.DigController == null || GameManager.BuildManager == null || GameManager.Layout == null)
        {
            return false;
        }
        bool wantsStayInBuildMode = false;
        if (m_buildCursor.IsPositionValid)
        {
            if (m_buildCursor.BuildingData.building_name.Contains("trap_fill"))
            {
                // Trap fill fills the cube under the cursor and asks to stay in build mode for
                // more fills.
                GameManager.DigController.FillCube(GameManager.Layout[m_buildCursor.Position]);
                wantsStayInBuildMode = true;
            }
            else if (m_buildCursor.MovingBuilding != null)
            {
                // The moving flag is cleared first. A building already on the target tile turns
                // the move into a swap.
                m_buildCursor.MovingBuilding.IsMoving = false;
                Building buildingToMove = m_buildCursor.MovingBuilding;
				Building buildingToSwapWith = GameManager.Layout.GetBuildingAt(m_buildCursor.Position);
				if(buildingToSwapWith == null)
				{
    				MoveBuilding(buildingToMove, m_buildCursor.Position);
                    buildingToMove.OnTrapPlaced();
				}
				else
				{
                    SwapBuildings(buildingToMove, buildingToSwapWith);
                    buildingToMove.OnTrapPlaced();
                    buildingToSwapWith.OnTrapPlaced();
                    // After a swap, the other building's mesh is marked for a building and dungeon
                    // update.
                    buildingToSwapWith.BuildingMeshController.MarkMeshForUpdate(BuildingMeshController.UpdateType.BuildingAndDungeon);
				}

                if (m_movingBuildingController != null)
				    m_movingBuildingController.transform.position = buildingToMove.Tile.ToVector3() + buildingToMove.TileFootprint.ToVector3() / 2f;
				if(buildingToSwapWith != null)
				{
					BuildingController controller = buildingToSwapWith.BuildingController;
					if(controller != null)
						controller.transform.position = buildingToSwapWith.Tile.ToVector3() + buildingToSwapWith.TileFootprint.ToVector3() / 2f;
				}
								
			}
            else
            {
                TieredBuildingData tbdata = m_buildCursor.BuildingData;
                if (tbdata != null)
                {
                    // A new placement deducts costs and queues the build through PlaceBuilding.
                    Building building = PlaceBuilding(m_buildCursor.Position, tbdata.building_name);
                    
                    // kick off SFX for trap placement
                    building.OnTrapPlaced();
                    
                    // stay in build mode if not a trap / door
                    wantsStayInBuildMode = (!tbdata.CancelsBuildMode());
                    
                    // Schedule a notification for when this building is completed
                    NotificationController.ScheduleBuildingComplete(building);
                }
            }

            if (DkUtil.InMainTutorial)
            {
                // The main tutorial always leaves build mode after a confirm.
                wantsStayInBuildMode = false;
            }

        // Passing true re-enters with an active cursor, which re-runs the cost checks and
        // FindBestNearbyPosition. Passing false tears the cursor down and restores any moved mesh.
        GameManager.BuildManager.ToggleBuildMode(wantsStayInBuildMode);
        }
        return wantsStayInBuildMode;
    }

    //--------------------------------------------------------------------------
    public void CursorCancelClicked()
    {
        // Leaves build mode through the manager held by GameManager, which also shows a hidden
        // moving building again.
        if (GameManager.BuildManager != null)
        {
            GameManager.BuildManager.ToggleBuildMode(false);
        }
    }
    
    //--------------------------------------------------------------------------
    private bool IsLocationWithinDungeon(IntVector2 dungeonPosition)
    {
        bool result = false;
        if (GameManager.Layout != null)
        {
            // The allowed range runs from Zero to Dimensions minus One, so a 40×30 layout gives an
            // upper corner of (39,29). Without a Layout every position is rejected.
            IntVector2 worldCursorMax = GameManager.Layout.Dimensions - IntVector2.One;
            result = dungeonPosition.IsWithin(IntVector2.Zero, worldCursorMax);
        }
        return result;
    }
    
    public bool CanBuildAtLocation(IntVector2 dungeonPosition, TieredBuildingData buildingData, Building swappableBuilding = null)
	{
        // Checks run in order: trap fill, bounds, tutorial, far corner, swap, barrier, per-tile
        // checks, fill rule, and finally a path to the heart. The first failure returns false.
        if (GameManager.Layout == null || GameManager.DigController == null)
        {
            return false;
        }

		//trap fill handles isSelected internally
		if (buildingData != null && buildingData.building_name == "trap_fill")
		{
			// Only the exact name "trap_fill" takes this path, and it depends solely on whether
			// the dig controller can fill the tile.
			return GameManager.DigController.CanFill(GameManager.Layout[dungeonPosition]);
		}
		
		// if position is not within the dungeon definition, cannot place buildings
		if (!IsLocationWithinDungeon(dungeonPosition))
			return false;
        //if tutorial not allowing placement here, can't place
        if ((MonoSingleton<TutorialController>.Instance != null) && (!MonoSingleton<TutorialController>.Instance.AllowBuild(dungeonPosition, buildingData.building_name)))
        {
            return false;
        }
        // The footprint comes from the building data's size, not from the cursor.
        IntVector2 buildingCursor = new IntVector2(buildingData.size_x, buildingData.size_y);

		IntVector2 topLeftCorner = dungeonPosition;
		// The far corner is inclusive. For example, position (5,5) with size 3×2 gives (7,6).
		IntVector2 botRightCorner = dungeonPosition + buildingCursor - IntVector2.One;
		if (!IsLocationWithinDungeon(botRightCorner))
			return false;
		
		// Check to see if the building is potentially swappable, and that the location supports a swap
		if (swappableBuilding != null)
		{
			// Only the top-left tile is checked for a building. If it holds a different building,
			// the swap rules decide alone and every later check is skipped.
			Building targetBuilding = GameManager.Layout.GetBuildingAt(dungeonPosition);
			if (targetBuilding != null && (swappableBuilding != targetBuilding))
			{
				return CanSwapBuildings(swappableBuilding, targetBuilding);
			}
		}
		
		// allow barriers everywhere except the path to the heart.
		if (buildingData != null && buildingData.building_name.Contains("barrier"))
		{
			// Barrier names need only the fill check on the top-left tile.
			return GameManager.DigController.CanFill(GameManager.Layout[dungeonPosition]);
		}
		
		// check each tile the building would take up
		bool isBuildingTrapOrDoor = Building.IsTrapOrDoorByName(buildingData.building_name);
		for (int xx = topLeftCorner.x; xx <= botRightCorner.x; xx++)
		{
			for (int yy = topLeftCorner.y; yy <= botRightCorner.y; yy++)
			{
				// Every tile from the top-left to the far corner inclusive must pass CanBuildAt.
				if (!CanBuildAt(xx, yy, !isBuildingTrapOrDoor))
					return false;
			}
		}

		// Here we protect against a situation where a close up/monster guard occludes the fill-in button
		// and the player uses it anyway. Client takes the message as a success and ignores it, but the
		// server validates and returns a MsgType_Error back if there are any problems.
		if (this.BuildCursor.Footprint == IntVector2.One && buildingData.floor_type == 1 && buildingData.IsObstruction == false && !GameManager.DigController.CanFill(GameManager.Layout[dungeonPosition]))
		{
			// This rule hits a single-tile cursor on floor type 1 that is not an obstruction,
			// where the cube cannot be filled. It still allows the tile when the building on it is
			// the one being moved.
			Building buildingOn = GameManager.Layout.GetBuildingOn(dungeonPosition);
			if (buildingOn == null || !buildingOn.IsMoving)
				return false;
		}

        Building heart = GameManager.Layout.GetDungeonHeart();
        // When a heart exists, a path from the heart's tile to the position must exist without
        // burrowing. Without a heart the check is skipped.
        if (heart != null && !GameManager.Layout.LargePathGrid.HasPath(heart.Tile, dungeonPosition, true, DungeonPathGrid.CanBurrow.DISALLOW_BURROW))
        {
            return false;
        }

        return true;
	}
    
    // This function runs several checks to ensure that a position is valid for a swap between two buildings
	//--------------------------------------------------------------------------
	public bool CanSwapBuildings(Building swappableBuilding, Building targetBuilding)
	{
		// Checks run in order: same building, immobility, swappability, then an exact footprint
		// match. Only then are placements tested.
		if (swappableBuilding == targetBuilding)
			return true;
		
		if (swappableBuilding.IsImmobile || targetBuilding.IsImmobile)
			return false;
		
		if (!swappableBuilding.IsSwappable || !targetBuilding.IsSwappable)
		{
			return false;
		}
		
		if (targetBuilding.TileFootprint.x != swappableBuilding.TileFootprint.x ||
			targetBuilding.TileFootprint.y != swappableBuilding.TileFootprint.y)
		{
			return false;
		}
		
		// remove the buildings so their occupancy data is not represented on the dungeon grid
		
		// check if we can "build" either building where the other is currently placed
		
		bool result = true;

        // Both buildings are taken off the grid so neither one's own tiles block the other. Each
        // is then tested at the other's tile with no swappable building, so the recursion stops
        // after one level. Both are re-added whatever the result.
        GameManager.Layout.RemoveBuildingQuietly(targetBuilding);
        GameManager.Layout.RemoveBuildingQuietly(swappableBuilding);

		// Recursive call to CanBuildAt: false if the target set of junk doesn't exist (buildings placed with overlap, etc)
		if (!CanBuildAtLocation(targetBuilding.Tile, GameManager.CoreData.GetTieredBuildingData(swappableBuilding.Type), null))
		{
			result = false;
		}
		
		// Recursive call to CanBuildAt: false if the target set of junk doesn't exist (buildings placed with overlap, etc)
		if(!CanBuildAtLocation(swappableBuilding.Tile, GameManager.CoreData.GetTieredBuildingData(targetBuilding.Type), null))
		{
			result = false;
		}

        // re-add the buildings
        GameManager.Layout.AddBuildingQuietly(targetBuilding);
        GameManager.Layout.AddBuildingQuietly(swappableBuilding);
		return result;
	}
    
    // singular tile check
    //--------------------------------------------------------------------------
    public bool CanBuildAt(int x, int y, bool excludeAdjacentBuildingTiles = false)
    {
        // The layout indexer returns null for a tile with no cube, which is rejected at once.
        DungeonCube cube = GameManager.Layout[x, y];
		if (cube == null)
			return false;
        
		if (GameManager.Layout == null)
		{
			return false;
		}
		// Theoretically we should have mesh bounds set around the dungeon to prevent this case.
		// We can't allow buildings on the edges of the dungeon; pathfinding will have issues.
		if (x == 0 || x == (GameManager.Layout.Width - 1) ||
			y == 0 || y == (GameManager.Layout.Height - 1))
		{
			return false;
		}
		
		
		// exclude doors and traps from buildable areas
		if (excludeAdjacentBuildingTiles)
		{
			// Looks at the 3×3 block centred on the tile. Any building there that is neither a
			// trap or door nor moving rejects the tile.
			List<Building> buildingsInRange = GameManager.Layout.GetBuildingsInArea((new IntVector2(x, y) - IntVector2.One), 
																					(new IntVector2(x, y) + IntVector2.One), false);
			if (buildingsInRange != null && buildingsInRange.Count > 0)
			{
				foreach (Building building in buildingsInRange)
				{
					// check if the building is not a "placeable goodie"
					if (!building.IsTrapOrDoor && !building.IsMoving)
					{
						return false;
					}
				}
			}
		}
		
		// cubes are only buildable if what is beneath is tillable
		if (cube.IsBuildable)
		{
			return true;
		}
		Building potentialBuilding = GameManager.Layout.GetBuildingOn(new IntVector2(x, y));
		if (potentialBuilding != null)
		{
			return potentialBuilding.IsMoving;
		}
		
		return false;
    }
    
    //--------------------------------------------------------------------------
    private void SetBuildCursorPosition(IntVector2 buildingPosition)
    {
        // get start/end of building position rectangle; we need to clamp this into the dungeon if sizes are off
        IntVector2 buildingStart = buildingPosition;
        // A footprint larger than one tile is centred on the touched tile. For example, with a 2×2
        // footprint the half extent is (1,1), so touching (0,5) gives start (-1,4) and end (1,6).
        IntVector2 buildingEnd = buildingPosition;
        if (m_buildCursor.Footprint != IntVector2.One)
        {
            IntVector2 buildingHalfExtent = m_buildCursor.Footprint / 2;
            buildingStart = buildingPosition - buildingHalfExtent;
            buildingEnd = buildingPosition + (m_buildCursor.Footprint - buildingHalfExtent);
        }
        
        IntVector2 dungeonDimensions = GameManager.Layout.Dimensions;
        
        if (!IsLocationWithinDungeon(buildingStart))
        {
            IntVector2 dirToMove = IntVector2.Zero;
            // A negative start is pushed back to 0 on that axis, with the end moved the same
            // amount. In the example this shift is (1,0), giving start (0,4) and end (2,6).
            dirToMove.x = Math.Max(0, -buildingStart.x);
            dirToMove.y = Math.Max(0, -buildingStart.y);
            buildingStart = buildingStart + dirToMove;
            buildingEnd = buildingEnd + dirToMove;
        }

        if (!IsLocationWithinDungeon(buildingEnd))
        {
            IntVector2 dirToMove = IntVector2.Zero;
            // An end past the dungeon's Dimensions is pulled back by the overshoot, and the start
            // moves with it. Positive gaps give no shift because of Math.Min.
            dirToMove.x = Math.Min(0, dungeonDimensions.x - buildingEnd.x);
            dirToMove.y = Math.Min(0, dungeonDimensions.y - buildingEnd.y);
            buildingStart = buildingStart + dirToMove;
            buildingEnd = buildingEnd + dirToMove;
        }
        
        // The cursor always moves to the shifted start, even when the check that follows marks
        // that position invalid.
        this.BuildCursor.Position = buildingStart;
        this.BuildCursor.IsPositionValid = CanBuildAtLocation(buildingStart, this.BuildCursor.BuildingData, this.BuildCursor.MovingBuilding);
    }

}
