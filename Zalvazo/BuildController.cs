/*
 * Turns touch input into selecting buildings and moving them on the dungeon layout. Awake
 * registers this controller and a BuildManager on GameManager. A tap either selects a building or
 * confirms or cancels the active build cursor, while a hold or the first drag on a movable
 * building starts a move through StartMoving. m_touchId records which touch owns the cursor:
 * OnTouchMoved drags the cursor for that touch, and OnTouchEnded confirms a valid move when it
 * lifts. Every selection change goes through SelectBuilding, so tutorial gating and highlight
 * toggling stay in one place.
 */
using System;
using UnityEngine;

// Use BuildController to create buildings

[ RequireComponent(typeof(DungeonLayoutController)) ]
public class BuildController : InputListener {
	public GameObject BuildTag;
	
	public Building SelectedBuilding { get{ return m_selectedBuilding; } }

	// Trap placement only takes the back-most finger down
	int m_touchId = -1;

    Building m_selectedBuilding;
	CameraController m_camera;

	void Awake() {
		// An existing BuildManager is kept, so the state held in it survives this controller being
		// created again.
		if (GameManager.BuildManager == null) {
			GameManager.BuildManager = new BuildManager();
		}
		m_camera = FindObjectOfType(typeof(CameraController)) as CameraController;
		GameManager.BuildController = this;
	}

	void Start() {
		GameManager.CurrentPlayer.CacheMaxResources();
		DungeonData.Building dungeonHeart = GameManager.DungeonData.GetDungeonHeart();
		if (dungeonHeart != null) {
			m_camera.CenterOn(dungeonHeart);
		}
	}

	void Reinit() {
		GameManager.CurrentPlayer.CacheMaxResources();
		SelectBuilding(null);
	}

	/// <summary>
	/// Returns true only when the selection actually changes. Reselecting the current building, or
	/// a building the tutorial forbids, returns false. Passing null clears the selection and
	/// returns true if something was selected.
	/// </summary>
	public bool SelectBuilding(Building building) {
		if (building != null && DkUtil.InAnyTutorial &&
            !MonoSingleton<TutorialController>.Instance.CanSelectBuilding(building)) {
			return false;
		}

		if (m_camera != null && m_camera.IsDragging) {
			m_camera.ClearTouches();
		}

		if (GameManager.DigController.HasDigTagSelected()) {
			GameManager.DigController.DeselectDigTag();
		}
		
		if (m_selectedBuilding != building) {
			// The old building is told it is deselected before the new one is told it is selected,
			// so only one building is highlighted.
			if (m_selectedBuilding != null) {
				m_selectedBuilding.OnBuildingSelected(false);
				m_selectedBuilding = null;
			}
			m_selectedBuilding = building;

			if (m_selectedBuilding != null) {
				m_selectedBuilding.OnBuildingSelected(true);

				if (DkUtil.InAnyTutorial) {
					MonoSingleton<TutorialController>.Instance.BuildingSelected(m_selectedBuilding);
				}
			}
			return true;
		}
		return false;
	}

	public override bool OnTouchBegan(int touchId, Vector2 screenPos) {
		bool wasInput = false;
		if (GameManager.BuildManager.IsTouchingBuildCursor(screenPos, BuildManager.CursorArea.CursorPlusMoveArrows)) {
			m_touchId = touchId; // Draggin beggins
		}
		// Always false, so other listeners still receive this touch.
		return wasInput;
	}

	// Select or create buildings
	public override bool OnTap(int touchId, Vector2 screenPos) {
		bool wasInput = false;

        IntVector2 tile;
        Vector3 floor;
        DungeonCube cube = null;
        if (InputController.GetTileFromScreenPos(screenPos, out tile, out floor)) {
            cube = GameManager.Layout[tile];
        }

        // While the cursor is active, a tap on a cube inside it confirms. A tap off both the
        // cursor and its move arrows cancels, but only while an existing building is being moved.
        // The tap is consumed in every case.
        if (GameManager.BuildManager.BuildCursor.Active) {
            // Click inside build cursor area
            bool gotCube = GameManager.BuildManager.IsCubeWithinBuildCursor(cube);
			if (cube != null && gotCube) {
				GameManager.BuildManager.CursorConfirmClicked();
			} else {
                gotCube |= InputController.IsTouchOnMoveArrows(screenPos, GameManager.BuildManager.BuildCursor.Position, GameManager.BuildManager.BuildCursor.Footprint);
                if (cube == null || !gotCube) {
					if (GameManager.BuildManager.BuildCursor.MovingBuilding != null) {
						GameManager.BuildManager.CursorCancelClicked();  // Confirms building move
                    } 
                }
            }
            wasInput = true;
        } else if (cube != null) {
            // Check for wall extents
            bool raisedWallTap = false;
            // A tap below height 1 on a raised cube that borders raised building walls may be a
            // tap on the side wall of the neighbouring building.
            if (InputController.IsCubeRaisedForTouch(cube) && floor.y < 1 && BuildingMeshController.IsRaisedForBuildingWalls(cube.Position)) {
                // This is the hit point relative to the tile centre. For tile (3,5) hit at x 3.9,
                // z 5.6 it is (0.4, _, 0.1); |x| is larger, so the neighbour is (4,5).
                Vector3 normalizedFloor = floor - new Vector3(tile.x + 0.5f, 0.5f, tile.y + 0.5f);
                // We're tapping on the side of a cube
                IntVector2 neighbour;
                if (Mathf.Abs(normalizedFloor.x) > Mathf.Abs(normalizedFloor.z)) {
                    neighbour = tile + new IntVector2(Math.Sign(normalizedFloor.x), 0);
                }
                else {
                    neighbour = tile + new IntVector2(0, Math.Sign(normalizedFloor.z));
                }
                Building neighbourBuilding = GameManager.Layout.GetBuildingOn(neighbour);
                if (neighbourBuilding != null && neighbourBuilding.BuildingMeshController != null) {
                    if ((neighbourBuilding.BuildingMeshController.WallType == BuildingWallType.RaisedBuilding) || (neighbourBuilding.BuildingMeshController.WallType == BuildingWallType.NoFloor)) {
                        raisedWallTap = true;
                        wasInput = SelectBuilding(neighbourBuilding);
                    }
                }
            }
            // Otherwise the building on the tapped cube is selected. An empty cube clears the
            // selection through SelectBuilding(null).
            if(!raisedWallTap) {
                // Normal Tap
                Building building = GameManager.Layout.GetBuildingOn(cube.Position);
                wasInput = SelectBuilding(building);
            }
        }

		if (wasInput) {
			// Allow the selection highlight to override the dig tag selection highlight
			GameManager.DigController.DeselectDigTag();
		}

		return wasInput;
	}

