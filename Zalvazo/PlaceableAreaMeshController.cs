/*
 * Draws a flat overlay of one-unit quads covering every tile a building could occupy at any valid
 * placement. Initialize must run first, because it creates the filter, the renderer and the mesh
 * that is reused by every build. BuildPlaceableAreaMesh clears that mesh, asks the layout for
 * valid origins and expands each one into the building's footprint, building one quad per covered
 * tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlaceableAreaMeshController : MonoBehaviour {
    private MeshFilter mf;
    private MeshRenderer mr;
    private Mesh m;

    [SerializeField] private float meshHeight = 0.1f;

    public void Initialize() {
        mf = gameObject.AddComponent<MeshFilter>();
        mr = gameObject.AddComponent<MeshRenderer>();
        mr.material = GameManager.DungeonMeshController.GetComponent<DungeonBuildingController>().placeableMeshMaterial;
        m = new Mesh();
    }

    public void BuildPlaceableAreaMesh(TieredBuildingData buildingData, Building swappableBuilding = null) {
        ClearPlaceableAreaMesh();
        List<IntVector2> validSpaces = GameManager.Layout.GetValidSpacesForBuilding(buildingData, swappableBuilding);
        // Tracks tiles already covered, because footprints of nearby valid origins overlap; e.g.
        // two 2x2 footprints at (0,0) and (1,0) give 6 quads, not 8.
        HashSet<IntVector2> builtQuads = new HashSet<IntVector2>();
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        // With no valid spaces the mesh stays cleared, so no overlay shows.
        if (validSpaces.Count == 0) {
            return;
        }
        for (int i = 0; i < validSpaces.Count; i++) {
            for (int j = 0; j < buildingData.size_x; j++) {
                for (int k = 0; k < buildingData.size_y; k++) {
                    IntVector2 position = validSpaces[i] + new IntVector2(j, k);
                    if (builtQuads.Contains(position)) {
                        continue;
                    }
                    BuildQuadAtPosition(position, vertices, triangles, uvs);
                    builtQuads.Add(position);
                }
            }
        }
        m.vertices = vertices.ToArray();
        m.triangles = triangles.ToArray();
        m.uv = uvs.ToArray();
        m.RecalculateBounds();
        m.RecalculateNormals();
        mf.mesh = m;
    }

    public void ClearPlaceableAreaMesh() {
        m.Clear();
    }

    private void BuildQuadAtPosition(IntVector2 position, List<Vector3> vertices, List<int> triangles, List<Vector2> uvs) {
        int vertexStartIndex = vertices.Count;
        // The four corners of the tile at meshHeight, in order: origin, +x, +z, then +x+z.
        vertices.Add(position.ToVector3(meshHeight));
        vertices.Add(position.ToVector3(meshHeight) + new Vector3(1, 0, 0));
        vertices.Add(position.ToVector3(meshHeight) + new Vector3(0, 0, 1));
        vertices.Add(position.ToVector3(meshHeight) + new Vector3(1, 0, 1));
        // The triangles (0,2,1) and (3,1,2) share the diagonal between the +x and +z corners.
        triangles.Add(vertexStartIndex);
        triangles.Add(vertexStartIndex + 2);
        triangles.Add(vertexStartIndex + 1);
        triangles.Add(vertexStartIndex + 3);
        triangles.Add(vertexStartIndex + 1);
        triangles.Add(vertexStartIndex + 2);
        // Each quad maps the full texture.
        uvs.Add(Vector2.zero);
        uvs.Add(Vector2.right);
        uvs.Add(Vector2.up);
        uvs.Add(Vector2.one);
    }

}
