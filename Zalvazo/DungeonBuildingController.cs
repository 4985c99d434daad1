/*
 * Builds and maintains the scene objects for every building in the current dungeon layout, plus
 * small serializable tables that choose meshes, tint colours and textures by tier. On start, Init
 * creates a "Buildings" parent and registers each layout building with the build manager. It then
 * creates each building's GameObject through CreateBuildingController. In combat or dungeon-visit
 * states it also removes barriers and flattens raised cubes on combat paths to the dungeon heart,
 * and it reveals and disables traps the heart cannot reach. Buildings added later arrive through
 * the BuildingAdded event, and asset unloading is deferred to LateUpdate through a static flag.
 */
using System.Collections.Generic;
using System;
using ProtoBuf;

using UnityEngine;

[System.Serializable]
public class BuildingPieceInstance
{
	public int PieceIndex = 0;
	public bool Mirror = false;
}
[System.Serializable]
public class BuildingPiece
{
	public string Name;
	public bool UseFullGameObject = false;
	public TieredBuildingMesh[] Meshes;
	
	/// <summary>
	/// Tier ranges are inclusive at both ends. For example, with entries 0–1 and 2–3 and tier 2,
	/// only the second mesh is returned. With clearUnusedMeshes set, the first entry's Mesh is
	/// nulled and requireFlush comes back true, so the caller knows a resource flush can reclaim
	/// it.
	/// </summary>
	public List<GameObject> GetMeshesForTier (int tier, out bool requireFlush, bool clearUnusedMeshes)
	{
		requireFlush = false;
		List<GameObject> meshes = new List<GameObject> ();
		foreach (TieredBuildingMesh mesh in Meshes) {
			if (mesh.StartTier <= tier && mesh.EndTier >= tier) {
				meshes.Add (mesh.Mesh);
			} else if(mesh.Mesh != null && clearUnusedMeshes == true) {
				// Dropping the reference lets the asset be freed by Resources.UnloadUnusedAssets,
				// which runs after RequestResourceFlush.
				mesh.Mesh = null;
				requireFlush = true;
			}
		}
		return meshes;
	}
}

[System.Serializable]
public class TieredBuildingMesh
{
	public GameObject Mesh;
	public int StartTier;
	public int EndTier;
}
[System.Serializable]
public class TieredTintColor
{
	public Color Color;
	public int StartTier;
	public int EndTier;
	
	/// <summary>
	/// When ranges overlap, the first matching entry in array order wins. If no range covers
	/// displayTier, the method returns opaque mid-grey.
	/// </summary>
	public static Color GetColorForCurrentTier (TieredTintColor[] colors, int displayTier)
	{
		foreach (TieredTintColor tintColor in colors) {
			if (tintColor.StartTier <= displayTier && tintColor.EndTier >= displayTier) {
				return tintColor.Color;
			}
		}
		return new Color (0.5f, 0.5f, 0.5f, 1f);
	}
	
}
[System.Serializable]
public class TieredTexture2D
{
	public Texture2D Texture2D;
	public int StartTier;
	public int EndTier;
}
public class ShadowMeshData
{
	//additional precalculated data for mesh, to save on CPU
	public Vector3[] vertices;
	public int[] triangles;
	public Vector2[] uv;
}
public class DungeonBuildingController : MonoBehaviour
{
	public Color buildingSelectedBaseColor = new Color ( 0.109375f, 0.33984375f, 0.7265625f, 0.54296875f );
	public Color buildingCanBePlacedBaseColor = new Color ( 0.2f, 0.3f, 0.25f, 0.4f );
	public Color buildingCannotBePlacedBaseColor = new Color ( 0.5f, 0.1f, 0.2f, 0.4f );
	public Color buildingIsBolsteredBaseColor = new Color ( 0f, 0f, 1f );

	public float RegenIntervalS = 0.25f;
	public float RegenDurationS = 10f;
	public float RegenConstructionPercent = 0.35f;
	
	public Material placeableMeshMaterial;
	public Material BuildingLODMaterial;
	
	/// <summary>
	/// Duration passed to STATUS_DISABLE for traps the dungeon heart cannot reach.
	/// </summary>
	static private int c_invalidTrapDisableTime	= 600000;
	
	Transform m_buildingParent;
	
	void Start ()
	{	
		Init();
	}
	
	/// <summary>
	/// Static and shared by all instances, so many requests within a frame cause a single
	/// UnloadUnusedAssets call. The LateUpdate of whichever instance runs first clears the flag.
	/// </summary>
	static bool m_resourceFlushRequested = false;
	
	public static void RequestResourceFlush ()
	{
		m_resourceFlushRequested = true;
	}
	
	void LateUpdate ()
	{
		if (m_resourceFlushRequested == true) {
			Resources.UnloadUnusedAssets ();
			m_resourceFlushRequested = false;
		}
	}
	