	public override bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove) {
		bool wasInput = false;

		if (touchId == m_touchId) {
			wasInput = true; // Popping Building Cursor
			GameManager.BuildManager.RepositionBuildCursor(screenPos);
		}

		// Drag a selected room
		if (firstMove && !GameManager.BuildManager.BuildCursor.Active && m_touchId == -1 && m_selectedBuilding != null && !m_selectedBuilding.IsImmobile) {
			DungeonCube cube = InputController.GetCubeFromScreenPos(screenPos);
			if (cube != null) {
				if (cube.Position.IsWithin(m_selectedBuilding.Tile, m_selectedBuilding.Extent) ||               //Tap the selected building
                    InputController.IsTouchOnMoveArrows(screenPos, m_selectedBuilding.Tile, m_selectedBuilding.TileFootprint)) {
					wasInput = StartMoving(m_selectedBuilding, touchId, screenPos);
				}
			}
		}

		return wasInput;
	}

	public override void OnTouchEnded(int touchId) {
		if (touchId == m_touchId) {
			m_touchId = -1;
            // Confirmation needs both the owning touch and a valid position. At an invalid spot
            // the cursor stays active, to be handled by a later tap or the cancel button.
            if(GameManager.BuildManager.BuildCursor.MovingBuilding != null && GameManager.BuildManager.BuildCursor.IsPositionValid) { // Confirm Building Move

                // Traps and doors play a different drop sound from rooms.
                if (GameManager.BuildManager.BuildCursor.MovingBuilding.IsTrapOrDoor) {
                    AudioController.PostEvent(AudioController.UiInteraction.TrapTouchDrop, GameManager.BuildManager.BuildCursor.Position);
                }
                else {
                    AudioController.PostEvent(AudioController.UiInteraction.RoomTouchDrop, GameManager.BuildManager.BuildCursor.Position);
                }

                GameManager.BuildManager.CursorConfirmClicked(); // Tap/hold release
			}
		}
	}

	public override bool OnHold(int touchId, Vector2 screenPos) {
		bool wasInput = false;

		// Holding a movable building under the finger moves that building. Otherwise the selected
		// movable building is moved if the hold lands on its extent or its move arrows.
		if (!GameManager.BuildManager.BuildCursor.Active &&      //Start building a move if we aren't already
            m_touchId == -1) {                                    
            
            DungeonCube cube = InputController.GetCubeFromScreenPos(screenPos);

            if (cube != null) {
                Building building = GameManager.Layout.GetBuildingOn(cube.Position);

                if (building != null && !building.IsImmobile) {                   //Hold a new building
                    wasInput = StartMoving(building, touchId, screenPos);              //Begin Move
                }
                else if (m_selectedBuilding != null && !m_selectedBuilding.IsImmobile) {     //hold the selected building, even if we aren't above it

                    if (cube.Position.IsWithin(m_selectedBuilding.Tile, m_selectedBuilding.Extent) ||               //Tap the selected building
                        InputController.IsTouchOnMoveArrows(screenPos, m_selectedBuilding.Tile, m_selectedBuilding.TileFootprint)) {
                        wasInput = StartMoving(m_selectedBuilding, touchId, screenPos);
                    }
                }
            }
		}

		return wasInput;
	}

	// Hit the Move Cancel button
	public override void OnUIClick() {
		if (GameManager.BuildManager.BuildCursor.Active) {
			GameManager.BuildManager.CursorCancelClicked(); // UI cancel
		}
	}

    /// <summary>
    /// Selects the building, opens the move cursor, and calls IsTouchingBuildCursor only for its
    /// side effect. It then claims touchId so OnTouchMoved drags the cursor and OnTouchEnded can
    /// confirm. Always returns true.
    /// </summary>
    bool StartMoving(Building building, int touchId, Vector2 screenPos)
    {
        SelectBuilding(building);
        GameManager.BuildManager.BeginBuildingMove(building);
        GameManager.BuildManager.IsTouchingBuildCursor(screenPos, BuildManager.CursorArea.CursorPlusMoveArrows); // Trigger touched cursor event
        m_touchId = touchId; // movingBuilding
        return true;
    }
}
