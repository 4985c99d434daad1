// Stand-in for the Unity engine: renderer-side types (Mesh, Material, Shader, textures, renderers, Light, ParticleSystem).
// Nothing is drawn; they keep the state the game sets and reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public float mipMapBias;
	}

	public class Shader : Object
	{
		static readonly HashSet<string> s_Keywords = new HashSet<string>();

		/// <summary>
		/// The keyword is only recorded in a set and changes nothing else; in Unity it turns the
		/// keyword on globally for every shader that uses it.
		/// </summary>
		public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			CopyFrom(source);
		}

		void CopyFrom(Material source)
		{
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.CopyFrom(this);
			return copy;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// Any property the game has set, or a blank material's usual ones.
		public bool HasProperty(string propertyName)
		{
			return m_Colors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName)
				|| propertyName == "_Color" || propertyName == "_MainTex";
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Colors[propertyName + "_ST.offset"] = new Color(offset.x, offset.y, 0f, 0f); }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName + "_ST.offset", out c) ? new Vector2(c.r, c.g) : Vector2.zero;
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public int boneIndex1;
		public int boneIndex2;
		public int boneIndex3;
		public float weight0;
		public float weight1;
		public float weight2;
		public float weight3;
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		int[][] m_SubMeshes = new int[][] { new int[0] };

		/// <summary>
		/// These are plain fields, so a read hands back the mesh's own array and writing into its
		/// elements changes the mesh; in Unity each read of these properties returns a copy.
		/// </summary>
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color32[] colors32 = new Color32[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Bounds bounds;

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value ?? new Vector3[0]; }
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Length; }
			set
			{
				int[][] sub = new int[Math.Max(1, value)][];
				for (int i = 0; i < sub.Length; i++) sub[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0];
				m_SubMeshes = sub;
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_SubMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set { m_SubMeshes = new int[][] { value ?? new int[0] }; }
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= m_SubMeshes.Length) subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = triangles ?? new int[0];
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_SubMeshes = new int[][] { new int[0] };
			normals = new Vector3[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors32 = new Color32[0];
			boneWeights = new BoneWeight[0];
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		// Face normals summed per vertex.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			int[] tris = triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = m_Vertices[tris[i]], b = m_Vertices[tris[i + 1]], c = m_Vertices[tris[i + 2]];
				Vector3 face = Vector3.Cross(b - a, c - a);
				n[tris[i]] += face;
				n[tris[i + 1]] += face;
				n[tris[i + 2]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}

		internal override Object CloneAsset()
		{
			Mesh copy = (Mesh)base.CloneAsset();
			copy.m_SubMeshes = (int[][])m_SubMeshes.Clone();
			return copy;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		// The engine gives the filter its own copy the first time mesh is read.
		public Mesh mesh
		{
			get
			{
				// An existing shared mesh is returned as it is, not copied, so changes reach every
				// filter sharing it, and only a missing mesh is made new; in Unity reading mesh
				// instantiates a copy of the shared mesh for this filter.
				if (m_Mesh == null) m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[] { new Material() };
		bool m_OwnsMaterials;

		public bool enabled = true;

		// Visible while enabled on an active object (there is no camera culling here).
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		// Reading material gives this renderer its own instances, as in the engine.
		public Material material
		{
			get { OwnMaterials(); return sharedMaterial; }
			set { sharedMaterial = value; m_OwnsMaterials = true; }
		}

		public Material[] materials
		{
			get { OwnMaterials(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = value ?? new Material[0]; m_OwnsMaterials = true; }
		}

		void OwnMaterials()
		{
			if (m_OwnsMaterials) return;
			m_OwnsMaterials = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) m_Materials[i] = (Material)Instantiate(m_Materials[i]);
		}

		internal override Object CloneAsset()
		{
			Renderer copy = (Renderer)base.CloneAsset();
			copy.m_Materials = (Material[])m_Materials.Clone();
			copy.m_OwnsMaterials = false;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale = 2f;
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	// Plays for its duration on the game clock (unless looping) and shows nothing.
	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		float m_StartTime;

		public float duration = 5f;
		public bool loop = true;

		public bool isPlaying
		{
			get
			{
				if (m_Playing && !loop && Time.time - m_StartTime >= duration) m_Playing = false;
				return m_Playing;
			}
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_StartTime = Time.time;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					if (ps != this) ps.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					if (ps != this) ps.Stop(false);
		}

		/// <summary>
		/// Empty here because no particles are kept; in Unity it removes all live particles of the
		/// system.
		/// </summary>
		public void Clear() { }
	}
}
