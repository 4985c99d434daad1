/*
 * Builds and keeps the dungeon's terrain mesh: the layout is cut into patches of PatchWidth by
 * PatchHeight cubes, each a DungeonPatchController child, with one DungeonShadowMeshController for
 * the wall shadows. It sets GameManager.DungeonMeshController, passes cube changes (from the
 * layout's CubeStateChanged and from UpdateCube callers) to the patch that holds the cube, and holds
 * the shared meshes, materials, atlas map and lighting settings the patches draw with. The "Reinit"
 * message rebuilds the layout and the patches for a new session; "Teardown" removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonMeshController : MonoBehaviour
{
    [Serializable]
    public class WallMeshSet
    {
        public Mesh[] TunnelWalls = new Mesh[0];
        public Mesh TunnelWallPost;
        public Mesh TunnelWallLantern;
        public Mesh TunnelWallArch;
        public List<Mesh> TunnelWallDecorations = new List<Mesh>();
        public List<Mesh> TunnelFloorDecorations = new List<Mesh>();
        public Mesh TunnelFlatWall;
        public Mesh TunnelFlatFloor;
        public Material TunnelMaterial;
        public Mesh WallShadowSouth;
        public Mesh WallShadowSouthCap;
        public Mesh WallShadowWest;
        public Mesh WallShadowWestCap;
    }

    [Serializable]
    public class WallLightingSettings
    {
        public GameObject LightPrefab;
        /// <summary>Lanterns keep this many cubes from a patch's edges.</summary>
        public int DistanceToEdge = 2;
        /// <summary>Least distance between two lanterns of a patch.</summary>
        public float DistanceFromLight = 4.0f;
        public float LightColorVariation = 0.1f;
        public float LightIntensityVariation = 0.1f;
    }

    /// <summary>
    /// The atlas cells one tile type may be drawn with.
    /// </summary>
    [Serializable]
    public class TileTextureEntry
    {
        public DungeonTileType Type;
        public Rect[] UVRects = new Rect[0];
    }

    public int PatchWidth = 8;
    public int PatchHeight = 8;
    public float ArchChance = 0.2f;
    public float DecorationChance = 0.1f;
    public Material TerrainMaterial;
    public Material ShadowMaterial;
    /// <summary>Material buildings are drawn with instead of their own lit one, when set.</summary>
    public Material BuildingUnlitOverrideShader;
    public WallMeshSet WallMeshes = new WallMeshSet();
    public WallLightingSettings LightingSettings = new WallLightingSettings();
    public TileTextureEntry[] TileTextures = new TileTextureEntry[0];

    private Dictionary<DungeonTileType, List<Rect>> m_tileTextureUVMap;
    private DungeonPatchController[,] m_patches;
    private DungeonShadowMeshController m_shadowMeshController;
    private DungeonLayout m_layout;

    /// <summary>
    /// Atlas cells of each tile type; a type with no cells listed uses the whole texture.
    /// </summary>
    public Dictionary<DungeonTileType, List<Rect>> TileTextureUVMap
    {
        get { return m_tileTextureUVMap; }
    }

    private void Awake()
    {
        GameManager.DungeonMeshController = this;

        m_tileTextureUVMap = new Dictionary<DungeonTileType, List<Rect>>();
        foreach (DungeonTileType type in Enum.GetValues(typeof(DungeonTileType)))
        {
            m_tileTextureUVMap[type] = new List<Rect>();
        }
        foreach (TileTextureEntry entry in TileTextures)
        {
            m_tileTextureUVMap[entry.Type].AddRange(entry.UVRects);
        }
        foreach (List<Rect> rects in m_tileTextureUVMap.Values)
        {
            if (rects.Count == 0)
            {
                rects.Add(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
            }
        }
    }

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        Teardown();
        if (GameManager.DungeonMeshController == this)
        {
            GameManager.DungeonMeshController = null;
        }
    }

    private void Init()
    {
        m_layout = GameManager.Layout;
        if (m_layout == null)
        {
            return;
        }
        m_layout.CubeStateChanged += OnCubeStateChanged;

        GameObject shadowObject = new GameObject("Wall Shadows");
        shadowObject.transform.parent = transform;
        shadowObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_shadowMeshController = shadowObject.AddComponent<DungeonShadowMeshController>();
        m_shadowMeshController.Initialize(this, m_layout, 0, 0);

        int patchesX = (m_layout.Width + PatchWidth - 1) / PatchWidth;
        int patchesY = (m_layout.Height + PatchHeight - 1) / PatchHeight;
        m_patches = new DungeonPatchController[patchesX, patchesY];
        for (int px = 0; px < patchesX; px++)
        {
            for (int py = 0; py < patchesY; py++)
            {
                int minX = px * PatchWidth;
                int minY = py * PatchHeight;
                GameObject patchObject = new GameObject(string.Format("Patch {0}_{1}", px, py));
                patchObject.transform.parent = transform;
                patchObject.transform.localPosition = new Vector3(minX, 0.0f, minY);
                DungeonPatchController patch = patchObject.AddComponent<DungeonPatchController>();
                m_patches[px, py] = patch;
                patch.Initialize(this, m_layout, minX, minY, PatchWidth, PatchHeight, m_shadowMeshController);
            }
        }
    }

    private void Teardown()
    {
        if (m_layout != null)
        {
            m_layout.CubeStateChanged -= OnCubeStateChanged;
            m_layout = null;
        }
        if (m_patches != null)
        {
            foreach (DungeonPatchController patch in m_patches)
            {
                if (patch != null)
                {
                    Destroy(patch.gameObject);
                }
            }
            m_patches = null;
        }
        if (m_shadowMeshController != null)
        {
            Destroy(m_shadowMeshController.gameObject);
            m_shadowMeshController = null;
        }
    }

    /// <summary>
    /// A new session in the loaded scene: the layout is made again from the player's dungeon and
    /// the patches are rebuilt from it.
    /// </summary>
    private void Reinit()
    {
        Teardown();
        DungeonLayoutController layoutController = (DungeonLayoutController)FindObjectOfType(typeof(DungeonLayoutController));
        if (layoutController != null)
        {
            layoutController.BuildLayout();
        }
        Init();
    }

    private void OnCubeStateChanged(DungeonCube cube)
    {
        UpdateCube(cube, true);
    }

    private DungeonPatchController GetPatch(IntVector2 pos)
    {
        if (m_patches == null || pos.x < 0 || pos.y < 0)
        {
            return null;
        }
        int px = pos.x / PatchWidth;
        int py = pos.y / PatchHeight;
        if (px >= m_patches.GetLength(0) || py >= m_patches.GetLength(1))
        {
            return null;
        }
        return m_patches[px, py];
    }

    /// <summary>
    /// The cube at pos, or null outside the dungeon.
    /// </summary>
    public DungeonCube GetCube(IntVector2 pos)
    {
        return m_layout != null ? m_layout[pos] : null;
    }

    public List<DungeonCube> GetSurroundingCubes(IntVector2 pos, bool diagonals = true)
    {
        return m_layout.GetSurroundingCubes(pos, diagonals);
    }

    /// <summary>
    /// Redraws the cube (and, when asked, its neighbours) in the patch that holds it.
    /// </summary>
    public void UpdateCube(DungeonCube cube, bool updateNeighbors)
    {
        if (cube == null)
        {
            return;
        }
        DungeonPatchController patch = GetPatch(cube.Position);
        if (patch != null)
        {
            patch.CubeStateChanged(cube, updateNeighbors);
        }
    }

    public void UpdateCube(IntVector2 pos, bool updateNeighbors)
    {
        UpdateCube(GetCube(pos), updateNeighbors);
    }

    /// <summary>
    /// Replaces a trap's triangles in the patch that holds it.
    /// </summary>
    public void UpdateTrapTriangles(BuildingMeshController bmc)
    {
        DungeonPatchController patch = GetPatch(bmc.Position);
        if (patch != null)
        {
            patch.UpdateTrapTriangles(bmc);
        }
    }

    /// <summary>
    /// Whether a wall post stands on the corner at the low-x, low-y corner of the cube at pos. A
    /// post stands where a visible wall face of one of the four cubes around the corner ends; walls
    /// on the dungeon's outer border are not drawn and give no post.
    /// </summary>
    public bool PostExists(IntVector2 pos)
    {
        if (m_layout == null)
        {
            return false;
        }
        // The cube whose corner this is from each side: the cube's face pairs that end there.
        return HasWall(pos, CubeFace.Front) || HasWall(pos, CubeFace.Left)
            || HasWall(pos + IntVector2.Left, CubeFace.Front) || HasWall(pos + IntVector2.Left, CubeFace.Right)
            || HasWall(pos + IntVector2.Down, CubeFace.Back) || HasWall(pos + IntVector2.Down, CubeFace.Left)
            || HasWall(pos + IntVector2.Left + IntVector2.Down, CubeFace.Right) || HasWall(pos + IntVector2.Left + IntVector2.Down, CubeFace.Back);
    }

    private bool HasWall(IntVector2 cubePos, CubeFace face)
    {
        DungeonCube cube = m_layout[cubePos];
        if (cube == null || !cube.IsFaceVisible(face))
        {
            return false;
        }
        switch (face)
        {
            case CubeFace.Front:
                return cubePos.y > 0;
            case CubeFace.Right:
                return cubePos.x < m_layout.Width - 1;
            case CubeFace.Back:
                return cubePos.y < m_layout.Height - 1;
            case CubeFace.Left:
                return cubePos.x > 0;
            default:
                return false;
        }
    }
}
