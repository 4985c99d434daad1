/*
 * Placement cursor for putting a new building, or moving an existing one, on the tile grid. It
 * keeps a grid position and footprint and, while active, instantiates a preview of the building
 * prefab under the parent transform. Around the preview it adds selection arrows, an attack range
 * circle, and confirm/cancel build buttons (the buttons only for new buildings). Changing Position
 * moves the parent and passes the tile to the preview's controller, mesh and range circle. Setting
 * IsPositionValid tints the preview and shows or hides the confirm button. BuildingData (and
 * MovingBuilding, if any) must be set before Active becomes true, because the preview is built
 * from them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildCursor
{
	/// <summary>
	/// Lift of the cursor parent above its grid tile; arrows and range circle subtract its y from
	/// their height to sit back at ground level.
	/// </summary>
	private static Vector3 CursorOffset = new Vector3(0f, 1.15f, 0f);

	private IntVector2 m_buildingPosition;

	private IntVector2 m_buildingFootprint;

	private TieredBuildingData m_buildingData;

	private Transform m_tagParent;

	private GameObject m_tagObject;

	private BuildingMeshController m_buildingMesh;

	private Renderer m_dirtRenderer;

	private BuildingController m_buildingController;

	private RangeCircleController m_rangeCircleController;

	private GameObject m_buildButtons;

	private UIButton m_confirmButton;

	private bool m_isPositionValid;

	private bool m_isActive;

	public TieredBuildingData BuildingData
	{
		get
		{
			return m_buildingData;
		}
		set
		{
			// A null value leaves the previous footprint in place; otherwise the footprint comes
			// from size_x by size_y.
			m_buildingData = value;
			if (m_buildingData != null)
			{
				Footprint = new IntVector2(m_buildingData.size_x, m_buildingData.size_y);
			}
		}
	}

	public Building MovingBuilding { get; set; }

	public IntVector2 Footprint
	{
		get
		{
			return m_buildingFootprint;
		}
		set
		{
			m_buildingFootprint = value;
			UpdateTransforms();
		}
	}

	public IntVector2 Position
	{
		get
		{
			return m_buildingPosition;
		}
		set
		{
			// The guarded block runs only on a real tile change, so the move sound for a moved
			// building plays once per new tile.
			if (m_buildingPosition != value)
			{
				m_buildingPosition = value;
				UpdateTransforms();
				if (MovingBuilding != null && m_buildingController != null)
				{
					if (MovingBuilding.IsTrapOrDoor)
					{
						AudioController.PostEvent(AudioController.UiInteraction.TrapTouchMove, m_buildingPosition);
					}
					else
					{
						AudioController.PostEvent(AudioController.UiInteraction.RoomTouchMove, m_buildingPosition);
					}
				}
				if (m_buildingController != null)
				{
					m_buildingController.BuildingPosition = value;
					m_buildingController.UpdateRotation();
				}
				if (m_buildingMesh != null)
				{
					m_buildingMesh.Position = value;
				}
			}
			// Runs even when the tile is unchanged; the circle is centred on the footprint, e.g.
			// position (4,6) and footprint (2,4) give tile (5,8).
			if (m_rangeCircleController != null)
			{
				m_rangeCircleController.Tile = value + Footprint / 2;
			}
		}
	}

	/// <summary>
	/// Inclusive far corner of the footprint: position (4,6) with footprint (2,3) gives (5,8).
	/// </summary>
	public IntVector2 Extent => m_buildingPosition + m_buildingFootprint - IntVector2.One;

	public bool IsPositionValid
	{
		get
		{
			return m_isPositionValid;
		}
		set
		{
			m_isPositionValid = value;
			SetStatus(m_isPositionValid);
		}
	}

	public bool Active
	{
		get
		{
			return m_isActive;
		}
		set
		{
			SetActive(value);
		}
	}

	/// <summary>
	/// Reads the preview mesh, so this is only valid while the cursor object exists (after
	/// activation).
	/// </summary>
	public BuildingWallType WallType => m_buildingMesh.WallType;

	public bool IsTrapOrDoor
	{
		get
		{
			// A moved building answers for itself; a new placement is classified from the data's
			// building name.
			if (MovingBuilding != null)
			{
				return MovingBuilding.IsTrapOrDoor;
			}
			return Building.IsTrapOrDoorByName(BuildingData.building_name);
		}
	}

	/// <summary>
	/// The given transform becomes the parent of every preview object and is what UpdateTransforms
	/// moves.
	/// </summary>
	public BuildCursor(Transform cursorParent)
	{
		m_tagParent = cursorParent;
		m_isActive = false;
	}

	private BuildCursor()
	{
	}

	/// <summary>
	/// Also destroys the parent's GameObject, so later moves become no-ops because UpdateTransforms
	/// checks for a null parent.
	/// </summary>
	public void DestroyCursorObject()
	{
		if (m_tagObject != null)
		{
			Object.Destroy(m_tagObject);
			m_tagObject = null;
		}
		if (m_tagParent != null)
		{
			Object.Destroy(m_tagParent.gameObject);
			m_tagParent = null;
		}
		m_buildingMesh = null;
		m_buildingController = null;
		m_dirtRenderer = null;
		m_buildButtons = null;
		m_confirmButton = null;
	}

	/// <summary>
	/// Scans the surrounding cubes and ranks them: buildable is 3 and ends the scan, raised and
	/// mutable is 2, passable or obstructed is 1. A later cube of the same rank below 3 replaces an
	/// earlier one. If nothing qualifies the position stays put. Returns true only when a buildable
	/// cube was found.
	/// </summary>
	public bool FindBestNearbyPosition()
	{
		List<DungeonCube> surroundingCubes = GameManager.Layout.GetSurroundingCubes(Position, false);
		IntVector2 bestPosition = Position;
		int bestRank = 0;
		foreach (DungeonCube cube in surroundingCubes)
		{
			if (cube.IsBuildable)
			{
				bestPosition = cube.Position;
				bestRank = 3;
				break;
			}
			if (cube.IsRaised && cube.IsMutable && bestRank < 3)
			{
				bestPosition = cube.Position;
				bestRank = 2;
			}
			else if ((cube.IsPassable || cube.ContainsObstruction) && bestRank < 2)
			{
				bestPosition = cube.Position;
				bestRank = 1;
			}
		}
		// Assigned even when unchanged so the range circle tile is refreshed.
		Position = bestPosition;
		if (bestRank == 3)
		{
			return true;
		}
		return false;
	}

	private void SetActive(bool isActive)
	{
		// Repeated calls with the same value do nothing, so the preview is never built twice.
		if (m_isActive == isActive)
		{
			return;
		}
		m_isActive = isActive;
		if (m_tagParent != null)
		{
			// Clears arrows, range circle and preview from any earlier activation; Unity's
			// Object.Destroy is deferred to the end of the frame, so iterating the children while
			// destroying them is fine.
			foreach (Transform child in m_tagParent)
			{
				Object.Destroy(child.gameObject);
			}
		}
		if (m_isActive)
		{
			CreateCursorObject();
			UpdateTransforms();
			SetStatus(m_isPositionValid);
			BuildUIController.HideUnitInfo();
			if (MovingBuilding == null)
			{
				// A new placement clears the current building selection.
				GameManager.BuildController.SelectBuilding(null);
			}
		}
		else if (m_buildButtons != null)
		{
			// Build buttons are destroyed here explicitly rather than through the child cleanup
			// above.
			Object.Destroy(m_buildButtons);
			m_buildButtons = null;
			if (MovingBuilding != null)
			{
				BuildUIController.ShowUnitInfo(MovingBuilding.BuildingController);
			}
		}
	}

	/// <summary>
	/// Builds the preview: the prefab copy with its controller and mesh set up, optional dirt base,
	/// selection arrows, range circle and build buttons, then puts every object on the parent's
	/// layer.
	/// </summary>
	private void CreateCursorObject()
	{
		GameObject buildingPrefab = BuildManager.LoadBuildingPrefab(m_buildingData.building_name);
		if (buildingPrefab != null)
		{
			m_tagObject = (GameObject)Object.Instantiate(buildingPrefab);
		}
		if (m_tagObject != null)
		{
			m_tagObject.transform.parent = m_tagParent;
			// The prefab is centred on its footprint, so it is offset by half the footprint inside
			// the parent.
			m_tagObject.transform.localPosition = m_buildingFootprint.ToVector3() / 2f;
			m_buildingMesh = m_tagObject.GetComponent<BuildingMeshController>();
			m_buildingController = m_tagObject.GetComponent<BuildingController>();
			if (m_buildingController != null)
			{
				if (MovingBuilding != null)
				{
					if (MovingBuilding.IsTrapOrDoor)
					{
						AudioController.PostEvent(AudioController.UiInteraction.TrapTouchPickup, m_buildingPosition);
					}
					else
					{
						AudioController.PostEvent(AudioController.UiInteraction.RoomTouchPickup, m_buildingPosition);
					}
				}
				m_buildingController.BuildingPosition = m_buildingPosition;
				m_buildingController.Footprint = m_buildingFootprint;
				m_buildingController.UpdateRotation();
				// Keeps the preview from posting the building's own audio events.
				m_buildingController.CanPostAudioEvents = false;
				if (MovingBuilding != null && MovingBuilding.IsConsumedTrap)
				{
					m_buildingController.IsConsumedTrap = true;
				}
			}
			if (m_buildingMesh != null)
			{
				m_buildingMesh.Footprint = m_buildingFootprint;
				m_buildingMesh.Position = m_buildingPosition;
				m_buildingMesh.ShowAllWalls = true;
				m_buildingMesh.MarkMeshForUpdate(BuildingMeshController.UpdateType.Building);
				if (MovingBuilding != null)
				{
					// A moved building shows its current tier; a new one always previews tier 1.
					m_buildingMesh.DisplayTier = MovingBuilding.NumericTier;
				}
				else
				{
					m_buildingMesh.DisplayTier = 1;
				}
				// Only a 1x1 raised building gets the shared dirt base; its renderer is kept so
				// the placement tint can be applied to it too.
				if (m_buildingFootprint == IntVector2.One && m_buildingMesh.WallType == BuildingWallType.RaisedBuilding)
				{
					GameObject dirtTrap = Object.Instantiate(Resources.Load("shared_dirt_trap")) as GameObject;
					dirtTrap.transform.parent = m_tagObject.transform;
					dirtTrap.transform.localPosition = Vector3.zero;
					if (!DKQuality.s_useHalfSizedTextures)
					{
						BundleManager.ReplaceTexturesInPrefab(dirtTrap);
					}
					m_dirtRenderer = dirtTrap.GetComponentInChildren<Renderer>();
				}
			}
		}
		// In the main tutorial no selection arrows are created.
		if (!DkUtil.InMainTutorial)
		{
			GameObject selectionArrowsObject = Object.Instantiate(Resources.Load("UI/SelectionArrows")) as GameObject;
			selectionArrowsObject.transform.parent = m_tagParent;
			selectionArrowsObject.transform.localPosition = new Vector3((float)Footprint.x / 2f, 0f, (float)Footprint.y / 2f);
			SelectionArrows selectionArrows = selectionArrowsObject.GetComponent<SelectionArrows>();
			if (selectionArrows != null)
			{
				selectionArrows.Height -= CursorOffset.y;
				selectionArrows.SetBuildingFootprint(Footprint);
			}
		}
		// A moved building uses its own Tier for range data; a new placement uses tier index 0.
		int tierIndex = ((MovingBuilding != null) ? MovingBuilding.Tier : 0);
		BuildingData tier = m_buildingData.GetTier(tierIndex);
		// Sensor radius plus half the larger footprint side, e.g. radius 3 on a 2x2 building gives
		// 4; the circle appears only for attacking buildings with range above 0.5.
		float range = tier.GetSensorRadius() + Mathf.Max(Footprint.x, Footprint.y) / 2f;
		if (tier.HasAttack() && range > 0.5f)
		{
			GameObject rangeCircle = Object.Instantiate(Resources.Load("UI/RangeCircle")) as GameObject;
			rangeCircle.transform.parent = m_tagParent;
			rangeCircle.transform.localPosition = new Vector3((float)Footprint.x / 2f, 0f, (float)Footprint.y / 2f);
			m_rangeCircleController = rangeCircle.GetComponent<RangeCircleController>();
			if (m_rangeCircleController != null)
			{
				m_rangeCircleController.Range = range;
				m_rangeCircleController.Tile = Position + Footprint / 2;
				m_rangeCircleController.Height -= CursorOffset.y;
				SensorMode? sensorMode = tier.GetSensorMode();
				if (sensorMode.HasValue)
				{
					m_rangeCircleController.CurrentMode = sensorMode.Value;
				}
			}
		}
		if (MovingBuilding == null)
		{
			// Only new placements get confirm buttons; they are kept in m_confirmButton so
			// SetStatus can hide them.
			m_buildButtons = (GameObject)Object.Instantiate(Resources.Load("UI/BuildButtons"));
			if (m_buildButtons != null)
			{
				BuildButtonsController buildButtonsController = m_buildButtons.GetComponent<BuildButtonsController>();
				buildButtonsController.AttachToGameObject(m_tagObject, new Vector3(0f, 2.5f, Footprint.y * 0.5f), m_buildingFootprint.x);
				m_confirmButton = buildButtonsController.ConfirmButton;
			}
		}
		// The true argument includes inactive children, so every preview part ends up on the
		// cursor parent's layer.
		Transform[] childTransforms = m_tagParent.GetComponentsInChildren<Transform>(true);
		foreach (Transform transform in childTransforms)
		{
			transform.gameObject.layer = m_tagParent.gameObject.layer;
		}
	}

	/// <summary>
	/// Tint colours come from the DungeonBuildingController on the dungeon mesh. The dirt base uses
	/// Renderer.material, which gives that renderer its own material instance.
	/// </summary>
	private void UpdateMaterialProperties(bool canBuild)
	{
		DungeonBuildingController dungeonBuildingController = GameManager.DungeonMeshController.GetComponent<DungeonBuildingController>();
		Color tintColor = (canBuild ? dungeonBuildingController.buildingCanBePlacedBaseColor : dungeonBuildingController.buildingCannotBePlacedBaseColor);
		m_buildingMesh.SharedMaterial.SetColor("_TintOverride", tintColor);
		if (m_dirtRenderer != null)
		{
			m_dirtRenderer.material.SetColor("_TintOverride", tintColor);
		}
	}

	private void UpdateTransforms()
	{
		if (m_tagParent != null)
		{
			// In the main tutorial the cursor is raised a further 0.1 above the usual lift.
			m_tagParent.position = m_buildingPosition.ToVector3() + CursorOffset;
			if (DkUtil.InMainTutorial)
			{
				m_tagParent.localPosition += new Vector3(0f, 0.1f, 0f);
			}
		}
	}

	/// <summary>
	/// With an invalid position the confirm button is hidden and the preview takes the cannot-place
	/// tint.
	/// </summary>
	private void SetStatus(bool canBuild)
	{
		if (m_confirmButton != null)
		{
			m_confirmButton.gameObject.SetActive(canBuild);
		}
		if (m_buildingMesh != null && m_buildingMesh.SharedMaterial != null)
		{
			UpdateMaterialProperties(canBuild);
		}
	}

	/// <summary>
	/// Refreshes the dungeon mesh for every cube in the inclusive rectangle min to max, skipping
	/// empty layout slots.
	/// </summary>
	private void UpdateDungeonMesh(IntVector2 min, IntVector2 max)
	{
		for (int i = min.x; i <= max.x; i++)
		{
			for (int j = min.y; j <= max.y; j++)
			{
				DungeonCube dungeonCube = GameManager.Layout[new IntVector2(i, j)];
				if (dungeonCube != null)
				{
					GameManager.DungeonMeshController.UpdateCube(dungeonCube, false);
				}
			}
		}
	}
}
