/*
 * Builds the renderable geometry of one dungeon building from prefab pieces: center pieces plus
 * four wall strips, merged into one Mesh, split into per-cube wall objects, or, in low-memory
 * mode, placed as separate static GameObjects. Animated pieces are instantiated as child objects
 * instead of being merged. Changes are deferred: property setters, layout cube events and
 * MarkMeshForUpdate set m_rebuildMesh, and LateUpdate then calls UpdateMesh. UpdateMesh clears and
 * refills the vertex, UV and triangle buffers, then calls SetDisplayMode to choose between the
 * full triangle array and the walls-only one. Update switches a texture-LOD quad on or off by
 * camera height, and UpdateFootprintCubes pushes the wall type into the layout cubes under and
 * around the building. Start subscribes to the layout's CubeStateChanged event and OnDestroy
 * removes that handler.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class BuildingMeshController : MonoBehaviour
{
  /// <summary>
  /// Raised from SetDisplayMode whenever it does not return early, so listeners can receive the
  /// same mode again after a rebuild or an LOD change.
  /// </summary>
  public Action<DisplayMode> DisplayModeChanged;

  public enum UpdateType
  {
    Building,
    BuildingAndDungeon,
  }

  public enum DisplayMode
  {
    STATIC,
    DYNAMIC,
    WALLS_ONLY,
  }

  /// <summary>
  /// Pulls each LOD quad UV in by 1/32 from the texture edge, so the corners map to 0.03125 and
  /// 0.96875 instead of 0 and 1.
  /// </summary>
  private const float UVInset = 1.0f / 32.0f;

  private DisplayMode m_displayMode;

  // lod types
  public enum LODType
  {
    NONE,
    TEXTURE,
  }
  /// <summary>
  /// Set by Update from the camera height; m_lodTypeDirty makes the next SetDisplayMode reapply
  /// triangles even when the mode itself is unchanged.
  /// </summary>
  private LODType m_lodType = LODType.NONE;
  private bool m_lodTypeDirty = false;
  /// <summary>
  /// One quad shared by every instance, created lazily by EnsureQuadMeshExists and used as the LOD
  /// child's mesh.
  /// </summary>
  private static Mesh s_quadMesh = null;

  /// <summary>
  /// VERTEX_REBUILD sets VertexRebuildNeeded on the affected layout cubes; NORMAL clears it.
  /// </summary>
  private enum UpdateFootprintCubeType
  {
    NORMAL,
    VERTEX_REBUILD,
  }

  /// <summary>
  /// Applied as mipMapBias to the main and tint textures in InitializeMaterials; a negative bias
  /// makes sampling prefer the sharper mip levels.
  /// </summary>
  public static float GlobalBuildingMipBias
  {
    get
    {
      return -0.5f;
    }
  }

  /// <summary>
  /// Moves the back reference from the old building to the new one, then rewrites the footprint
  /// cubes with a vertex rebuild; with a null building UpdateFootprintCubes does nothing.
  /// </summary>
  public Building Building
  {
    get
    {
      return m_building;
    }
    set
    {
      if (m_building != null)
      {
        m_building.BuildingMeshController = null;
      }

      m_building = value;

      if (m_building != null)
      {
        m_building.BuildingMeshController = this;
      }

      UpdateFootprintCubes(UpdateFootprintCubeType.VERTEX_REBUILD);
    }
  }

  /// <summary>
  /// While a building is attached, the position comes from its tile and the setter is ignored; the
  /// stored value is used only when detached.
  /// </summary>
  public IntVector2 Position
  {
    get
    {
      return (m_building != null) ? m_building.Tile : m_position;
    }
    set
    {
      if (m_building == null)
      {
        m_position = value;
      }
    }
  }

  /// <summary>
  /// Without a building, in debug mode the size comes from the wall arrays: north 3, south 4, east
  /// 2 and west 5 give (4, 5). This needs all four arrays to be non-null.
  /// </summary>
  public IntVector2 Footprint
  {
    get
    {
      if (m_building != null)
      {
        return m_building.TileFootprint;
      }
      else if (DebugMode)
      {
        return new IntVector2(
            Mathf.Max(
                NorthWalls.Length,
                SouthWalls.Length),
            Mathf.Max(
                EastWalls.Length,
                WestWalls.Length));
      }
      return m_footprint;
    }
    set
    {
      if (m_building == null)
      {
        m_footprint = value;
      }
    }
  }

  /// <summary>
  /// Half the footprint on each axis, e.g. a (3, 4) footprint gives (1.5, 2).
  /// </summary>
  public Vector2 Extents
  {
    get
    {
      return new Vector2(
          Footprint.x / 2.0f,
          Footprint.y / 2.0f);
    }
  }

  /// <summary>
  /// An attached building outside debug mode reports its own tier plus one, so building tier 0
  /// displays as 1. The setter works only in debug mode or without a building, and it invalidates
  /// both the mesh and the cached shadow data.
  /// </summary>
  public int DisplayTier
  {
    get
    {
      if (DebugMode || m_building == null)
      {
        return m_displayTier;
      }
      return m_building.DisplayTier + 1; // toggle display for simplified buildings
    }
    set
    {
      if (DebugMode || m_building == null)
      {
        m_displayTier = value;
        m_rebuildMesh = true;
        m_shadowMesh = null;
      }
    }
  }

  /// <summary>
  /// Acts only on a real change: it toggles child renderers now, schedules a rebuild, and sets the
  /// footprint cubes' wall type to None while hidden.
  /// </summary>
  public bool Show
  {
    get
    {
      return m_show;
    }
    set
    {
      if (m_show != value)
      {
        m_show = value;

        UpdateShowing();
        m_rebuildMesh = true;
        UpdateFootprintCubes(UpdateFootprintCubeType.NORMAL);
      }
    }
  }

  public DisplayMode CurrentDisplayMode
  {
    get
    {
      return m_displayMode;
    }
    set
    {
      SetDisplayMode(value);
    }
  }

  public bool DebugMode
  {
    get
    {
      return m_debugMode;
    }
    set
    {
      m_debugMode = value;
    }
  }
  /// <summary>
  /// When set, RebuildWall adds every wall piece whatever the state of the neighbouring cube, and
  /// it adds no pillars.
  /// </summary>
  public bool ShowAllWalls { get; set; }

  /// <summary>
  /// Lazily picks the first shadow mesh whose tier range contains DisplayTier and caches it until
  /// UpdateMesh or the DisplayTier setter clears it. If no range matches, it returns null and
  /// searches again on the next access.
  /// </summary>
  public ShadowMeshData ShadowMesh
  {
    get
    {
      if (ShadowObject == null)
      {
        return null;
      }

      if (m_shadowMesh == null)
      {
        GameObject shadowMeshObj = null;
        foreach (TieredBuildingMesh tieredMesh in ShadowObject)
        {
          if (tieredMesh.StartTier <= DisplayTier &&
              tieredMesh.EndTier >= DisplayTier)
          {
            shadowMeshObj = tieredMesh.Mesh;
            break;
          }
        }

        if (shadowMeshObj != null)
        {
          m_shadowMesh = GetShadowMeshData(shadowMeshObj);
        }
      }
      return m_shadowMesh;
    }
  }

  /// <summary>
  /// Tier 0 always reports BuildingWalls, and the setter is ignored at tier 0, so the serialized
  /// value survives for higher tiers.
  /// </summary>
  public BuildingWallType WallType
  {
    get
    {
      return DisplayTier == 0 ?
          BuildingWallType.BuildingWalls :
          m_wallType;
    }
    set
    {
      if (DisplayTier > 0)
      {
        m_wallType = value;
      }
    }
  }

  /// <summary>
  /// When set, each wall cube gets its own "Wall" child object and mesh; that geometry is not added
  /// to the shared buffers or to the walls-only triangles.
  /// </summary>
  public bool BuildSeparateWallObjects { get; set; }

  /// <summary>
  /// Creates the geometry buffers and the renderer. Materials are built here only when the dungeon
  /// mesh controller already exists; otherwise Start retries while SharedMaterial is still null.
  /// </summary>
  private void Awake()
  {
    m_vertices = new List<Vector3>();
    m_uvs = new List<Vector2>();
    m_triangles = new List<int>();
    m_trianglesOnlyWalls = new List<int>();

    gameObject.AddComponent<MeshRenderer>();

    if (GameManager.DungeonMeshController != null)
    {
      InitializeMaterials();
    }
  }

  private void Start()
  {
    if (SharedMaterial == null)
    {
      InitializeMaterials();
    }

    // Subscribes to cube changes so neighbouring layout edits can trigger a rebuild; OnDestroy
    // removes this handler.
    if (GameManager.Layout != null)
    {
      GameManager.Layout.CubeStateChanged += CubeStateChanged;
    }

    UpdateMesh();
  }

  /// <summary>
  /// In debug mode the mesh is rebuilt once per second. The LOD part runs only for visible,
  /// non-trap buildings: above s_buildingLODHeight the type becomes TEXTURE, and a change forces
  /// SetDisplayMode to reapply triangles and the LOD quad's visibility.
  /// </summary>
  public void Update()
  {
    if (DebugMode)
    {
      m_debugUpdateTimer -= Time.deltaTime;
      if (m_debugUpdateTimer <= 0)
      {
        m_rebuildMesh = true;
        m_debugUpdateTimer = 1; // Update once a second
      }
    }

    if (DKQuality.BuildingLODSystemActive
      && gameObject.renderer.isVisible
      && this.Building != null
      && !this.Building.IsTrapOrDoor)
    {
      float cameraHeight = Camera.main.transform.position.y;
      LODType lodType = LODType.NONE;
      if (m_building != null && cameraHeight > DKQuality.s_buildingLODHeight)
      {
        lodType = LODType.TEXTURE;
      }
      if (lodType != m_lodType)
      {
        m_lodType = lodType;
        m_lodTypeDirty = true;
        SetDisplayMode(m_displayMode);
      }
    }
  }

  /// <summary>
  /// Rebuilding here folds all changes requested during one frame into a single UpdateMesh call.
  /// </summary>
  public void LateUpdate()
  {
    if (m_rebuildMesh)
    {
      UpdateMesh();
    }
  }

  /// <summary>
  /// Removes the event handler and destroys the filter, the mesh this component created and the
  /// wall objects with their meshes.
  /// </summary>
  private void OnDestroy()
  {
    if (GameManager.Layout != null)
    {
      GameManager.Layout.CubeStateChanged -= CubeStateChanged;
    }

    MeshFilter filter = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
    GameObject.Destroy(filter);
    GameObject.Destroy(m_mesh);
    DestroyWallObjects();

    Pieces = null;
    CenterPieces = null;
    NorthWalls = null;
    EastWalls = null;
    SouthWalls = null;
    WestWalls = null;
  }

  public List<Vector3> GetVertices()
  {
    return m_vertices;
  }

  /// <summary>
  /// Returns the arrays captured by the last UpdateMesh: walls-only in DYNAMIC mode, the full set
  /// in any other mode.
  /// </summary>
  public int[] GetTriangles()
  {
    if (m_displayMode == DisplayMode.DYNAMIC)
    {
      return m_trianglesOnlyWallsArray;
    }
    return m_trianglesArray;
  }

  public List<Vector2> GetUVs()
  {
    return m_uvs;
  }

  /// <summary>
  /// Collects center-piece geometry only, into new lists, using the current transform rotation.
  /// Triangles are passed as null, so no indices are produced. In low-memory static mode the mesh
  /// path returns early and the lists stay empty.
  /// </summary>
  public void ForceGetVerticesAndUVs(out List<Vector3> vertices, out List<Vector2> uvs)
  {
    vertices = new List<Vector3>();
    uvs = new List<Vector2>();

    // Build the center structure
    foreach (BuildingPieceInstance centerPieceInstance in CenterPieces)
    {
      if (centerPieceInstance.PieceIndex < Pieces.Length)
      {
        var centerPiece = Pieces[centerPieceInstance.PieceIndex];

        AddGeometryToMesh(centerPiece, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation, centerPieceInstance.Mirror, vertices, uvs, null);
      }
    }
  }

  /// <summary>
  /// Building only schedules a rebuild; BuildingAndDungeon also rewrites the layout footprint cubes
  /// immediately, with VertexRebuildNeeded cleared.
  /// </summary>
  public void MarkMeshForUpdate(UpdateType updateType)
  {
    switch (updateType)
    {
      case UpdateType.Building:
        m_rebuildMesh = true;
        break;
      case UpdateType.BuildingAndDungeon:
        m_rebuildMesh = true;
        UpdateFootprintCubes(UpdateFootprintCubeType.NORMAL);
        break;
    }
  }

  // Set the display mode to one of the modes from the DisplayMode enum.
  // DYNAMIC 1st floor + walls
  // STATIC  1st floor + walls + dungeon
  // WALLS_ONLY  walls only
  public void SetDisplayMode(DisplayMode newMode)
  {
    // we do not show the 1st floor for tier 0 buildings:
    if (DisplayTier == 0)
    {
        newMode = DisplayMode.DYNAMIC; // so that all walls are included
    }

    // The overrides apply in order. A tier 0 building with no animated objects goes DYNAMIC then
    // STATIC, and a destroyed, claimed or zero-HP building always ends as WALLS_ONLY.
    if(m_animatedObjects.Count == 0 && newMode == DisplayMode.DYNAMIC)
    {
      // if there are no animated objects then display everything as static
      newMode = DisplayMode.STATIC;
    }

    if(m_building != null)
    {
      // The MaxHitPoints check keeps buildings with no hit points (max 0) from counting as
      // destroyed just because they have 0 HP.
      if(m_building.State == Building.BuildingState.Destroyed ||
         m_building.State == Building.BuildingState.Claimed ||
        (m_building.HitPoints == 0 && m_building.MaxHitPoints > 0))
      {
        newMode = DisplayMode.WALLS_ONLY;
      }
    }

    // When UpdateMesh calls this from a scheduled rebuild, m_rebuildMesh is still true, so the
    // triangles are reassigned.
    if (m_displayMode == newMode && !m_rebuildMesh && !m_lodTypeDirty)
    {
      return; // nothing changed
    }

    m_displayMode = newMode;

    OnDisplayModeChanged(newMode);

    m_lodTypeDirty = false;

    // Animated children are active only in DYNAMIC mode, where the merged mesh carries walls only.
    foreach(GameObject go in m_animatedObjects)
    {
      go.SetActive(m_displayMode == DisplayMode.DYNAMIC);
    }

    if(UseGameObjectForStaticMode())
    {
      foreach (GameObject go in m_staticGameObjects)
      {
        go.SetActive(m_displayMode == DisplayMode.STATIC);
      }
    }

    // UpdateMesh assigns the vertices before calling this, so the chosen indices fit the new
    // vertex count. For example, STATIC with texture LOD still uses walls only.
    if (m_mesh != null)
    {
      bool onlyWalls = (m_displayMode == DisplayMode.DYNAMIC || m_displayMode == DisplayMode.WALLS_ONLY || m_lodType == LODType.TEXTURE);
      m_mesh.triangles = onlyWalls ? m_trianglesOnlyWallsArray : m_trianglesArray;
      m_mesh.RecalculateNormals();
    }
    else if (!m_rebuildMesh)
    {
      if(Building != null && Building.IsTrapOrDoor)
      {
        GameManager.DungeonMeshController.UpdateTrapTriangles(this);
      }
    }
    // The LOD quad shows only in STATIC mode with LOD active; the main mesh then draws walls only,
    // so the quad takes the center's place.
    if (m_lodMeshRenderer != null)
    {
      bool enable = m_lodType != LODType.NONE && m_displayMode == DisplayMode.STATIC;
      m_lodMeshRenderer.enabled = enable;
    }
  }

  /// <summary>
  /// Yields the shared material (except for traps and doors) and then every material on the
  /// animated children's renderers, skipping objects tagged OverrideTintColors, which is the same
  /// filter UpdateMesh uses when applying tints.
  /// </summary>
  public IEnumerable<Material> GetDynamicMaterials()
  {
    if(!m_building.IsTrapOrDoor)
    {
      yield return SharedMaterial;
    }

    foreach (GameObject obj in m_animatedObjects)
    {
      Renderer[] children = obj.GetComponentsInChildren<Renderer>(true);
      foreach(Renderer renderer in children)
      {
        if (renderer.gameObject.CompareTag("OverrideTintColors"))
        {
          continue;
        }

        foreach (Material material in renderer.materials)
        {
          yield return material;
        }
      }
    }

    yield break;
  }

  /// <summary>
  /// Tests a rectangle one cube wider than the footprint on every side. With Position (10,10) and
  /// footprint (3,3), x and y from 9 to 13 inclusive trigger a rebuild.
  /// </summary>
  private void CubeStateChanged(DungeonCube cube)
  {
    if (cube.Position.x >= Position.x - 1 &&
        cube.Position.x <= Position.x + Footprint.x &&
        cube.Position.y >= Position.y - 1 &&
        cube.Position.y <= Position.y + Footprint.y)
    {
      m_rebuildMesh = true;
    }
  }

  /// <summary>
  /// When lighting is off, the unlit override shader is used. Each texture is replaced by its low-
  /// or high-resolution bundle version looked up by name, falling back to the serialized asset.
  /// Without ShaderBase no material is made and SharedMaterial stays null. Each call creates a new
  /// material instance.
  /// </summary>
  public void InitializeMaterials()
  {
    if (!DKQuality.s_doLighting &&
      GameManager.DungeonMeshController.BuildingUnlitOverrideShader != null)
    {
      ShaderBase = GameManager.DungeonMeshController.BuildingUnlitOverrideShader;
    }

    Texture2D texture = Texture;
    Texture2D tintTexture = TintTexture;

    if (texture != null)
    {
      Texture2D newTex = DKQuality.s_useHalfSizedTextures ? BundleManager.FindLowResTexture(Texture.name): BundleManager.FindHighResTexture(Texture.name);
      if (newTex != null)
      {
        texture = newTex;
      }
    }

    if (tintTexture != null)
    {
      Texture2D newTex = DKQuality.s_useHalfSizedTextures ? BundleManager.FindLowResTexture(TintTexture.name) : BundleManager.FindHighResTexture(TintTexture.name);
      if (newTex != null)
      {
        tintTexture = newTex;
      }
    }

    if (ShaderBase == null)
    {
      return;
    }

    SharedMaterial = new Material(ShaderBase);

    if (texture != null)
    {
      texture.mipMapBias = GlobalBuildingMipBias;
      SharedMaterial.SetTexture("_MainTex", texture);
    }

    if (tintTexture != null)
    {
      tintTexture.mipMapBias = GlobalBuildingMipBias;
      SharedMaterial.SetTexture("_SubTex", tintTexture);
    }

    MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
    if (meshRenderer != null)
    {
      meshRenderer.material = SharedMaterial;
    }
  }

  // Event trigger for when the display mode is changed.
  private void OnDisplayModeChanged(DisplayMode newMode)
  {
    if (DisplayModeChanged != null)
    {
      DisplayModeChanged(newMode);
    }
  }

  /// <summary>
  /// Returns the first AO texture whose tier range contains DisplayTier, or null, which clears
  /// _AOTex when UpdateMesh applies it.
  /// </summary>
  private Texture2D GetAoForCurrentTier()
  {
    foreach (TieredTexture2D tieredTexture in AoTextures)
    {
      if (tieredTexture.StartTier <= DisplayTier && tieredTexture.EndTier >= DisplayTier)
      {
        return tieredTexture.Texture2D;
      }
    }

    return null;
  }

  /// <summary>
  /// Copies each piece's mesh references from the freshly loaded prefab by matching indices. The
  /// prefab's Pieces and Meshes arrays must be at least as long as this instance's.
  /// </summary>
  private void ReloadTrashedMeshes()
  {
    GameObject prefab = BuildManager.LoadBuildingPrefab(this.Building.Type);
    if (prefab == null)
    {
      return;
    }
    BuildingMeshController meshController = prefab.GetComponent<BuildingMeshController>();
    if (meshController == null)
    {
      return;
    }

    for(int i = 0; i < Pieces.Length; ++i)
    {
      for(int j = 0; j < Pieces[i].Meshes.Length; ++j)
      {
        Pieces[i].Meshes[j] = meshController.Pieces[i].Meshes[j];
      }
    }
  }

  /// <summary>
  /// Positions in this list are reported as not raised before any layout lookup is made.
  /// </summary>
  private static List<IntVector2> s_loweredCubeOverrides = new List<IntVector2>
  {
    new IntVector2(2, 6),
    new IntVector2(6, 2),
    new IntVector2(34, 2),
    new IntVector2(38, 6),
    new IntVector2(2, 34),
    new IntVector2(6, 38),
    new IntVector2(34, 38),
    new IntVector2(38, 34),
  };

  /// <summary>
  /// Checks in order: listed override gives false, a missing or raised cube gives true, a
  /// non-moving building whose type contains "barrier" gives true, and anything else gives false.
  /// </summary>
  public static bool IsRaisedForBuildingWalls(IntVector2 pos)
  {
    if(s_loweredCubeOverrides.Contains(pos))
    {
      return false;
    }

    DungeonCube cube = GameManager.Layout[pos];
    if (cube == null || cube.IsRaised)
    {
      return true;
    }

    // hack for FM-25482
    // Barriers are big enough to ignore part of the layout. If a moving fortified gate overlaps
    // the first square of a barrier then the barrier will open.  This check causes the gate to be considered raised and should prevent
    // the barrier from opening.
    Building building = GameManager.Layout.GetBuildingAt(pos);
    if(building != null && building.Type.Contains("barrier") && !building.IsMoving)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Does nothing without a building. First the footprint cubes get the flag and the wall type
  /// (None while hidden), then the layout either updates or clears the footprint. Then a ring one
  /// cube wider is refreshed: tile (5,5) with footprint (3,3) covers (4,4) through (8,8).
  /// </summary>
  private void UpdateFootprintCubes(UpdateFootprintCubeType updateType)
  {
    if (m_building != null)
    {
      foreach (DungeonCube cube in GameManager.Layout.Area(m_building.Tile, m_building.TileFootprint))
      {
        cube.VertexRebuildNeeded = (updateType == UpdateFootprintCubeType.VERTEX_REBUILD);
        cube.BuildingWallType = m_show ? WallType : BuildingWallType.None;
      }

      if (m_show)
      {
        GameManager.Layout.UpdateBuildingFootprintCubes(Building);
      }
      else
      {
        GameManager.Layout.ClearFootprintCubes(Building.Tile, Building.TileFootprint, Building.IsObstruction);
      }

      foreach (DungeonCube cube in GameManager.Layout.Area(m_building.Tile - IntVector2.One, m_building.TileFootprint + new IntVector2(2, 2)))
      {
        cube.VertexRebuildNeeded = (updateType == UpdateFootprintCubeType.VERTEX_REBUILD);
        GameManager.DungeonMeshController.UpdateCube(cube, false);
      }
    }
  }

  /// <summary>
  /// Builds a unit quad on the XZ plane centered at the origin, split into two triangles along the
  /// 0 to 2 diagonal; UpdateMesh scales it to the footprint.
  /// </summary>
  private static void EnsureQuadMeshExists()
  {
    if (s_quadMesh != null)
    {
      return;
    }

    s_quadMesh = new Mesh();
    Vector3[] vertices =
    {
      new Vector3(-0.5f, 0.0f, -0.5f),
      new Vector3(-0.5f, 0.0f, 0.5f),
      new Vector3(0.5f, 0.0f, 0.5f),
      new Vector3(0.5f, 0.0f, -0.5f),
    };
    int[] triangles =
    {
      0, 1, 2,
      2, 3, 0
    };
    Vector2[] uvs =
    {
      new Vector2(0.0f + UVInset, 0.0f + UVInset),
      new Vector2(0.0f + UVInset, 1.0f - UVInset),
      new Vector2(1.0f - UVInset, 1.0f - UVInset),
      new Vector2(1.0f - UVInset, 0.0f + UVInset),
    };

    s_quadMesh.vertices = vertices;
    s_quadMesh.uv = uvs;
    s_quadMesh.triangles = triangles;
    s_quadMesh.RecalculateNormals();
  }

  // Assemble the mesh from the sub-meshes.
  private void UpdateMesh()
  {
    EnsureQuadMeshExists();

    bool isTrapOrDoor = this.Building == null ? false : this.Building.IsTrapOrDoor;

    // Created once per building. It is scaled by footprint x alone, so a 3-wide building gets a 3
    // by 3 quad, and it starts disabled until SetDisplayMode enables it.
    if(DKQuality.BuildingLODSystemActive && m_lodMeshRenderer == null && m_building != null && !isTrapOrDoor)
    {
      GameObject lodMesh = new GameObject();
      lodMesh.name = "lod";
      lodMesh.transform.parent = this.transform;
      lodMesh.transform.localPosition = Vector3.zero;
      lodMesh.transform.localScale = Vector3.one * m_building.TileFootprint.x;
      lodMesh.transform.localRotation = Quaternion.identity;
      var mf = lodMesh.AddComponent<MeshFilter>();
      mf.sharedMesh = s_quadMesh;
      Material lodMat = GameManager.DungeonMeshController.GetComponent<DungeonBuildingController>().BuildingLODMaterial;
      m_lodMeshRenderer = lodMesh.AddComponent<MeshRenderer>();
      if (lodMat != null)
      {
        m_lodMeshRenderer.material = lodMat;
      }
      m_lodMeshRenderer.enabled = false;
    }

    // On a tier change of a living building, mesh references are restored from the prefab and
    // low-memory static objects are rebuilt. The first build is excluded because
    // m_lastMeshUpdateTier is still null.
    if(m_lastMeshUpdateTier != null && m_lastMeshUpdateTier != DisplayTier &&
        Building != null && Building.Dead == false)
    {
      ReloadTrashedMeshes();
      m_needStaticGameObjectsCreated = true;
    }

    // update the lod texture
    if(m_lastMeshUpdateTier == null || m_lastMeshUpdateTier != DisplayTier)
    {
      if (this.Building != null && m_lodMeshRenderer != null)
      {
        m_lodMeshRenderer.material.mainTexture = BundleManager.LoadBuildingLODTexture(this.Building.StrippedType, DisplayTier);
      }
    }

    // Traps, doors and low-memory static mode never get a merged mesh, so m_mesh stays null for
    // them.
    if (m_mesh == null && !isTrapOrDoor && !UseGameObjectForStaticMode())
    {
      MeshFilter mf = gameObject.AddComponent<MeshFilter>();
      m_mesh = new Mesh();
      mf.sharedMesh = m_mesh;
    }

    m_lastMeshUpdateTier = DisplayTier;

    m_vertices.Clear();
    m_uvs.Clear();
    m_triangles.Clear();
    m_trianglesOnlyWalls.Clear();
    m_trianglesArray = new int[0];
    m_trianglesOnlyWallsArray = new int[0];
    m_shadowMesh = null;

    // This working copy tracks animated objects still unclaimed; reused ones are removed from it,
    // and whatever remains is destroyed near the end.
    var oldAnimatedObjects = new List<GameObject>(m_animatedObjects);

    // MeshRenderer doesn't support rotation or translation so apply them before generating
    Quaternion meshRotation = transform.rotation;
    // Geometry is generated with identity rotation and the saved rotation is restored before
    // returning. For traps and doors, center pieces get meshRotation baked in instead.
    transform.rotation = Quaternion.identity;

    bool applyBuildingTransforms = false;

    // Ignore buildings rotation if they are traps or doors
    if (isTrapOrDoor)
    {
      applyBuildingTransforms = true;
    }

    // Old static objects are destroyed only when a rebuild of them is due, that is on the first
    // build or after a tier change.
    if(UseGameObjectForStaticMode())
    {
      if(m_needStaticGameObjectsCreated)
      {
        foreach(GameObject obj in m_staticGameObjects)
        {
          GameObject.Destroy(obj);
        }
        m_staticGameObjects.Clear();
      }
    }

    // Build the center structure
    foreach (BuildingPieceInstance centerPieceInstance in CenterPieces)
    {
      if (centerPieceInstance.PieceIndex < Pieces.Length)
      {
        var centerPiece = Pieces[centerPieceInstance.PieceIndex];

        // Full-GameObject pieces are instantiated as children whatever the value of m_show. An
        // existing child with the same name is kept instead of instantiated again.
        if (centerPiece.UseFullGameObject)
        {
          bool triggeredLoad;
          foreach(GameObject obj in centerPiece.GetMeshesForTier(DisplayTier, out triggeredLoad, Building != null && !Building.Dead))
          {
            if(obj == null)
            {
              continue;
            }
            GameObject oldObject = oldAnimatedObjects.Find(o => o.name == obj.name);

            if (oldObject != null)
            {
              oldAnimatedObjects.Remove(oldObject);
              continue;
            }

            var newObj = Instantiate(obj) as GameObject;
            newObj.transform.parent = this.transform;
            newObj.transform.localPosition = Vector3.zero;
            newObj.name = obj.name;
            BundleManager.ReplaceStubTexturesInPrefab(newObj);
            // A new animation is aligned to an existing one with the same clip length by copying
            // its time, so equal clips play in step.
            var animationState = GetPlayingAnimationState(newObj);
            if (animationState != null)
            {
              foreach (GameObject animatedObject in m_animatedObjects)
              {
                var otherAnimationState = GetPlayingAnimationState(animatedObject);

                if (otherAnimationState != null && animationState.length == otherAnimationState.length)
                {
                  animationState.time = otherAnimationState.time;
                  break;
                }
              }
            }

            var triggerAnimation = newObj.GetComponentInChildren<Animation>();
            if (triggerAnimation != null)
            {
              // With renderer-based culling, the animation stops updating while its renderers are
              // off-screen.
              triggerAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
            }

            m_animatedObjects.Add(newObj);
          }
          if(triggeredLoad)
          {
            DungeonBuildingController.RequestResourceFlush();
          }
        }
        else if(m_show)
        {
          AddGeometryToMesh(centerPiece, new Vector3(0.0f, 0.0f, 0.0f), applyBuildingTransforms ? meshRotation : Quaternion.identity, centerPieceInstance.Mirror, m_vertices, m_uvs, m_triangles);
        }
      }
    }

    // Cleared after the center pieces. RebuildWall returns at once in low-memory mode, so static
    // objects come from center pieces only.
    m_needStaticGameObjectsCreated = false;

    DestroyWallObjects();

    // Each strip walks one edge and tests the cube just outside it. North starts at (0, y-1),
    // steps right and checks upward; for a (3,2) footprint it visits (0,1), (1,1), (2,1) and
    // checks (0,2), (1,2), (2,2).
    if (m_show)
    {
      // Build the north wall
      RebuildWall(NorthWalls, new IntVector2(0, Footprint.y - 1), IntVector2.Right, IntVector2.Up, IntVector2.Up, 0);

      // Build the east wall
      RebuildWall(EastWalls, new IntVector2(Footprint.x - 1, Footprint.y - 1), IntVector2.Down, IntVector2.Right, IntVector2.One, 90);

      // Build the south wall
      RebuildWall(SouthWalls, new IntVector2(Footprint.x - 1, 0), IntVector2.Left, IntVector2.Down, IntVector2.Right, 180);

      // Build the west wall
      RebuildWall(WestWalls, new IntVector2(0, 0), IntVector2.Up, IntVector2.Left, IntVector2.Zero, 270);
    }

    // Triangles are copied into arrays that SetDisplayMode and GetTriangles use; vertices and UVs
    // stay in the lists for GetVertices and GetUVs.
    m_trianglesArray = m_triangles.ToArray();
    m_triangles.Clear();
    m_trianglesOnlyWallsArray = m_trianglesOnlyWalls.ToArray();
    m_trianglesOnlyWalls.Clear();

    // Clear drops the old triangles first, so assigning fewer vertices cannot leave indices out of
    // range.
    if (m_mesh != null)
    {
      m_mesh.Clear();
      m_mesh.vertices = m_vertices.ToArray();
      m_mesh.uv = m_uvs.ToArray();
    }

    SetDisplayMode(m_displayMode);

    // AO and both tints are chosen by DisplayTier, so a tier change recolors the whole building.
    if (SharedMaterial != null)
    {
      SharedMaterial.SetTexture("_AOTex", GetAoForCurrentTier());
      SharedMaterial.SetColor("_TintColor", TieredTintColor.GetColorForCurrentTier(PrimaryTints, DisplayTier));
      SharedMaterial.SetColor("_TintColor2", TieredTintColor.GetColorForCurrentTier(SecondaryTints, DisplayTier));
    }

    // The same tier tints go to the animated children's materials, except for renderers tagged
    // OverrideTintColors.
    foreach (GameObject animatedObject in m_animatedObjects)
    {
      Renderer[] children = animatedObject.GetComponentsInChildren<Renderer>(true);
      foreach (Renderer r in children)
      {
        if (r.gameObject.CompareTag("OverrideTintColors"))
        {
          continue;
        }

        foreach (Material m in r.materials)
        {
          m.SetColor("_TintColor", TieredTintColor.GetColorForCurrentTier(PrimaryTints, DisplayTier));
          m.SetColor("_TintColor2", TieredTintColor.GetColorForCurrentTier(SecondaryTints, DisplayTier));
        }
      }
    }

    // Destroy the unused animated meshes
    foreach (var go in oldAnimatedObjects)
    {
      m_animatedObjects.Remove(go);
      GameObject.Destroy(go);
    }

    // re-enable the renderers on the static meshes
    UpdateShowing();

    if (m_lodMeshRenderer != null)
    {
      bool enable = m_lodType != LODType.NONE && m_displayMode == DisplayMode.STATIC;
      m_lodMeshRenderer.enabled = enable;
    }

    transform.rotation = meshRotation;

    // Cleared last, so SetDisplayMode above still sees a rebuild in progress.
    m_rebuildMesh = false;
  }

  /// <summary>
  /// Places wall pieces one cube at a time along an edge and adds a pillar where the outer
  /// neighbours change between raised and lowered. Cubes missing from the layout are skipped. In
  /// low-memory mode, and without a layout outside debug mode, nothing is built.
  /// </summary>
  private void RebuildWall(BuildingPieceInstance[] wallPieceInstances, IntVector2 basePos, IntVector2 deltaPos, IntVector2 checkDirection, IntVector2 placementOffset, float placementRotation)
  {
    if(DKQuality.s_lowMemoryMeshes)
    {
      return;
    }
    if (GameManager.Layout == null && !DebugMode)
    {
      return;
    }

    for (int i = 0; i < wallPieceInstances.Length; ++i)
    {
      IntVector2 wallPos = basePos + (i * deltaPos);

      if (!DebugMode)
      {
        DungeonCube cube = GameManager.Layout[Position + wallPos];
        if (cube == null)
        {
          continue;
        }
      }

      List<Vector3> vertices = m_vertices;
      List<Vector2> uvs = m_uvs;
      List<int> triangles = m_triangles;
      List<int> trianglesWallsOnly = m_trianglesOnlyWalls;
      if(BuildSeparateWallObjects)
      {
        vertices = new List<Vector3>();
        uvs = new List<Vector2>();
        triangles = new List<int>();
        trianglesWallsOnly = null;
      }

      // The offset is relative to the footprint center. For north with footprint (3,2) and i=1:
      // (1,1) plus Up gives (1,2), minus (1.5,1) gives (-0.5,1).
      Vector3 wallOffset = (wallPos + placementOffset).ToVector3() - Footprint.ToVector3() / 2f;

      // A wall piece is added only when the cube beyond the edge counts as raised, unless debug
      // mode or ShowAllWalls is on.
      if (DebugMode || ShowAllWalls || IsRaisedForBuildingWalls(Position + wallPos + checkDirection))
      {
        BuildingPieceInstance wallPieceInstance = wallPieceInstances[i];

        if (wallPieceInstance.PieceIndex < Pieces.Length)
        {
          BuildingPiece wallPiece = Pieces[wallPieceInstance.PieceIndex];

          AddGeometryToMesh(wallPiece, wallOffset, Quaternion.Euler(0, placementRotation, 0), wallPieceInstance.Mirror, vertices, uvs, triangles, trianglesWallsOnly);
        }
      }

      // The first cube compares its outer neighbour with the cube before the strip start. Later
      // cubes compare this outer neighbour with the previous one: raised then lowered adds a
      // pillar turned by -90, and lowered then raised one turned by 0.
      if (!DebugMode && !ShowAllWalls)
      {
        if (i == 0)
        {
          if (IsRaisedForBuildingWalls(Position + wallPos + checkDirection) ^ IsRaisedForBuildingWalls(Position + wallPos - deltaPos))
          {
            AddGeometryToMesh(GetMesh(Pillar), wallOffset, Quaternion.Euler(0, placementRotation - 90, 0), false, vertices, uvs, triangles, trianglesWallsOnly);
          }
        }
        else
        {
          bool lastCubeRaisedState = IsRaisedForBuildingWalls(Position + wallPos + checkDirection - deltaPos);
          bool thisCubeRaisedState = IsRaisedForBuildingWalls(Position + wallPos + checkDirection);

          if (lastCubeRaisedState && !thisCubeRaisedState)
          {
            AddGeometryToMesh(GetMesh(Pillar), wallOffset, Quaternion.Euler(0, placementRotation - 90, 0), false, vertices, uvs, triangles, trianglesWallsOnly);
          }
          else if(!lastCubeRaisedState && thisCubeRaisedState)
          {
            AddGeometryToMesh(GetMesh(Pillar), wallOffset, Quaternion.Euler(0, placementRotation + 90 - 90, 0), false, vertices, uvs, triangles, trianglesWallsOnly);
          }
        }
      }

      // Each cube that exists in the layout gets its own object, even with no geometry. Its mesh
      // belongs to this component and is destroyed by DestroyWallObjects.
      if(BuildSeparateWallObjects)
      {
        var m = new Mesh();
        m.vertices = vertices.ToArray();
        m.uv = uvs.ToArray();
        m.triangles = triangles.ToArray();
        m.RecalculateNormals();

        var go = new GameObject("Wall");
        var meshFilter = go.AddComponent<MeshFilter>();
        var meshRenderer = go.AddComponent<MeshRenderer>();
        meshRenderer.material = SharedMaterial;
        meshFilter.mesh = m;
        go.transform.parent = this.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        m_wallObjects.Add(go);
      }

    }
  }

  /// <summary>
  /// Walks the piece's meshes for the current tier. In low-memory mode it creates static children
  /// that get only the fixed base rotation; translation, rotation and mirror are used only on the
  /// merged-mesh path. A triggered load requests a resource flush.
  /// </summary>
  private void AddGeometryToMesh(BuildingPiece piece, Vector3 translation, Quaternion rotation, bool mirror, List<Vector3> vertices, List<Vector2> uvs, List<int> triangles, List<int> trianglesWallsOnly = null)
  {
    bool triggeredLoad = false;
    foreach (GameObject obj in piece.GetMeshesForTier(DisplayTier, out triggeredLoad, Building != null && !Building.Dead))
    {
      if(obj == null)
      {
        continue;
      }

      Mesh m = GetMesh(obj);
      if(UseGameObjectForStaticMode())
      {
        if(m_needStaticGameObjectsCreated)
        {
          GameObject newObj = new GameObject(obj.name, typeof(MeshRenderer), typeof(MeshFilter));

          newObj.transform.parent = transform;
          newObj.transform.localPosition = Vector3.zero;
          newObj.transform.localRotation = Quaternion.Euler(270, 90, 0);

          MeshFilter meshFilter = newObj.GetComponent<MeshFilter>();
          if (meshFilter != null)
          {
            meshFilter.sharedMesh = m;
          }
          MeshRenderer meshRenderer = newObj.GetComponent<MeshRenderer>();
          if (meshRenderer != null)
          {
            meshRenderer.sharedMaterial = SharedMaterial;
          }

          BundleManager.ReplaceStubTexturesInPrefab(newObj);

          m_staticGameObjects.Add(newObj);
        }
      }
      else
      {
        AddGeometryToMesh(m, translation, rotation, mirror, vertices, uvs, triangles, trianglesWallsOnly);
      }
    }
    if(triggeredLoad)
    {
      DungeonBuildingController.RequestResourceFlush();
    }
  }

  /// <summary>
  /// Each vertex gets the base rotation, then the mirror (x becomes 1 - x, so 0.2 becomes 0.8),
  /// then the given rotation and translation. Indices are shifted by the existing vertex count:
  /// with 40 vertices, (0,1,2) becomes (40,41,42).
  /// </summary>
  private void AddGeometryToMesh(Mesh mesh, Vector3 translation, Quaternion rotation, bool mirror, List<Vector3> vertices, List<Vector2> uvs, List<int> triangles, List<int> trianglesWallsOnly = null)
  {
    if(UseGameObjectForStaticMode())
    {
      return;
    }
    if (mesh != null)
    {
      Quaternion xRot = Quaternion.Euler(270, 90, 0);

      int offset = vertices.Count;
      foreach (Vector3 vertex in mesh.vertices)
      {
        Vector3 newVertex = xRot * vertex;

        if (mirror)
        {
          newVertex.x = 1.0f - newVertex.x;
        }

        vertices.Add(rotation * newVertex + translation);
      }

      foreach (Vector2 uv in mesh.uv)
      {
        uvs.Add(uv);
      }

      if(triangles != null)
      {
        int startIndex = triangles.Count;
        int startIndexWalls = trianglesWallsOnly != null ? trianglesWallsOnly.Count : -1;
        foreach (int triangle in mesh.triangles)
        {
          triangles.Add(offset + triangle);
          if (trianglesWallsOnly != null)
          {
            trianglesWallsOnly.Add(offset + triangle);
          }
        }

        // Mirroring reverses the winding, so the last two indices of each new triangle are
        // swapped, turning (40,41,42) into (40,42,41) and keeping faces pointing the same way.
        if (mirror)
        {
          for (int i = startIndex; i < triangles.Count; i += 3)
          {
            int triangle = triangles[i + 2];
            triangles[i + 2] = triangles[i + 1];
            triangles[i + 1] = triangle;
          }

          if(trianglesWallsOnly != null)
          {
            for (int i = startIndexWalls; i < trianglesWallsOnly.Count; i += 3)
            {
              int triangle = trianglesWallsOnly[i + 2];
              trianglesWallsOnly[i + 2] = trianglesWallsOnly[i + 1];
              trianglesWallsOnly[i + 1] = triangle;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns the sharedMesh of the first MeshFilter in the hierarchy, inactive children included,
  /// or null.
  /// </summary>
  private Mesh GetMesh(GameObject obj)
  {
    if (obj != null)
    {
      MeshFilter[] filters = obj.GetComponentsInChildren<MeshFilter>(true);
      if (filters.Length > 0 && filters[0] != null)
      {
        return filters[0].sharedMesh;
      }
    }

    return null;
  }

  /// <summary>
  /// Copies triangles and UVs and bakes the filter's local scale and position into new vertex
  /// positions; the filter's rotation is not applied.
  /// </summary>
  private ShadowMeshData GetShadowMeshData(GameObject obj)
  {
    if (obj != null)
    {
      MeshFilter[] filters = obj.GetComponentsInChildren<MeshFilter>(true);
      if (filters.Length > 0 && filters[0] != null)
      {
        MeshFilter filter = filters[0];
        Mesh m = filter.sharedMesh;
        ShadowMeshData ret = new ShadowMeshData();
        ret.triangles = m.triangles;
        ret.uv = m.uv;
        Vector3[] verts = new Vector3[m.vertices.Length];
        for(int i = 0; i < m.vertices.Length; ++i)
        {
          verts[i] = Vector3.Scale(m.vertices[i], filter.transform.localScale) + filter.transform.localPosition;
        }
        ret.vertices = verts;
        return ret;
      }
    }

    return null;
  }

  /// <summary>
  /// Treats the first enabled state on the first Animation in the hierarchy as the playing one.
  /// </summary>
  private AnimationState GetPlayingAnimationState(GameObject obj)
  {
    Animation animation = obj.GetComponentInChildren<Animation>();
    if (animation == null)
    {
      return null;
    }

    foreach (AnimationState animState in animation)
    {
      if (animState.enabled)
      {
        return animState;
      }
    }
    return null;
  }

  /// <summary>
  /// Destroys each wall's mesh before its object, because RebuildWall created those meshes and
  /// nothing else frees them.
  /// </summary>
  private void DestroyWallObjects()
  {
    foreach (GameObject wall in m_wallObjects)
    {
      if (wall != null)
      {
        MeshFilter wallFilter = wall.GetComponent<MeshFilter>();
        if (wallFilter != null)
        {
          GameObject.Destroy(wallFilter.sharedMesh);
        }
        GameObject.Destroy(wall);
      }
    }
    m_wallObjects.Clear();
  }

  /// <summary>
  /// GetComponentsInChildren is called without inactive children, so renderers on inactive animated
  /// objects keep their previous enabled state.
  /// </summary>
  private void UpdateShowing()
  {
    foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
    {
      renderer.enabled = m_show;
    }

    foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
    {
      sprite.enabled = m_show;
    }
  }

  /// <summary>
  /// Low-memory static mode applies only to attached buildings that are not traps or doors.
  /// </summary>
  private bool UseGameObjectForStaticMode()
  {
    // set a flag to indicate accepable restrictions for the static renderer

    return (DKQuality.s_lowMemoryMeshes &&
        this.Building != null &&
        !this.Building.IsTrapOrDoor);
  }

  private bool m_debugMode = false;

  private List<Vector3> m_vertices;
  private List<Vector2> m_uvs;
  private List<int> m_triangles;
  private List<int> m_trianglesOnlyWalls;

  private int[] m_trianglesArray = new int[0];
  private int[] m_trianglesOnlyWallsArray = new int[0];

  private Building m_building;
  private IntVector2 m_position;
  private IntVector2 m_footprint;
  private bool m_show = true;
  private bool m_rebuildMesh;

  private float m_debugUpdateTimer;

  private int m_displayTier = 1;
  /// <summary>
  /// Stays null until the first UpdateMesh, so the first build can be told apart from a tier
  /// change.
  /// </summary>
  private int? m_lastMeshUpdateTier = null;

  private Mesh m_mesh;
  private MeshRenderer m_lodMeshRenderer;
  private ShadowMeshData m_shadowMesh;

  private List<GameObject> m_animatedObjects = new List<GameObject>();
  private List<GameObject> m_staticGameObjects = new List<GameObject>();
  private List<GameObject> m_wallObjects = new List<GameObject>();
  /// <summary>
  /// Starts true so the first low-memory build creates the static children.
  /// </summary>
  bool m_needStaticGameObjectsCreated = true;


  public Texture2D Texture;
  public Texture2D TintTexture;

  public TieredTexture2D[] AoTextures;

  public Material ShaderBase;
  /// <summary>
  /// Built per instance by InitializeMaterials and shared by the main renderer, the wall objects
  /// and the static children.
  /// </summary>
  public Material SharedMaterial;

  // The tiered textures will be enabled for targeting purposes. A single shadow
  // Mesh may be needed.
  // ex. part of 1st tier disappears on 2nd tier.
  public TieredBuildingMesh[] ShadowObject;

  // The pillar prefab which is used to fill in gaps on
  // non-uniform edges.
  public GameObject Pillar;

  /// <summary>
  /// Serialized wall type, used only when DisplayTier is above 0.
  /// </summary>
  [SerializeField]
  private BuildingWallType m_wallType;

  // Any pieces that are a part of this building.
  public BuildingPiece[] Pieces;

  // The pieces that makeup the center of the building.
  public BuildingPieceInstance[] CenterPieces;

  /// <summary>
  /// Index i of each array is the i-th cube of RebuildWall's walk along that edge; in debug mode
  /// the array lengths also define Footprint.
  /// </summary>
  public BuildingPieceInstance[] NorthWalls;
  public BuildingPieceInstance[] EastWalls;
  public BuildingPieceInstance[] SouthWalls;
  public BuildingPieceInstance[] WestWalls;

  /// <summary>
  /// Tint colors are picked per DisplayTier for the shared material and for the animated children.
  /// </summary>
  public TieredTintColor[] PrimaryTints;
  public TieredTintColor[] SecondaryTints;
}
