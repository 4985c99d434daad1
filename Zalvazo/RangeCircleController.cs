/*
 * Draws a dashed range indicator as a mesh in this object's local space. It is either a ring of
 * dashes at radius Range or, in cardinal mode, dashed lanes running from Tile in four directions
 * until they meet a non-flat tile. The mode and tile setters, and any change to Range, the segment
 * sizes or Height noticed in Update, trigger a rebuild, so the mesh is rebuilt at most once per
 * frame. RebuildMesh records the parameters it used, refills the shared vertex, UV and triangle
 * lists through one builder, and copies them into the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class RangeCircleController : MonoBehaviour {

    private MeshFilter m_meshFilter = null;
    private Mesh m_mesh = null;

    private IntVector2 m_tile;
    /// <summary>
    /// Set by Start and by the mode and tile setters; cleared by RebuildMesh.
    /// </summary>
    private bool m_rebuildMesh = false;

    public float Range = 3.0f;
    public float SegmentWidth = 0.2f;
    public float SegmentLength = 0.4f;
    public float Height = 1.35f;
    private SensorMode m_mode = SensorMode.SENSOR_CARDINAL;

    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector2> uvs = new List<Vector2>();
    private List<int> triangles = new List<int>();

    /// <summary>
    /// Values used by the last build; ParamsChanged compares against them so edits to the public
    /// fields trigger a rebuild.
    /// </summary>
    private float m_lastRange;
    private float m_lastSegmentWidth;
    private float m_lastSegmentLength;
    private float m_lastHeight;

    public SensorMode CurrentMode {
        get { return m_mode; }
        set {
            if (m_mode != value) {
                m_mode = value;
                m_rebuildMesh = true;
            }
        }
    }

    public IntVector2 Tile {
        get { return m_tile; }
        set {
            if (m_tile != value) {
                m_tile = value;
                // Only the cardinal mesh depends on the tile, so moving in circular mode needs no
                // rebuild.
                if (CurrentMode == SensorMode.SENSOR_CARDINAL) {
                    m_rebuildMesh = true;
                }
            }
        }
    }

    void Start() {
        // Adds a missing renderer, filter or mesh, so the component also works on a bare
        // GameObject.
        MeshRenderer mr = this.GetComponent<MeshRenderer>();
        if (mr == null) {
            gameObject.AddComponent<MeshRenderer>();
        }
        m_meshFilter = this.GetComponent<MeshFilter>();
        if (m_meshFilter == null) {
            m_meshFilter = gameObject.AddComponent<MeshFilter>();
        }
        m_mesh = m_meshFilter.mesh;
        if (m_mesh == null) {
            m_mesh = new Mesh();
            m_meshFilter.mesh = m_mesh;
        }
        // Forces the first build on the next Update.
        m_rebuildMesh = true;
    }

    void Update() {
        if (m_rebuildMesh || ParamsChanged()) {
            RebuildMesh();
        }
    }

    private bool ParamsChanged() {
        return m_lastRange != Range || m_lastSegmentLength != SegmentLength ||
               m_lastSegmentWidth != SegmentWidth || m_lastHeight != Height;
    }

    void RebuildMesh() {
        m_rebuildMesh = false;

        m_lastRange = Range;
        m_lastSegmentWidth = SegmentWidth;
        m_lastSegmentLength = SegmentLength;
        m_lastHeight = Height;

        vertices.Clear();
        uvs.Clear();
        triangles.Clear();
        // A mode with no case here leaves the lists empty, so the mesh ends up cleared.
        switch(CurrentMode) {
            case SensorMode.SENSOR_STANDARD:
                BuildCircularMesh();
                break;
            case SensorMode.SENSOR_CARDINAL:
                BuildCardinalMesh();
                break;
        }

        m_mesh.Clear();
        // Vertices are assigned before triangles so that the indices refer to existing vertices.
        m_mesh.vertices = vertices.ToArray();
        m_mesh.uv = uvs.ToArray();
        m_mesh.triangles = triangles.ToArray();

    }

    void BuildCircularMesh() {
        float circumference = 2 * Mathf.PI * Range;
        float segmentCount = circumference / SegmentLength;
        // Rounds half the estimated count and doubles it so dashes and gaps pair up; e.g. Range 3
        // and SegmentLength 0.4 give about 47.1 segments, 24 pairs, and so 48 slots of 7.5
        // degrees.
        int actualCount = Mathf.RoundToInt(segmentCount/2) * 2;          // Make it an even number.

        float angle = 360.0f / actualCount;

        int currentVertex = 0;

        // Steps by two: each even slot is a dash and the odd slot after it is left as a gap.
        for (int i = 0; i < actualCount; i += 2) {
            float angle1 = i * angle;
            float angle2 = (i + 1) * angle;

            // Each dash is a quad straddling the radius by half of SegmentWidth on each side; e.g.
            // from 2.9 to 3.1 with the default values.
            vertices.Add(Quaternion.Euler(0, angle1, 0) * new Vector3(0, Height, Range - (SegmentWidth / 2)));
            vertices.Add(Quaternion.Euler(0, angle1, 0) * new Vector3(0, Height, Range + (SegmentWidth / 2)));
            vertices.Add(Quaternion.Euler(0, angle2, 0) * new Vector3(0, Height, Range + (SegmentWidth / 2)));
            vertices.Add(Quaternion.Euler(0, angle2, 0) * new Vector3(0, Height, Range - (SegmentWidth / 2)));

            uvs.Add(new Vector2(0, 0));
            uvs.Add(new Vector2(0, 1));
            uvs.Add(new Vector2(1, 1));
            uvs.Add(new Vector2(1, 0));

            // With vertex order inner-start, outer-start, outer-end, inner-end, the two triangles
            // split the quad along the first-to-third diagonal.
            triangles.Add(currentVertex + 0);
            triangles.Add(currentVertex + 1);
            triangles.Add(currentVertex + 2);

            triangles.Add(currentVertex + 2);
            triangles.Add(currentVertex + 3);
            triangles.Add(currentVertex + 0);

            currentVertex += 4;
        }
    }

    void BuildCardinalMesh() {

        // Each call pairs a grid step with the Y rotation applied to the same locally built lane
        // geometry.
        BuildDirectionalMesh(IntVector2.Up, 0);
        BuildDirectionalMesh(IntVector2.Right, 90);
        BuildDirectionalMesh(IntVector2.Down, 180);
        BuildDirectionalMesh(IntVector2.Left, 270);
    }

    void BuildDirectionalMesh(IntVector2 tileDiff, float rotation) {

        int visibleDistance = 0;
        // Counts consecutive flat tiles outward from the neighbour of Tile, stopping at the first
        // missing or non-flat cube.
        for (DungeonCube cube = GameManager.Layout[Tile + tileDiff]; cube != null && cube.IsFlat; cube = GameManager.Layout[cube.Position + tileDiff]) {
            visibleDistance++;
        }

        // The lane length in tiles is the smaller of the rounded Range and the visible run; e.g.
        // Range 3 gives RoundToInt(2.5), which Unity rounds to the even 2, so even a longer
        // corridor shows only 2 tiles.
        int range = Mathf.Min(Mathf.RoundToInt(Range - 0.5f), visibleDistance);

        // Starts from the current count because all four directions append to the same lists; each
        // tile i then gets two dashes, running from z = 1 + i to 1.5 + i and centred on x = -0.5
        // and x = 0.5.
        int vertexStartIndex = vertices.Count;

        // Go as far as range says, or until we hit an obstacle.
        for (int i = 0; i < range; i++) {
            // Left line
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(-0.5f - (SegmentWidth/2.0f),  Height,  1 + i));
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(-0.5f - (SegmentWidth/2.0f),  Height,  1.5f + i));
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(-0.5f + (SegmentWidth/2.0f),  Height,  1.5f + i));
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(-0.5f + (SegmentWidth/2.0f),  Height,  1 + i));

            uvs.Add(new Vector2(0, 1));
            uvs.Add(new Vector2(1, 1));
            uvs.Add(new Vector2(1, 0));
            uvs.Add(new Vector2(0, 0));

            triangles.Add(vertexStartIndex + 0);
            triangles.Add(vertexStartIndex + 1);
            triangles.Add(vertexStartIndex + 2);

            triangles.Add(vertexStartIndex + 2);
            triangles.Add(vertexStartIndex + 3);
            triangles.Add(vertexStartIndex + 0);

            // Moves past the four vertices just added so the right dash's indices start after
            // them.
            vertexStartIndex += 4;

            // Right line
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(0.5f - (SegmentWidth/2),  Height,  1 + i));
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(0.5f - (SegmentWidth/2),  Height,  1.5f + i));
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(0.5f + (SegmentWidth/2),  Height,  1.5f + i));
            vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(0.5f + (SegmentWidth/2),  Height,  1 + i));

            uvs.Add(new Vector2(1, 0));
            uvs.Add(new Vector2(0, 0));
            uvs.Add(new Vector2(0, 1));
            uvs.Add(new Vector2(1, 1));

            triangles.Add(vertexStartIndex + 0);
            triangles.Add(vertexStartIndex + 1);
            triangles.Add(vertexStartIndex + 2);

            triangles.Add(vertexStartIndex + 2);
            triangles.Add(vertexStartIndex + 3);
            triangles.Add(vertexStartIndex + 0);

            vertexStartIndex += 4;
        }

        // Cap on end.
        vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(-0.166f,  Height,  0.5f + range));
        vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(-0.166f,  Height,  0.5f + range + SegmentWidth));
        vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(0.166f,  Height,  0.5f + range + SegmentWidth));
        vertices.Add(Quaternion.Euler(0, rotation, 0) * new Vector3(0.166f,  Height,  0.5f + range));

        // The cap spans x from -0.166 to 0.166 and SegmentWidth along z from 0.5 + range; with
        // range 0 it is the only geometry drawn for that direction.
        uvs.Add(new Vector2(0, 0));
        uvs.Add(new Vector2(0, 1));
        uvs.Add(new Vector2(1, 1));
        uvs.Add(new Vector2(1, 0));

        triangles.Add(vertexStartIndex + 0);
        triangles.Add(vertexStartIndex + 1);
        triangles.Add(vertexStartIndex + 2);

        triangles.Add(vertexStartIndex + 2);
        triangles.Add(vertexStartIndex + 3);
        triangles.Add(vertexStartIndex + 0);

    }

}