	void Init ()	
	{
		GameObject buildingNodeObject = new GameObject( "Buildings" );
		
		if (PopupController.Instance) {
			PopupController.BuildingsRoot = buildingNodeObject;
			PopupController.Instance.enabled = true;
		}
		
		m_buildingParent = buildingNodeObject.transform;
		m_buildingParent.parent = transform;
		
		List<Building> spawnLocations = new List<Building>();
		
		// This loop creates objects for buildings already in the layout. Unlike buildings added
		// later through m_buildingAdded, these never get OnSpawn.
		foreach ( Building building in GameManager.Layout.Buildings )
		{
			// In build mode, a building with a nonzero BuildStartTime is still under construction,
			// so its build job is queued again.
			if ((DkUtil.IsCurrentGameState<BuildModeState>()) && building.BuildStartTime > 0) {
				GameManager.JobManager.AddBuildJob(building);
			}
			
			BuildingData data = GameManager.CoreData.GetBuildingData( building.Type, building.Tier );
			
			GameManager.BuildManager.AddBuilding(building, data);
			
			TieredBuildingData tieredBuildingData = GameManager.CoreData.GetTieredBuildingData(building.Type);
			
			// Only spawn-location buildings above tier 0 are collected. They are marked Claimed
			// later if a combat manager exists.
			if (tieredBuildingData.is_spawn_location && building.Tier > 0) {
				spawnLocations.Add(building);
			}
			
			if (!building.IsRevealed && tieredBuildingData.floor_type == FloorType.SECRET_HALL)
			{					
				GameManager.Layout.RaiseCube(building.Tile);
			}
				
			CreateBuildingController( building );
		}
		
		Building dungeonHeart = GameManager.Layout.GetDungeonHeart();
		if (GameManager.CombatManager != null || DkUtil.IsCurrentGameState<VisitDungeonState>())
		{
			if (LeaderboardController.CameFromLeaderboard) {
				AudioController.PostEvent (AudioController.Voice.LeaderboardVisit, 0);
				LeaderboardController.CameFromLeaderboard = false;
			}
			if (dungeonHeart != null)
			{
				// The loop runs backwards because barriers found on paths are removed from this
				// same list while it is being walked.
				for(int i = GameManager.Layout.Buildings.Count-1; i >= 0; i--)
				{
					Building building = GameManager.Layout.Buildings[i];
					if (building.IsTrapOrDoor) //Door can be ignored, doors are ok!
					{
						continue;
					}
					if (building.IsTypeClaimable && building.Tier == 0) // claimable -- ignore them for the sake of loading
					{
						continue;
					}
					
					if (!GameManager.Layout.LargePathGrid.HasPath( building.Tile, dungeonHeart.Tile, true, DungeonPathGrid.CanBurrow.DISALLOW_BURROW ))
					{			
						// This runs only when no plain path exists. Each combat path is then
						// cleared of barriers and raised cubes so the building connects to the
						// heart.
						List<IntVector2> path = GameManager.Layout.LargePathGrid.GetCombatPath( building.Tile, dungeonHeart.Tile, 1, 1, false, DungeonPathGrid.CanBurrow.DISALLOW_BURROW );
	
						if (path != null) {
							for( int x=0; x<path.Count; x++ )
							{
								//Clear out useless barriers
								Building block = GameManager.Layout.GetBuildingAt( path[x] );
								if (block != null && block.Type.Contains("barrier")) {
									int removedIndex = GameManager.Layout.Buildings.IndexOf(block);		
									block.BuildingMeshController.Show = false;
									GameManager.Layout.RemoveBuilding (block);
									// A removal at or below i shifts the current building down by
									// one. For example, with i = 7 and a barrier removed at index
									// 3, the current building moves to 6 and i becomes 6, so the
									// loop's own decrement moves on to 5 without skipping or
									// repeating an entry.
									if (removedIndex >= 0 && removedIndex <= i) {
										i--;
									}
								}
								
								if ( GameManager.Layout[path[x]].IsRaised ) {
									// Raised cubes that belong to a RaisedBuilding wall are kept.
									// Every other raised cube on the path is flattened.
									if (block == null || block.BuildingMeshController == null || block.BuildingMeshController.WallType != BuildingWallType.RaisedBuilding) {
										GameManager.Layout.FlattenCube( path[x] );
									}
								}
							}
						}			
					}
				}
				
				// This second pass runs after the barriers are cleared, so reachability reflects
				// the flattened paths. The search goes from the heart to each trap.
				for(int i = GameManager.Layout.Buildings.Count-1; i >= 0; i--)
				{
					Building building = GameManager.Layout.Buildings[i];
					if (!building.IsTrap) {
						continue;						
					}
				   //Hack - do not disable barriers
					if( building.Type.Contains("barrier"))
					{
						continue;
					}
					
					if (!GameManager.Layout.LargePathGrid.HasPath( dungeonHeart.Tile, building.Tile, true, DungeonPathGrid.CanBurrow.DISALLOW_BURROW ))
					{	//can't reach the trap lets expose it
						building.IsRevealed = true;
						building.AddStatusEffect ( StatusFlag.STATUS_DISABLE, c_invalidTrapDisableTime );
					}	
				}
			}
		}
		
		// From here on, newly added layout buildings get their objects and OnSpawn through
		// m_buildingAdded.
		GameManager.Layout.BuildingAdded += m_buildingAdded;
		
		if ( GameManager.CombatManager != null ) {
			if (MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon == false && spawnLocations.Count > 0)
			{
				foreach (Building building in spawnLocations)
				{
					building.State = Building.BuildingState.Claimed;
				}
			}
			CameraController cameraController = (CameraController)FindObjectOfType( typeof( CameraController ) );
			
			List<Building> buildings = GameManager.Layout.Buildings.FindAll( b => b.Type.Contains( "dungeon_heart" ) );
			
			// Centring uses the heart only when exactly one exists. Otherwise the camera centres
			// on the grid middle, for example (20, 15) for a 40×30 layout.
			if (buildings.Count == 1)
				cameraController.CenterOn( buildings[0].BuildingData );
			else
				cameraController.CenterOn( new IntVector2( GameManager.Layout.Width / 2, GameManager.Layout.Height / 2 ) );
		}
		
		LoadingScreen.OnHide += LoadingScreen_OnHide;
	}
	
