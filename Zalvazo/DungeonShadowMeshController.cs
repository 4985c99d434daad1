/*
 * Builds and keeps one combined shadow mesh for a block of dungeon tiles: wall shadows on flat
 * tiles beside non-flat neighbours, plus the shadow meshes of standing buildings. Initialize
 * copies the layout's cubes, adds the renderer and filter and runs the first Rebuild. Rebuild
 * regenerates the whole mesh from those cubes and the global building list, and runs at most once
 * per frame, with later requests deferred to the next Update. Two triangle lists share one vertex
 * list, so Update can hide building shadows by swapping index arrays when the camera rises above
 * the building LOD height. Nothing runs while low-memory meshes are enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonShadowMeshController : MonoBehaviour {

    private DungeonMeshController m_dungeon;
    private List<DungeonCube> m_cubes;
    /// <summary>
    /// Subtracted from each cube's grid position so vertices are local to this block; e.g. a cube
    /// at (12, 7) with origin (8, 4) is placed at (4, 3).
    /// </summary>
    private IntVector2 m_origin;

    private List<Vector3> m_vertices;
    private List<int> m_triangles;
    /// <summary>
    /// Holds the same wall-shadow triangles as m_triangles; building shadows are never added to it.
    /// </summary>
    private List<int> m_trianglesNoBuildings;
    private List<Vector2> m_uvs;

    private Mesh m_mesh;

    /// <summary>
    /// Set by each completed Rebuild and cleared at the start of Update, which limits rebuilds to
    /// one per frame.
    /// </summary>
    private bool m_builtThisFrame = false;

    /// <summary>
    /// Records a Rebuild call that arrived after a build in the same frame, so Update runs it on
    /// the next frame.
    /// </summary>
    private bool m_rebuildPending = false;

    private bool m_showingBuildings = true;

    private void Update() {
        if (DKQuality.s_lowMemoryMeshes) {
            return;
        }
        // The flag is cleared before the pending rebuild so that rebuild goes through instead of
        // being deferred again.
        m_builtThisFrame = false;
        if (m_rebuildPending) {
            m_rebuildPending = false;
            Rebuild();
        }
        // Only the index array is swapped here; vertices and UVs stay as they are, so toggling
        // costs far less than a Rebuild.
        bool showBuildings = (Camera.main.transform.position.y <= DKQuality.s_buildingLODHeight);
        if (m_mesh != null && showBuildings != m_showingBuildings) {
            m_showingBuildings = showBuildings;
            m_mesh.triangles = (m_showingBuildings ? m_triangles.ToArray() : m_trianglesNoBuildings.ToArray());
            m_mesh.RecalculateNormals();
        }
    }

    public void Initialize(DungeonMeshController dungeon, DungeonLayout layout, int minX, int minY) {
        if (DKQuality.s_lowMemoryMeshes) {
            return;
        }
        m_dungeon = dungeon;
        m_origin = new IntVector2(minX, minY);
        // The cube list is fixed here; Rebuild only walks these cubes.
        m_cubes = new List<DungeonCube>();
        for (int x = 0; x < layout.Width; x++) {
            for (int y = 0; y < layout.Height; y++) {
                m_cubes.Add(layout[x, y]);
            }
        }
        m_vertices = new List<Vector3>();
        m_triangles = new List<int>();
        m_trianglesNoBuildings = new List<int>();
        m_uvs = new List<Vector2>();

        MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();
        mr.material = m_dungeon.ShadowMaterial;
        MeshFilter mf = gameObject.AddComponent<MeshFilter>();
        // This mesh is created here and destroyed in OnDestroy.
        m_mesh = new Mesh();
        mf.sharedMesh = m_mesh;
        Rebuild();
    }

    public void Rebuild() {
        if (DKQuality.s_lowMemoryMeshes) {
            return;
        }
        // A second call in the same frame is deferred, not dropped.
        if (m_builtThisFrame) {
            m_rebuildPending = true;
            return;
        }
        m_vertices.Clear();
        m_triangles.Clear();
        m_trianglesNoBuildings.Clear();
        m_uvs.Clear();

        // Neighbours are looked up through the dungeon by absolute position, so they need not be
        // among this block's cubes.
        foreach (DungeonCube cube in m_cubes) {
            IntVector2 cubePosition = cube.Position - m_origin;
            // Flat tiles receive shadows from neighbouring walls.
            if (cube.IsFlat) {
                // North
                DungeonCube northCube = m_dungeon.GetCube(cube.Position + IntVector2.Down);
                DungeonCube westCube = m_dungeon.GetCube(cube.Position + IntVector2.Left);
                // Wall only appears if it isn't flat tile.
                if (northCube != null && !northCube.IsFlat) {
                    // The 0.05 y offset raises the shadow just above the tile surface.
                    AddShadowToMesh(m_dungeon.WallMeshes.WallShadowSouth, cubePosition.ToVector3() + new Vector3(0, 0.05f, 0));

                    // Cap is only visible if the walls on either side of the corner to which the cap belongs are visible.
                    DungeonCube diagonalCube = m_dungeon.GetCube(cube.Position + IntVector2.Left + IntVector2.Down);
                    if (westCube != null && westCube.IsFlat && diagonalCube != null && diagonalCube.IsFlat) {
                        // The south cap is placed one unit further along -x than the wall shadow.
                        AddShadowToMesh(m_dungeon.WallMeshes.WallShadowSouthCap, cubePosition.ToVector3() + new Vector3(-1, 0.05f, 0));
                    }
                }

                if (westCube != null && !westCube.IsFlat) {
                    AddShadowToMesh(m_dungeon.WallMeshes.WallShadowWest, cubePosition.ToVector3() + new Vector3(0, 0.05f, 0));

                    // Cap is only visible if the walls on either side of the corner to which the cap belongs are visible.
                    DungeonCube diagonalCube = m_dungeon.GetCube(cube.Position + IntVector2.Left + IntVector2.Down);
                    if (northCube != null && northCube.IsFlat && diagonalCube != null && diagonalCube.IsFlat) {
                        // The west cap is placed one unit further along -z instead.
                        AddShadowToMesh(m_dungeon.WallMeshes.WallShadowWestCap, cubePosition.ToVector3() + new Vector3(0, 0.05f, -1));
                    }
                }
            }
        }

        // Building shadows go only into m_triangles, so they disappear whenever
        // m_trianglesNoBuildings is the active index list.
        foreach (Building building in GameManager.Layout.Buildings) {
            if (building == null || building.BuildingMeshController == null) continue;

            if (building.IsMoving || building.Dead) {
                // Technically dead buildings could cast shadows, but they're disintegrating anyway. Skipping for now.
                continue;
            }
            ShadowMeshData mesh = building.BuildingMeshController.ShadowMesh;
            if (mesh != null) {
                // InverseTransformPoint turns the building's world position into this object's
                // local space, where the mesh vertices live.
                AddBuildingShadowToMesh(mesh, transform.InverseTransformPoint(building.BuildingMeshController.transform.position), Quaternion.identity,
                    m_vertices, m_uvs, m_triangles);
            }
        }

        // Clearing first removes the old triangles, so the new vertex array is never checked
        // against stale indices.
        m_mesh.Clear();
        m_mesh.vertices = m_vertices.ToArray();
        m_mesh.triangles = (m_showingBuildings ? m_triangles.ToArray() : m_trianglesNoBuildings.ToArray());
        m_mesh.uv = m_uvs.ToArray();
        m_mesh.RecalculateNormals();
        m_builtThisFrame = true;
    }

    void AddBuildingShadowToMesh(ShadowMeshData mesh, Vector3 translation, Quaternion rotation, List<Vector3> vertices, 
        List<Vector2> uvs, List<int> triangles) {
        if (mesh != null) {
            Quaternion correction = Quaternion.Euler(0f, 0f, 0f);
            // Source indices are offset by the current vertex count so they point at the vertices
            // appended below; e.g. with 40 vertices already present, source index 2 becomes 42.
            int vertexBase = vertices.Count;
            foreach (Vector3 vertex in mesh.vertices) {
                Vector3 corrected = (correction * vertex);
                vertices.Add((rotation * corrected) + translation);
            }
            foreach (Vector2 uv in mesh.uv) {
                uvs.Add(uv);
            }
            foreach (int triangle in mesh.triangles) {
                triangles.Add(vertexBase + triangle);
            }
        }
    }

    void AddShadowToMesh(Mesh shadowGeometry, Vector3 translation) {
        // Rotates the source wall-shadow geometry by 270 degrees about X and 180 about Y before it
        // is translated into place.
        Quaternion correction = Quaternion.Euler(270f, 180f, 0);
        int vertexBase = m_vertices.Count;
        foreach (Vector3 vertex in shadowGeometry.vertices) {
            m_vertices.Add((correction * vertex) + translation);
        }
        foreach (Vector2 uv in shadowGeometry.uv) {
            // Scales UVs into a quarter of the texture on each axis; e.g. (1, 1) becomes (0.25,
            // 0.25).
            Vector2 tiledLookup = new Vector2(uv.x * 0.25f, uv.y * 0.25f);
            m_uvs.Add(tiledLookup);
        }
        foreach (int triangle in shadowGeometry.triangles) {
            // Wall shadows go into both index lists, so they show whether or not buildings are
            // shown.
            m_triangles.Add(vertexBase + triangle);
            m_trianglesNoBuildings.Add(vertexBase + triangle);
        }
    }

    private void OnDestroy() {
        // Destroys the filter and the mesh created in Initialize.
        MeshFilter mf = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
        Destroy(mf);
        Destroy(m_mesh);
    }

}
