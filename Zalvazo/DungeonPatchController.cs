/*
 * Builds and maintains one rectangular patch of the dungeon grid as a single Unity mesh.
 * Initialize copies the patch's cubes from the layout and lays down 24 fixed vertices per cube. It
 * then works out which faces show and uploads the first mesh. Later, state changes only set dirty
 * flags through UpdateCube, SetFaceVisible and SetFaceTexture, and LateUpdate rebuilds at most
 * once per frame. A rebuild either appends fresh wall, post, lantern, arch, decoration and trap
 * geometry after the cube vertices, or only re-emits triangles against offsets stored in the index
 * lookups. Lights, face visibility and UV choices come from a deterministic position hash, so
 * repeated rebuilds give the same layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DungeonPatchController : MonoBehaviour
{
	/// <summary>
	/// Key prefixes for m_vertexIndexLookup, one per kind of extra geometry, so a wall, post,
	/// lantern, arch, decoration or building at the same position each get their own key.
	/// </summary>
	private const string c_BUILDING_VERTEX_INDEX_REF_PREFACE = "b";
	private const string c_WALL_VERTEX_INDEX_REF_PREFACE = "w";
	private const string c_LATERN_WALL_VERTEX_INDEX_REF_PREFACE = "l";
	private const string c_POST_WALL_VERTEX_INDEX_REF_PREFACE = "p";
	private const string c_ARCH_WALL_VERTEX_INDEX_REF_PREFACE = "a";
	private const string c_DECORATION_VERTEX_INDEX_REF_PREFACE = "d";

	/// <summary>
	/// Patch size in cubes after clamping to the layout edge in Initialize, so edge patches can be
	/// smaller than requested.
	/// </summary>
	private int m_width, m_height;
	/// <summary>
	/// Layout coordinate of the patch's lower corner; mesh vertices are local to it, while layout
	/// and light positions add it back.
	/// </summary>
	private IntVector2 m_origin; 
	private DungeonMeshController m_dungeon;
	private DungeonLayout m_layout;
	private List<DungeonCube> m_cubes;
	private Mesh m_mesh;
	
	/// <summary>
	/// Number of vertices owned by the cubes (24 per cube). Everything past this index is extra
	/// geometry that a full rebuild discards and re-adds.
	/// </summary>
	private int m_cubeVertexCount;
	private List<Vector3> m_vertices;
	private List<Vector2> m_uvs;
	private List<int> m_cubeTriangles;
	/// <summary>
	/// One flag per grid corner, (m_width + 1) by (m_height + 1), marking corners that already got
	/// a post during the current wall pass so shared corners are built once.
	/// </summary>
	private bool[,] m_posts;

	/// <summary>
	/// Light objects spawned for lanterns in this patch; they are destroyed and recreated on every
	/// UpdateMesh, and their count caps new lanterns at four.
	/// </summary>
	private List<GameObject> m_lights = new List<GameObject>();
	/// <summary>
	/// Maps a cube's layout position string to the first of its 24 vertices; filled once in
	/// Initialize.
	/// </summary>
	private readonly Dictionary<string, int> m_cubeVertexIndexLookup = new Dictionary<string, int>();
	/// <summary>
	/// Maps a prefixed geometry key to the vertex index where that geometry's vertices start, so a
	/// triangles-only rebuild can re-emit its triangles without re-adding vertices. Cleared on each
	/// full rebuild.
	/// </summary>
	private readonly Dictionary<string, int> m_vertexIndexLookup = new Dictionary<string, int>();
	/// <summary>
	/// Dirty flags consumed in LateUpdate; a full rebuild takes priority over a triangles-only one,
	/// and UpdateMesh clears all three.
	/// </summary>
	private bool m_rebuildMesh = false;
	private bool m_rebuildTriangles = false;
	private bool m_updateUvs = false;

	private DungeonShadowMeshController m_shadowMeshControllerRef;
	/// <summary>
	/// Keyed by BuildingMeshController instance ID; records where each trap or door's triangles sit
	/// in m_cubeTriangles so UpdateTrapTriangles can replace just that slice.
	/// </summary>
	private Dictionary<int, TrapData> m_trapTriangleIndexLookup;

	/// <summary>
	/// Applies pending changes once per frame. UV-only changes upload just the UV array. After a
	/// rebuild this flag is already false because UpdateMesh uploads UVs itself.
	/// </summary>
	public void LateUpdate()
	{
		if (m_rebuildMesh)
		{
			UpdateMesh(BuildGeometryType.BUILD_EVERYTHING);
		}
		else if (m_rebuildTriangles)
		{
			UpdateMesh(BuildGeometryType.BUILD_TRIANGLES);
		}

		if (m_updateUvs)
		{
			m_mesh.uv = m_uvs.ToArray();
			m_updateUvs = false;
		}
	}
	
	/// <summary>
	/// Must be called once before anything else, because every other method uses the lists and mesh
	/// created here. The requested rectangle is clipped to the layout. For example, minX 60 with
	/// width 16 on a 64-wide layout gives maxX 64 and m_width 4.
	/// </summary>
	public void Initialize (DungeonMeshController dungeon, DungeonLayout layout, int minX, int minY, int width, int height, DungeonShadowMeshController shadowMeshController)
	{
		m_dungeon = dungeon;
		m_layout = layout;
		m_shadowMeshControllerRef = shadowMeshController;
		
		int maxX = Mathf.Min(minX + width, layout.Width);
		int maxY = Mathf.Min(minY + height, layout.Height);

		m_width = maxX - minX;
		m_height = maxY - minY;
		m_origin = new IntVector2(minX, minY);
		
		// Setup cube data for this mesh.
		
		m_cubes = new List<DungeonCube>(m_width * m_height);
		m_lights = new List<GameObject>();
		// Cubes are stored column by column (x outer, y inner). Nothing else depends on this
		// order, because vertex offsets are looked up by position.
		for (int x = minX; x < maxX; x++)
		{
			for (int y = minY; y < maxY; y++)
			{
				m_cubes.Add(layout[x, y]);
			}
		}

		m_vertices = new List<Vector3>(m_width * m_height * 8);
		m_uvs = new List<Vector2>(m_vertices.Capacity);
		m_cubeTriangles = new List<int>();
		m_posts = new bool[m_width + 1, m_height + 1];
		m_trapTriangleIndexLookup = new Dictionary<int, TrapData>();
		
		foreach (DungeonCube cube in m_cubes)
		{
			// Corner points of a unit cube in patch-local space: p1 to p4 are the floor corners at
			// height 0, and p5 to p8 the same corners at height 1.
			IntVector2 pos = cube.Position - new IntVector2(minX, minY);
			Vector3 p1 = new Vector3(pos.x + 0, 0, pos.y + 0);
			Vector3 p2 = new Vector3(pos.x + 1, 0, pos.y + 0);
			Vector3 p3 = new Vector3(pos.x + 0, 0, pos.y + 1);
			Vector3 p4 = new Vector3(pos.x + 1, 0, pos.y + 1);

			Vector3 p5 = new Vector3(pos.x + 0, 1, pos.y + 0);
			Vector3 p6 = new Vector3(pos.x + 1, 1, pos.y + 0);
			Vector3 p7 = new Vector3(pos.x + 0, 1, pos.y + 1);
			Vector3 p8 = new Vector3(pos.x + 1, 1, pos.y + 1);

			// Save current index
			m_cubeVertexIndexLookup[cube.Position.ToString()] = m_vertices.Count;
			
			// Bottom.
			m_vertices.Add(p1);
			m_vertices.Add(p2);
			m_vertices.Add(p3);
			m_vertices.Add(p4);

			// Front.
			m_vertices.Add(p1);
			m_vertices.Add(p2);
			m_vertices.Add(p5);
			m_vertices.Add(p6);
			
			// Right.
			m_vertices.Add(p2);
			m_vertices.Add(p4);
			m_vertices.Add(p6);
			m_vertices.Add(p8);
			
			// Back.
			m_vertices.Add(p4);
			m_vertices.Add(p3);
			m_vertices.Add(p8);
			m_vertices.Add(p7);
			
			// Left.
			m_vertices.Add(p3);
			m_vertices.Add(p1);
			m_vertices.Add(p7);
			m_vertices.Add(p5);

			// Top. 
			m_vertices.Add(p5);
			m_vertices.Add(p6);
			m_vertices.Add(p7);
			m_vertices.Add(p8);
			
			// Every face starts with UV (0,0); SetFaceTexture later writes real atlas coordinates
			// into the same slots.
			for (int i = 0; i < 6 * 4; i++)
			{
				m_uvs.Add(new Vector2(0, 0));
			}
		}
		
		// Create the game object.
		var mr = gameObject.AddComponent<MeshRenderer>();
		mr.material = m_dungeon.TerrainMaterial;
		var filter = gameObject.AddComponent<MeshFilter>();
		
		m_mesh = new Mesh();
		m_mesh.subMeshCount = 4;
		m_mesh.vertices = m_vertices.ToArray();
		m_mesh.uv = m_uvs.ToArray();
		
		filter.sharedMesh = m_mesh;

		// Recorded after all cube vertices are added and before any wall or trap geometry, giving
		// the trim point that full rebuilds cut back to.
		m_cubeVertexCount = m_vertices.Count;
		
		// Now update each cube.
		foreach (DungeonCube cube in m_cubes)
		{
			UpdateCube(cube);
		}

		UpdateMesh(BuildGeometryType.BUILD_EVERYTHING);
	}
	
	/// <summary>
	/// Entry point when a cube changes. With updateNeighbors, the surrounding cubes are
	/// re-evaluated through the dungeon controller, since their face visibility depends on this
	/// cube; those cubes may belong to other patches.
	/// </summary>
	public void CubeStateChanged(DungeonCube cube, bool updateNeighbors = false)
	{
		UpdateCube(cube);
		if (updateNeighbors)
		{
			foreach (DungeonCube neighbor in m_dungeon.GetSurroundingCubes(cube.Position, true))
			{
				m_dungeon.UpdateCube(neighbor, false);
			}
		}
	}
	
	/// <summary>
	/// Regenerates the triangle list and uploads the mesh. With BUILD_EVERYTHING, extra vertices
	/// and UVs are cut back to the cube set and re-added. With BUILD_TRIANGLES, vertices stay and
	/// extra geometry is re-referenced only where its key is still in m_vertexIndexLookup.
	/// </summary>
	private void UpdateMesh(BuildGeometryType buildType)
	{
		// clear out the building geometry so we don't create dupes
		if(buildType == BuildGeometryType.BUILD_EVERYTHING)
		{
			m_vertices.RemoveRange(m_cubeVertexCount, m_vertices.Count - m_cubeVertexCount);
			m_uvs.RemoveRange(m_cubeVertexCount, m_uvs.Count - m_cubeVertexCount);
			m_vertexIndexLookup.Clear();
		}

		foreach (GameObject light_go in m_lights)
		{
			UnityEngine.GameObject.Destroy(light_go);
		}
		m_lights.Clear();

		m_cubeTriangles.Clear();
		const int f1 = 1, f2 = 0, f3 = 2, f4 = 3;
		// Two triangles per quad over the face's vertices 0 to 3. For the bottom face this gives
		// (p2, p1, p3) and (p2, p3, p4).
		int[] triangles = new int[] { f1, f2, f3, f1, f3, f4 };
		
		foreach (DungeonCube cube in m_cubes)
		{
			foreach (CubeFace face in Enum.GetValues(typeof(CubeFace)))
			{
				// Start of this face's four vertices. For example, a cube starting at vertex 48
				// has its Right face (value 2) at 56.
				int index = GetCubeVertexIndex(cube) + (int)face * 4;
				
				// Always build bottom and top
				if(DKQuality.s_lowMemoryMeshes || (CubeFace.Bottom == face || CubeFace.Top == face))
				{
					if (cube.IsFaceVisible(face))
					{
						foreach (int tri in triangles)
						{
							m_cubeTriangles.Add(index + tri);
						}
					}
				}

			}
			// Cleared here so the next UpdateCube on this cube can ask for a triangles-only
			// rebuild unless something marks it again.
			cube.VertexRebuildNeeded = false;
		}
		
		// Walls are optional.
		if (!DKQuality.s_lowMemoryMeshes)
		{
			AddWallsToPatchMesh(buildType);
		}
		
		// Traps are general optional.
		AddTrapsToPatchMesh(buildType);
		
		// Clear comes first so the new, possibly shorter, vertex array is not checked against old
		// triangle indices. The patch then ends up as one submesh holding everything.
		m_mesh.Clear();
		m_mesh.subMeshCount = 1;
		m_mesh.vertices = m_vertices.ToArray();
		m_mesh.uv = m_uvs.ToArray();
		m_mesh.SetTriangles(m_cubeTriangles.ToArray(), 0);
		m_mesh.RecalculateNormals();
		// The shadow mesh is rebuilt after the main mesh is uploaded, on every rebuild of either
		// kind.
		m_shadowMeshControllerRef.Rebuild();
		
		m_rebuildMesh = false;
		m_updateUvs = false;
		m_rebuildTriangles = false;
	}
	
	/// <summary>
	/// Adds a building's geometry, centred in its cell by the +0.5 offset. On a full build, its
	/// vertices and UVs are appended and the start index is stored under the key. On a
	/// triangles-only build, that stored start is reused; a missing key yields 0 from
	/// GetVertexIndex. Triangles are always appended offset by that start.
	/// </summary>
	private void AddGeometryToPatchMesh(
		BuildingMeshController bmc,
		string vertexIndexReferenceKey,
		BuildGeometryType buildType
	)
	{
		int vertex_index = 0;
		// Need to add new geometry.
		if(buildType == BuildGeometryType.BUILD_EVERYTHING)
		{
			// save off the index in our lookup dictionary
			m_vertexIndexLookup[vertexIndexReferenceKey] = m_vertices.Count;
			// triangles need to be offset by the existing vertex count
			vertex_index = m_vertices.Count;

			// now add our verticies and UVs
			List<Vector3> verts = bmc.GetVertices();
			List<Vector2> uvs = bmc.GetUVs();
			// When the controller has no cached vertices or UVs, they are fetched again through
			// ForceGetVerticesAndUVs.
			if( verts.Count == 0 || uvs.Count == 0 )
			{
				bmc.ForceGetVerticesAndUVs( out verts, out uvs );
			}
			foreach (Vector3 v in verts)
			{
				m_vertices.Add(v + (bmc.Position - m_origin).ToVector3() + new Vector3(0.5f, 0f, 0.5f) );
			}
			foreach (Vector2 uv in uvs)
			{
				m_uvs.Add(uv);
			}
		}
		else
		{
			// triangles need to be offset by the existing vertex count
			vertex_index = GetVertexIndex(vertexIndexReferenceKey);
		}
		
		// Update the triangles.
		foreach (int tri in bmc.GetTriangles() )
		{
			m_cubeTriangles.Add(vertex_index + tri);
		}
	}
	
	/// <summary>
	/// Same contract as the building overload, for a shared source mesh placed by translation and
	/// rotation in patch space. Vertices are transformed only on full builds, since triangles-only
	/// builds reuse the vertices already in place.
	/// </summary>
	private void AddGeometryToPatchMesh(
		Mesh newGeometry,
		Vector3 translation, 
		Quaternion rotation, 
		string vertexIndexReferenceKey, 
		BuildGeometryType buildType
	)
	{
		int vertex_index = 0;

		// Need to add new geometry.
		if(buildType == BuildGeometryType.BUILD_EVERYTHING)
		{
			// The extra -90 degree turn about X is applied to the source vertices before the given
			// yaw, because rotation * Euler(270,0,0) acts right to left on each vertex.
			rotation *= Quaternion.Euler(270, 0, 0);
			// save off the index in our lookup dictionary
			m_vertexIndexLookup[vertexIndexReferenceKey] = m_vertices.Count;
			// triangles need to be offset by the existing vertex count
			vertex_index = m_vertices.Count;
			// now add our verticies and UVs
			foreach (Vector3 v in newGeometry.vertices)
			{
				m_vertices.Add(rotation * v + translation);
			}
			foreach (Vector2 uv in newGeometry.uv)
			{
				m_uvs.Add(uv);
			}
		}
		else
		{
			// triangles need to be offset by the existing vertex count
			vertex_index = GetVertexIndex(vertexIndexReferenceKey);
		}
		
		// Update the triangles.
		foreach (int tri in newGeometry.triangles)
		{
			m_cubeTriangles.Add(vertex_index + tri);
		}
	}
	
	/// <summary>
	/// Appends every still trap or door building in the patch area (both corners inclusive) and
	/// records each one's slice of m_cubeTriangles. Buildings that are not traps or doors, are
	/// moving, or have no mesh controller are skipped, and the lookup is rebuilt from scratch each
	/// call.
	/// </summary>
	private void AddTrapsToPatchMesh( BuildGeometryType buildType )
	{
		List<Building> buildings = m_layout.GetBuildingsInArea( m_origin, m_origin + new IntVector2(m_width - 1, m_height - 1), false);
		m_trapTriangleIndexLookup.Clear();
		if( buildings != null )
		{
			for( int i = buildings.Count - 1; i >= 0; i-- )
			{
				if( !( buildings[ i ].IsTrapOrDoor ) )
				{
					continue;
				}
				if( buildings[ i ].IsMoving )
				{
					continue;
				}
				
				BuildingMeshController bmc = buildings[i].BuildingMeshController;
				if( bmc == null )
				{
					continue;
				}
				
				int currentTriangleCount = m_cubeTriangles.Count;
				string vertexIndexReferenceKey = c_BUILDING_VERTEX_INDEX_REF_PREFACE + bmc.Position.ToString();
				AddGeometryToPatchMesh( bmc, vertexIndexReferenceKey, buildType );
				// The IntVector2 holds the slice start in x and the index count in y. For example,
				// with 900 indices already present and a 36-index trap, it is (900, 36).
				m_trapTriangleIndexLookup[ bmc.GetInstanceID( ) ] = new TrapData( bmc, new IntVector2( currentTriangleCount, bmc.GetTriangles().Length ) );
			}
		}
	}
	/// <summary>
	/// Re-emits one trap's triangles without a full rebuild. Its old slice is cut out, later slices
	/// shift down, and the new triangles go at the end. For example, with A at (100,30) and B at
	/// (200,60), updating A makes B (170,60) and A (total count, A's new count).
	/// </summary>
	public void UpdateTrapTriangles( BuildingMeshController bmc )
	{
		TrapData triangleData;
		if( !m_trapTriangleIndexLookup.TryGetValue( bmc.GetInstanceID(), out triangleData ) )
		{
			return;
		}
		
		int vectorX = triangleData.Vector.x;
		int vectorY = triangleData.Vector.y;
		
		// Traps not in the lookup (moving or missing when the mesh was last built) returned above,
		// so this removal always uses a recorded slice.
		m_cubeTriangles.RemoveRange( vectorX, vectorY );
		
		// Keys are copied first because the loop removes and reassigns entries, which a live
		// enumeration of the dictionary does not allow.
		List<int> triangleIndexKeys = new List<int>(m_trapTriangleIndexLookup.Keys);
		foreach( int triangleIndexKey in triangleIndexKeys )
		{
			// Entries whose controller reports instance ID 0 are dropped; the others keep their
			// slice and are shifted only if they started after the removed one.
			if( m_trapTriangleIndexLookup[ triangleIndexKey ].Controller.GetInstanceID() == 0 )
			{
				m_trapTriangleIndexLookup.Remove( triangleIndexKey );
			}
			else
			{
				IntVector2 currentVector = m_trapTriangleIndexLookup[ triangleIndexKey ].Vector;
				if( currentVector.x > vectorX )
				{
					m_trapTriangleIndexLookup[ triangleIndexKey ].Vector = new IntVector2( currentVector.x - vectorY, currentVector.y );
				}
			}
		}
		
		int[] triangles = bmc.GetTriangles();
		int newPosition = m_cubeTriangles.Count;
		int newCount = triangles.Length;
		
		string vertexIndexReferenceKey = c_BUILDING_VERTEX_INDEX_REF_PREFACE + bmc.Position.ToString();
		// Uses the vertex start stored by the last full build; the trap's vertices themselves are
		// not re-added here.
		int vertexIndex = GetVertexIndex( vertexIndexReferenceKey );
		foreach( int tri in triangles )
		{
			m_cubeTriangles.Add( tri + vertexIndex );
		}
		
		// TrapData is a class, so assigning through the local reference updates the entry in the
		// dictionary too.
		triangleData.Vector = new IntVector2( newPosition, newCount );
		
		// Only triangles and normals are uploaded; vertices and UVs are left as they are.
		m_mesh.SetTriangles(m_cubeTriangles.ToArray(), 0);
		m_mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Wall pass used outside low-memory mode. For each visible side face away from the layout
	/// border, it places a hashed tunnel wall mesh plus posts at both ends of that edge, then adds
	/// arches and hallway decorations. The post grid is reset first so each corner gets at most one
	/// post per rebuild.
	/// </summary>
	private void AddWallsToPatchMesh(BuildGeometryType buildType)
	{
		for (int x = 0; x < m_width + 1; x++)
		{
			for (int y = 0; y < m_height + 1; y++)
			{
				m_posts[x, y] = false;
			}
		}
		
		const int f1 = 1, f2 = 0, f3 = 2, f4 = 3;
		int[] triangles = new int[] { f1, f2, f3, f1, f3, f4 };
		
		foreach (DungeonCube cube in m_cubes)
		{
			foreach (CubeFace face in Enum.GetValues(typeof(CubeFace)))
			{
				int index = GetCubeVertexIndex(cube) + (int)face * 4;

				// Always build bottom and top
				if(DKQuality.s_lowMemoryMeshes || (CubeFace.Bottom == face || CubeFace.Top == face))
				{
					if (cube.IsFaceVisible(face))
					{
						foreach (int tri in triangles)
						{
							m_cubeTriangles.Add(index + tri);
						}
					}
				}
			}
		}

		foreach (DungeonCube cube in m_cubes)
		{
			IntVector2 position = cube.Position - m_origin;
			
			if (cube.IsFaceVisible(CubeFace.Front))
			{
				// Front walls are skipped on the layout's bottom row; the other sides use the
				// matching border checks against GameManager.Layout.
				if (cube.Position.y > 0)
				{
					string vertexIndexReferenceKey = c_WALL_VERTEX_INDEX_REF_PREFACE + CubeFace.Front + cube.Position.ToString();

					// If we've already modified the mesh for the geometry or we're building everything
					if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
					{
						// The tunnel wall variant is chosen by position hash, so the same edge
						// shows the same variant after every rebuild.
						int wallMeshIndex = CubeHash(cube.Position) % m_dungeon.WallMeshes.TunnelWalls.Length;
						Mesh newGeometry = m_dungeon.WallMeshes.TunnelWalls[wallMeshIndex];

						// Add wall.
						AddGeometryToPatchMesh(
							newGeometry, 
							position.ToVector3(), 
							Quaternion.Euler(0, 90, 0), 
							vertexIndexReferenceKey,
							buildType
						);

						// Add posts.
						AddPostToPatchMesh(position, CubeFace.Front, 0, buildType);
						// Posts are placed at patch-local grid corners. The front edge of cube
						// (x,y) runs from corner (x,y) to (x+1,y), which is why the offsets are 0
						// and Right.
						AddPostToPatchMesh(position + IntVector2.Right, CubeFace.Front, 1, buildType);
					}
					else
					{
						// Reached only in a triangles-only rebuild when no wall was stored for
						// this face: the cube's own flat face quad is textured and emitted
						// instead.
						int faceIndex = GetCubeVertexIndex(cube) + (int)CubeFace.Front * 4;
						foreach (int tri in triangles)
						{
							SetFaceTexture(cube, CubeFace.Front, cube.TileType, TileRotationType.RANDOM);
							m_cubeTriangles.Add(faceIndex + tri);
						}
					}
				}
			}
			
			if (cube.IsFaceVisible(CubeFace.Right))
			{
				if (cube.Position.x < GameManager.Layout.Width - 1) 
				{
					string vertexIndexReferenceKey =  c_WALL_VERTEX_INDEX_REF_PREFACE + CubeFace.Right + cube.Position.ToString();
					// If we've already modified the mesh for the geometry or we're building everything
					if(BuildGeometryType.BUILD_EVERYTHING == buildType ||m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
					{
						int wallMeshIndex = CubeHash(cube.Position, CubeFace.Right) % m_dungeon.WallMeshes.TunnelWalls.Length;
						Mesh geom = m_dungeon.WallMeshes.TunnelWalls[wallMeshIndex];
						
						// Add wall.
						AddGeometryToPatchMesh(
							geom,
							position.ToVector3() + new Vector3(1, 0, 0), 
							Quaternion.Euler(0, 0, 0),
							vertexIndexReferenceKey,
							buildType
						);
						
						// Add posts.
						AddPostToPatchMesh(position + IntVector2.Right, CubeFace.Right, 0, buildType);
						AddPostToPatchMesh(position + new IntVector2(1, 1), CubeFace.Right, 1, buildType);
					}
					else
					{
						int faceIndex = GetCubeVertexIndex(cube) + (int)CubeFace.Right * 4;
						foreach (int tri in triangles)
						{
							SetFaceTexture(cube, CubeFace.Right, cube.TileType, TileRotationType.RANDOM);
							m_cubeTriangles.Add(faceIndex + tri);
						}
					}
				}
			}
			
			if (cube.IsFaceVisible(CubeFace.Back))
			{
				if (cube.Position.y < GameManager.Layout.Height - 1)
				{
					string vertexIndexReferenceKey =  c_WALL_VERTEX_INDEX_REF_PREFACE + CubeFace.Back + cube.Position.ToString();
					// If we've already modified the mesh for the geometry or we're building everything
					if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
					{
						int wallMeshIndex = CubeHash(cube.Position, CubeFace.Back) % m_dungeon.WallMeshes.TunnelWalls.Length;
						Mesh geom = m_dungeon.WallMeshes.TunnelWalls[wallMeshIndex];
						
						// Add wall.
						AddGeometryToPatchMesh(
							geom, 
							position.ToVector3() + new Vector3(1, 0, 1), 
							Quaternion.Euler(0, 270, 0),
							vertexIndexReferenceKey,
							buildType
						);
						
						// Add posts.
						AddPostToPatchMesh(position + new IntVector2(1, 1), CubeFace.Back, 0, buildType);
						AddPostToPatchMesh(position + IntVector2.Up, CubeFace.Back, 1, buildType);
					}
					else
					{
						int faceIndex = GetCubeVertexIndex(cube) + (int)CubeFace.Back * 4;
						
						foreach (int tri in triangles)
						{
							SetFaceTexture(cube, CubeFace.Back, cube.TileType, TileRotationType.RANDOM);
							m_cubeTriangles.Add(faceIndex + tri);
						}
					}
				}
			}
			
			if (cube.IsFaceVisible(CubeFace.Left))
			{
				if (cube.Position.x > 0)
				{
					string vertexIndexReferenceKey =  c_WALL_VERTEX_INDEX_REF_PREFACE + CubeFace.Left + cube.Position.ToString();
					// If we've already modified the mesh for the geometry or we're building everything
					if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
					{
						int wallMeshIndex = CubeHash(cube.Position, CubeFace.Left) % m_dungeon.WallMeshes.TunnelWalls.Length;
						Mesh geom = m_dungeon.WallMeshes.TunnelWalls[wallMeshIndex];
						
						// Add wall.
						AddGeometryToPatchMesh(
							geom, 
							position.ToVector3() + new Vector3(0, 0, 1), 
							Quaternion.Euler(0, 180, 0),
							vertexIndexReferenceKey,
							buildType
						);
						
						// Add posts.
						AddPostToPatchMesh(position + IntVector2.Up, CubeFace.Left, 0, buildType);
						AddPostToPatchMesh(position, CubeFace.Left, 1, buildType);
					}
					else
					{
						int faceIndex = GetCubeVertexIndex(cube) + (int)CubeFace.Left * 4;
						
						foreach (int tri in triangles)
						{
							SetFaceTexture(cube, CubeFace.Left, cube.TileType, TileRotationType.RANDOM);
							m_cubeTriangles.Add(faceIndex + tri);
						}
					}
				}
			}
			AddArchToPatchMesh(cube, buildType);
			AddHallwayDecorationsToPatchMesh(cube, buildType);
		}
	}
	
	/// <summary>
	/// Adds a post at a grid corner once per rebuild, rotated by a hashed multiple of 90 degrees.
	/// It may then add a lantern: the patch must have fewer than four lights, wall lights must be
	/// enabled, the corner must lie at least DistanceToEdge inside the patch, no existing light may
	/// be within DistanceFromLight, and IsLightPlaceable must pass.
	/// </summary>
	private void AddPostToPatchMesh(IntVector2 postPos, CubeFace face, int postNumber, BuildGeometryType buildType)
	{
		if (!m_posts[postPos.x, postPos.y] )
		{
			m_posts[postPos.x, postPos.y] = true;
			
			// Hash modulo 4 picks 0, 90, 180 or 270 degrees.
			float rotation = (CubeHash(postPos, face, postNumber) % 4) * 90;
			string vertexIndexReferenceKey = c_POST_WALL_VERTEX_INDEX_REF_PREFACE + postPos.ToString();
			AddGeometryToPatchMesh(
				m_dungeon.WallMeshes.TunnelWallPost, 
				postPos.ToVector3(), 
				Quaternion.Euler(0, rotation, 0),
				vertexIndexReferenceKey,
				buildType
			);
			
			// Add the lights.
			bool shouldBuildLantern = false;
			if (m_lights.Count < 4 && DKQuality.s_createWallLights)
			{
				if (postPos.x >= m_dungeon.LightingSettings.DistanceToEdge && 
					postPos.x <= m_dungeon.PatchWidth - m_dungeon.LightingSettings.DistanceToEdge &&
					postPos.y >= m_dungeon.LightingSettings.DistanceToEdge && 
					postPos.y <= m_dungeon.PatchHeight - m_dungeon.LightingSettings.DistanceToEdge)
				{
					shouldBuildLantern = true;
				}
				
				if (shouldBuildLantern)
				{
					foreach( GameObject light_go in m_lights )
					{
						// Both sides are compared in layout coordinates: light transforms hold the
						// world position passed at instantiation, and the post is shifted by
						// m_origin here.
						if( Vector3.Distance(light_go.transform.position, ( postPos + m_origin ).ToVector3( ) ) < m_dungeon.LightingSettings.DistanceFromLight )
						{
							shouldBuildLantern = false;
						}
					}
				}
			}
			
			if (shouldBuildLantern && IsLightPlaceable(postPos, face))
			{
				vertexIndexReferenceKey = c_LATERN_WALL_VERTEX_INDEX_REF_PREFACE + postPos.ToString();
				// If we've already modified the mesh for the geometry or we're building everything
				if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
				{
					// Set rotation.
					if (face == CubeFace.Front)
					{
						rotation = 90;
					}
					else if (face == CubeFace.Right)
					{
						rotation = 0;
					}
					else if (face == CubeFace.Back)
					{
						rotation = -90;
					}
					else if (face == CubeFace.Left)
					{
						rotation = -180;
					}
					
					var lightObj = (GameObject)UnityEngine.Object.Instantiate(
						m_dungeon.LightingSettings.LightPrefab, 
						( postPos + m_origin ).ToVector3(), 
						Quaternion.Euler(0, rotation, 0)
					);
					var lightComponent = lightObj.GetComponentInChildren<Light>();
					
					// Perturb the light color and intensity.
					float r = m_dungeon.LightingSettings.LightColorVariation * (((CubeHash(postPos, CubeFace.Top)) % 200) / 100.0f - 1);
					float g = m_dungeon.LightingSettings.LightColorVariation * (((CubeHash(postPos, CubeFace.Bottom)) % 200) / 100.0f - 1);
					float b = m_dungeon.LightingSettings.LightColorVariation * (((CubeHash(postPos, CubeFace.Front)) % 200) / 100.0f - 1);
					lightComponent.color = new Color(lightComponent.color.r * r + lightComponent.color.r, 
													 lightComponent.color.g * g + lightComponent.color.g, 
													 lightComponent.color.b * b + lightComponent.color.b);
					
					float intensity = m_dungeon.LightingSettings.LightIntensityVariation * (((CubeHash(postPos, CubeFace.Back)) % 200) / 100.0f - 1);
					lightComponent.intensity = lightComponent.intensity * intensity + lightComponent.intensity;
					
					// Tracked so the next UpdateMesh destroys it; parenting keeps the world
					// position set above.
					m_lights.Add(lightObj);
					lightObj.transform.parent = gameObject.transform;
					
					AddGeometryToPatchMesh(
						m_dungeon.WallMeshes.TunnelWallLantern, 
						postPos.ToVector3(), 
						Quaternion.Euler(0, rotation, 0),
						vertexIndexReferenceKey,
						buildType
					);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds up to two arches per cube that is neither raised nor reinforced: one along the front
	/// edge and one along the left edge. Each one needs its hash roll to pass, the neighbour across
	/// that edge not to be raised or reinforced, and posts at both ends as reported by
	/// m_dungeon.PostExists.
	/// </summary>
	private void AddArchToPatchMesh(DungeonCube cube, BuildGeometryType buildType)
	{
		if (!cube.IsRaisedOrReinforced)
		{
			// Add arches.
			if (CubeHash(cube.Position, CubeFace.Front, 3) % 100 <= (int)(m_dungeon.ArchChance * 100.0f))
			{
				DungeonCube below = m_dungeon.GetCube(cube.Position + IntVector2.Down);
				if (below == null || !below.IsRaisedOrReinforced)
				{
					if (m_dungeon.PostExists(cube.Position) && m_dungeon.PostExists(cube.Position + IntVector2.Right))
					{
						string vertexIndexReferenceKey = c_ARCH_WALL_VERTEX_INDEX_REF_PREFACE + CubeFace.Front + cube.Position.ToString();
						// If we've already modified the mesh for the geometry or we're building everything
						if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
						{
							AddGeometryToPatchMesh(
								m_dungeon.WallMeshes.TunnelWallArch, 
								(cube.Position - m_origin).ToVector3(), 
								Quaternion.Euler(0, 90, 0),
								vertexIndexReferenceKey,
								buildType
							);
						}
					}
				}
			}
			
			// Add arches.
			if (CubeHash(cube.Position, CubeFace.Left, 3) % 100 <= (int)(m_dungeon.ArchChance * 100.0f))
			{
				DungeonCube back = m_dungeon.GetCube(cube.Position + IntVector2.Left);
				if (back == null || !back.IsRaisedOrReinforced)
				{
					if (m_dungeon.PostExists(cube.Position) && m_dungeon.PostExists(cube.Position + IntVector2.Up))
					{
						string vertexIndexReferenceKey = c_ARCH_WALL_VERTEX_INDEX_REF_PREFACE + CubeFace.Left + cube.Position.ToString();
						// If we've already modified the mesh for the geometry or we're building everything
						if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
						{
							AddGeometryToPatchMesh(
								m_dungeon.WallMeshes.TunnelWallArch, 
								(cube.Position - m_origin).ToVector3(), 
								Quaternion.Euler(0, 0, 0),
								vertexIndexReferenceKey,
								buildType
							);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Places at most one decoration on a flat cube with no building. If any neighbour is not flat,
	/// the wall decoration is tried first, facing the last such neighbour in Left, Up, Right, Down
	/// order. If that roll fails or no wall is adjacent, a floor decoration is tried with its own
	/// hash roll.
	/// </summary>
	private void AddHallwayDecorationsToPatchMesh(DungeonCube cube, BuildGeometryType buildType)
	{
		if (cube.IsFlat && !cube.ContainsBuilding)
		{
			IntVector2[] dirs = new IntVector2[] { IntVector2.Left, IntVector2.Up, IntVector2.Right, IntVector2.Down };
			bool isWallDecoration = false;
			Quaternion rotation = Quaternion.identity;
			Vector3 wallOffset = Vector3.zero;
			for (int i = 0; i < 4; i++)
			{
				IntVector2 dir = dirs[i];
				DungeonCube check = m_dungeon.GetCube(cube.Position + dir);
				if (check != null && !check.IsFlat)
				{
					isWallDecoration = true;
					
					// Index i gives a yaw of 0, 90, 180 or 270 degrees, and the offset moves the
					// mesh origin to the matching cell corner so the decoration sits against that
					// side.
					rotation = Quaternion.Euler(0, 90 * i, 0);
					if (i == 1)
					{
						wallOffset = new Vector3(0, 0, 1);
					}
					else if (i == 2)
					{
						wallOffset = new Vector3(1, 0, 1);
					}
					else if (i == 3)
					{
						wallOffset = new Vector3(1, 0, 0);
					}
					else
					{
						wallOffset = Vector3.zero;
					}
				}
			}

			// Add walls or ceilings.
			if (isWallDecoration && CubeHash(cube.Position, CubeFace.Top) % 100 <= (int)(m_dungeon.DecorationChance * 100.0f))
			{
				// The variant index reuses the Bottom-face hash, while the Top-face hash decides
				// whether the wall decoration appears at all.
				Mesh geom = m_dungeon.WallMeshes.TunnelWallDecorations[CubeHash(cube.Position, CubeFace.Bottom) % m_dungeon.WallMeshes.TunnelWallDecorations.Count];
				// The wall offset is part of the key, so a wall decoration and a floor decoration
				// at the same cube never share a stored vertex start.
				string vertexIndexReferenceKey = c_DECORATION_VERTEX_INDEX_REF_PREFACE + CubeFace.Top + wallOffset.ToString() + cube.Position.ToString();
				// If we've already modified the mesh for the geometry or we're building everything
				if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
				{
					AddGeometryToPatchMesh(
						geom, 
						(cube.Position - m_origin).ToVector3() + wallOffset, 
						rotation,
						vertexIndexReferenceKey,
						buildType
					);
				}
			}
			else if (CubeHash(cube.Position, CubeFace.Bottom) % 100 <= (int)(m_dungeon.DecorationChance * 100.0f))
			{
				Mesh geom = m_dungeon.WallMeshes.TunnelFloorDecorations[CubeHash(cube.Position, CubeFace.Bottom) % m_dungeon.WallMeshes.TunnelFloorDecorations.Count];
				string vertexIndexReferenceKey = c_DECORATION_VERTEX_INDEX_REF_PREFACE + CubeFace.Bottom + wallOffset.ToString() + cube.Position.ToString();
				// If we've already modified the mesh for the geometry or we're building everything
				if(BuildGeometryType.BUILD_EVERYTHING == buildType || m_vertexIndexLookup.ContainsKey(vertexIndexReferenceKey))
				{
					AddGeometryToPatchMesh(
						geom, 
						(cube.Position - m_origin).ToVector3() + new Vector3(0.5f, 0, 0.5f), 
						Quaternion.Euler(0, 0, 0),
						vertexIndexReferenceKey,
						buildType
					);
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a side face to the grid step toward the neighbour it faces, with Front as Down (y - 1),
	/// consistent with the directions passed to UpdateCubeFace. Bottom and Top map to Zero.
	/// </summary>
	private IntVector2 CubeFaceToDirection(CubeFace face)
	{
		if (face == CubeFace.Front)
		{
			return IntVector2.Down;
		}
		if (face == CubeFace.Right)
		{
			return IntVector2.Right;
		}
		if (face == CubeFace.Back)
		{
			return IntVector2.Up;
		}
		if (face == CubeFace.Left)
		{
			return IntVector2.Left;
		}
		return IntVector2.Zero;
	}
	
	/// <summary>
	/// A grid corner touches four cubes; this checks the two on the side of the given face, in
	/// layout coordinates. For example, Front checks the two cubes below the corner. The lantern is
	/// refused if either exists and is not flat; missing cubes do not block it.
	/// </summary>
	private bool IsLightPlaceable(IntVector2 postPos, CubeFace face)
	{
		IntVector2 pos = m_origin + postPos;
		IntVector2[] checkPos = new IntVector2[0];
		if (face == CubeFace.Front)
		{
			checkPos = new IntVector2[] { pos - new IntVector2(1, 1), pos - new IntVector2(0, 1) };
		}
		else if (face == CubeFace.Right)
		{
			checkPos = new IntVector2[] { pos - new IntVector2(0, 1), pos };
		}
		else if (face == CubeFace.Back)
		{
			checkPos = new IntVector2[] { pos, pos - new IntVector2(1, 0) };
		}
		else if (face == CubeFace.Left)
		{
			checkPos = new IntVector2[] { pos - new IntVector2(1, 0), pos - new IntVector2(1, 1) };
		}
		
		foreach (IntVector2 check in checkPos)
		{
			DungeonCube cube = m_dungeon.GetCube(check);
			if (cube != null && !cube.IsFlat)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Recomputes one cube's face visibility and textures. A full rebuild is queued while in build
	/// mode or when the cube asks for vertex rebuilding; otherwise only triangles. Raised cells and
	/// raised-building cells get their side faces from the neighbours. Every other wall type has
	/// all faces hidden except the bottom, which shows only when the type is neither NoWalls nor
	/// None.
	/// </summary>
	private void UpdateCube(DungeonCube cube)
	{
		if(DkUtil.IsCurrentGameState<BuildModeState>() || cube.VertexRebuildNeeded)
		{
			m_rebuildMesh = true;
		}
		else
		{
			m_rebuildTriangles = true;
		}
		
		BuildingWallType cubeType = GetWallType(cube);
		// Applies to cells covered by a raised building and to raised cells with no building wall
		// type; the latter also get a textured ceiling.
		if (cubeType == BuildingWallType.RaisedBuilding || (cube.IsRaised && cubeType == BuildingWallType.None))
		{
			// Remove the bottom.
			SetFaceVisible(cube, CubeFace.Bottom, false);
			if (cubeType == BuildingWallType.RaisedBuilding)
			{
				SetFaceVisible(cube, CubeFace.Top, false);
			}
			else
			{
				// Single floor so always add top.
				SetFaceVisible(cube, CubeFace.Top, true);
				UpdateCubeCeiling(cube);
			}
			
			UpdateCubeFace(cube, CubeFace.Front, IntVector2.Down);
			UpdateCubeFace(cube, CubeFace.Right, IntVector2.Right);
			UpdateCubeFace(cube, CubeFace.Back, IntVector2.Up);
			UpdateCubeFace(cube, CubeFace.Left, IntVector2.Left);
		}
		else
		{
			// Add the bottom.
			if (cubeType == BuildingWallType.NoWalls || cubeType == BuildingWallType.None)
			{
				SetFaceVisible(cube, CubeFace.Bottom, false);
			}
			else
			{
				SetFaceVisible(cube, CubeFace.Bottom, true);
			}
			
			// Units won't be above these so it's safe to hide the top + sides always.
			SetFaceVisible(cube, CubeFace.Right, false);
			SetFaceVisible(cube, CubeFace.Back, false);
			SetFaceVisible(cube, CubeFace.Left, false);
			SetFaceVisible(cube, CubeFace.Front, false);
			SetFaceVisible(cube, CubeFace.Top, false);
			
			SetFaceTexture(cube, CubeFace.Bottom, cube.TileType, TileRotationType.RANDOM);
		}
	}
	
	/// <summary>
	/// Reads the wall type from the cube the dungeon holds at that position, not from the passed
	/// instance. A null cube counts as None, which lets neighbour checks off the map treat the cell
	/// as empty.
	/// </summary>
	private BuildingWallType GetWallType(DungeonCube cube)
	{
		if (cube == null)
		{
			return BuildingWallType.None;
		}
		var tmpCube = m_dungeon.GetCube( cube.Position );
		return tmpCube.BuildingWallType;
	}
	
	private void UpdateCubeCeiling(DungeonCube cube)
	{
		SetFaceTexture(cube, CubeFace.Top, cube.TileType, TileRotationType.RANDOM);
	}
	
	/// <summary>
	/// Sets one side face of a raised cube from its neighbour in the given direction. A
	/// raised-building neighbour, a raised plain neighbour or no neighbour hides the face. A flat
	/// plain neighbour, or a NoWalls or NoWallsOrFloor neighbour, shows it. A None or NoFloor
	/// neighbour shows it only in low-memory mode, using the room-wall LOD texture.
	/// </summary>
	private void UpdateCubeFace(DungeonCube cube, CubeFace face, IntVector2 direction)
	{
		DungeonCube otherCube = m_dungeon.GetCube(cube.Position + direction);
		BuildingWallType otherType = GetWallType(otherCube);
		// If we're in a flat navable are do not create a wall if we have a cube that's part of a raised building
		if( otherCube != null && otherCube.ContainsBuilding && cube.IsFlat && GetWallType(cube) == BuildingWallType.RaisedBuilding )
		{
			SetFaceVisible(cube, face, true);
			if (DKQuality.s_lowMemoryMeshes)
			{
				SetFaceTexture(cube, face, DungeonTileType.DTT_LOD_WALL);
			}
			return;
		}
		
		// Skip existing boxes.
		if (otherCube == null || otherType == BuildingWallType.RaisedBuilding || (otherCube.IsRaised && otherType == BuildingWallType.None))
		{
			// Hide these faces because there's a building there.

			SetFaceVisible(cube, face, false);
		}
		else if ((otherCube.IsFlat && otherType == BuildingWallType.None) || (otherType == BuildingWallType.NoWalls || otherType == BuildingWallType.NoWallsOrFloor))
		{
			// Always show these faces because the player needs to navigate the space.

			SetFaceVisible(cube, face, true);
			if (DKQuality.s_lowMemoryMeshes)
			{
				SetFaceTexture(cube, face, DungeonTileType.DTT_LOD_WALL);
			}
		}
		else if (otherType == BuildingWallType.None || otherType == BuildingWallType.NoFloor)
		{
			// Don't limit walls to specific textures if we're using the low LOD mesh
			// otherwise this would force us to duplicate UVs in mesh due to unity limitations
			if (DKQuality.s_lowMemoryMeshes)
			{
				// Always use the room wall LOD
				SetFaceVisible(cube, face, true);
				SetFaceTexture(cube, face, DungeonTileType.DTT_LOD_ROOM_WALL);
			}
			else
			{
				// Hide these because we're rendering another cube over top of this cube.
				SetFaceVisible(cube, face, false);
			}
		}
	}
	
	private void SetFaceVisible(DungeonCube cube, CubeFace face, bool visible)
	{
		// Any visibility change forces at least a triangles-only rebuild.
		m_rebuildTriangles = true;
		cube.SetFaceVisible(face, visible);
	}
	
	private enum BuildGeometryType
	{
		BUILD_EVERYTHING,
		BUILD_TRIANGLES
	}
	
	private enum TileRotationType
	{
		NONE,
		RANDOM,
	}
	
	/// <summary>
	/// Writes atlas UVs for one face's four vertices. The tile variant and its quarter-turn
	/// rotation both come from the same position and face hash. Each rect edge is pulled in by
	/// 0.0008, so the corners sample just inside the tile.
	/// </summary>
	private void SetFaceTexture(DungeonCube cube, CubeFace face, DungeonTileType type, TileRotationType rotationType = TileRotationType.NONE)
	{
		List<Rect> usedUVRects = m_dungeon.TileTextureUVMap[type];
		// The variant index is hash modulo the number of UV rects registered for this tile type;
		// the lookup needs at least one rect.
		int hash = CubeHash(cube.Position, face) % usedUVRects.Count;
		Rect uvRect = usedUVRects[hash];
		
		float minX = uvRect.xMin + 0.0008f;
		float maxX = uvRect.xMax - 0.0008f;
		float minY = uvRect.yMin + 0.0008f;
		float maxY = uvRect.yMax - 0.0008f;
		Vector2 uv1 = new Vector2(minX, minY);
		Vector2 uv2 = new Vector2(maxX, minY);
		Vector2 uv3 = new Vector2(minX, maxY);
		Vector2 uv4 = new Vector2(maxX, maxY);
		
		int rotation = rotationType == TileRotationType.RANDOM ? CubeHash(cube.Position, face) % 4 : 0;
		// Each case rotates the four corners by a further quarter turn around the rect; case 2
		// swaps both axes.
		if (rotation == 1)
		{
			uv1 = new Vector2(maxX, minY);
			uv2 = new Vector2(maxX, maxY);
			uv3 = new Vector2(minX, minY);
			uv4 = new Vector2(minX, maxY);
		}
		else if (rotation == 2)
		{
			uv1 = new Vector2(maxX, maxY);
			uv2 = new Vector2(minX, maxY);
			uv3 = new Vector2(maxX, minY);
			uv4 = new Vector2(minX, minY);
		}
		else if (rotation == 3)
		{
			uv1 = new Vector2(minX, maxY);
			uv2 = new Vector2(minX, minY);
			uv3 = new Vector2(maxX, maxY);
			uv4 = new Vector2(maxX, minY);
		}
		
		int index = GetCubeVertexIndex(cube) + (int)face * 4;
		// The four UVs follow the face's vertex order from Initialize, so uv1 to uv4 line up with
		// that face's vertices 0 to 3.
		m_uvs[index++] = uv1;
		m_uvs[index++] = uv2;
		m_uvs[index++] = uv3;
		m_uvs[index++] = uv4;
		m_updateUvs = true;
	}

	/// <summary>
	/// Returns the stored vertex start for a geometry key, or 0 when the key has not been stored.
	/// </summary>
	private int GetVertexIndex( string vertexIndexReferenceKey )
	{
		int index = 0;
		if( !(m_vertexIndexLookup.TryGetValue( vertexIndexReferenceKey, out index ) ) )
		{
		}
		return index;
	}
	
	/// <summary>
	/// Returns the first of the cube's 24 vertices, or 0 for a position that is not in this patch.
	/// </summary>
	private int GetCubeVertexIndex(DungeonCube cube)
	{
		int index = 0;
		if( !(m_cubeVertexIndexLookup.TryGetValue(cube.Position.ToString(), out index) ) )
		{
		}
		return index;
	}

	/// <summary>
	/// Deterministic integer mix of position, face and post number: each input is added, then
	/// spread with a left shift of 10 and a right shift of 6. A final shift cascade follows, and
	/// the sign is flipped so callers can take a modulo for indices and percent rolls.
	/// </summary>
	private int CubeHash(IntVector2 pos, CubeFace face = CubeFace.Front, int postNumber = 0)
	{
		int hash = 0;
		int[] hashAddersList = new int[] { pos.x, pos.y, (int)face, postNumber };
		foreach (int hashAdder in hashAddersList)
		{
			hash += hashAdder;
			hash += (hash << 10);
			hash ^= (hash >> 6);
		}
		
		hash += (hash << 3);
		hash ^= (hash >> 11);
		hash += (hash << 15);
		
		if (hash < 0)
		{
			hash = -hash;
		}
		return hash;
	}

	/// <summary>
	/// Removes the MeshFilter and the mesh this component created; the renderer added in Initialize
	/// is left in place.
	/// </summary>
	void OnDestroy()
	{
		MeshFilter filter = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
		GameObject.Destroy(filter);
		GameObject.Destroy(m_mesh);
	}

	/// <summary>
	/// Mutable record of one trap's slice in m_cubeTriangles: Vector.x is the start index and
	/// Vector.y the index count. It is a class so updates through a fetched reference persist in
	/// the lookup.
	/// </summary>
	private class TrapData
	{
		public BuildingMeshController Controller;
		public IntVector2 Vector;

		public TrapData( BuildingMeshController controller, IntVector2 vector )
		{
			Controller = controller;
			Vector = vector;
		}
	}

}