	void OnDestroy ()
	{
		LoadingScreen.OnHide -= LoadingScreen_OnHide;
		GameManager.Layout.BuildingAdded -= m_buildingAdded;
	}
	
	/// <summary>
	/// The method unsubscribes itself only after running in build mode. In other states it returns
	/// early and stays subscribed for the next hide.
	/// </summary>
	public void LoadingScreen_OnHide()
	{
		if (!DkUtil.IsCurrentGameState<BuildModeState> ())
			return;

		foreach (Building building in GameManager.Layout.Buildings) {
			// Starts one regeneration coroutine per building, hosted on this component.
			StartCoroutine (building.RegenPvPDamage ());
		}

		LoadingScreen.OnHide -= LoadingScreen_OnHide;
	}
	
	void Teardown ()
	{
		if ( PopupController.Instance != null )
			PopupController.Instance.enabled = false;
		
		if ( m_buildingParent != null )
			Destroy( m_buildingParent.gameObject );		
	}
	
	void Reinit ()
	{
		Teardown();
		// Teardown leaves the handlers in place while Init subscribes them again, so they are removed
		// here to avoid a double subscription.
		LoadingScreen.OnHide -= LoadingScreen_OnHide;
		GameManager.Layout.BuildingAdded -= m_buildingAdded;
		Init();
	}
	
	void m_buildingAdded ( Building building )
	{
		// CreateBuildingController can return null, so OnSpawn is called only when both the object
		// and its BuildingController exist.
		GameObject buildingObject = CreateBuildingController( building );
		
		if ( buildingObject != null )
		{
			BuildingController buildingController = buildingObject.GetComponent<BuildingController>();
			
			if ( buildingController != null )
				buildingController.OnSpawn();
		}
	}
	
	/// <summary>
	/// Returns null when BuildManager produces no object. Otherwise the method reuses the prefab's
	/// BuildingController or adds one, and parents the object under the "Buildings" node.
	/// </summary>
	public GameObject CreateBuildingController( Building building )
	{
		GameObject buildingObject = BuildManager.CreateBuildingObject( building.Tile, building.Type, building.Tier, building.TileFootprint );
		if ( buildingObject != null )
		{
			buildingObject.transform.parent = m_buildingParent;
			
			BuildingController buildingController = buildingObject.GetComponent<BuildingController>();
			if ( buildingController == null )
				buildingController = buildingObject.AddComponent( typeof( BuildingController ) ) as BuildingController;
			
			buildingController.SetBuilding( building );
			BuildingMeshController meshController = buildingObject.GetComponent<BuildingMeshController>();
			if ( meshController != null )
			{
				BuildingData data = GameManager.CoreData.GetBuildingData( building.Type, building.Tier );
				if (data != null) {
					// DisplayTier is set before MarkMeshForUpdate, so the mesh update sees the
					// display tier from core data rather than the raw tier.
					building.DisplayTier = data.display_tier;
				}
				if (building.IsRevealed == false) {
					meshController.Show = false;
				}
				meshController.Building = building;
				meshController.MarkMeshForUpdate ( BuildingMeshController.UpdateType.BuildingAndDungeon );
			}
			
			// Health bars appear in every PvP raid or replay. In build mode they appear only for
			// damaged buildings, where HitPoints is below MaxHitPoints.
			if (DkUtil.IsCurrentGameState<PvpRaidState>() || DkUtil.IsCurrentGameState<PvpReplayState>() || (DkUtil.IsCurrentGameState<BuildModeState>() && building.BuildingStats.HitPoints < building.MaxHitPoints)) {
				var healthBar = HealthBarPanelController.AttachToBuilding(buildingController);
				
				if (DkUtil.IsCurrentGameState<PvpReplayState>()) {
					healthBar.FloatingController.Billboard = true;
				}
			}	
		}
		return buildingObject;
	}
}
