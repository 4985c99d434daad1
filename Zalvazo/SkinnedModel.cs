/*
 * Stores a skinned model as one or more sub-meshes, each limited to a small set of bones.
 * SetModels takes one SkinnedMeshRenderer per tier, concatenates their vertices into a shared bone
 * index space, and keeps cumulative triangle counts per tier. SplitSkinnedMeshes then groups
 * triangles by the bones they use, greedily merges groups up to 23 bones, and builds a ModelData
 * for each group with bone slots local to that group. The SetStaticMeshData overloads turn each
 * ModelData into a Mesh for a MeshFilter at a single tier or a chosen mix of tiers. Skinning data
 * is packed into uv2 (two weights) and vertex colours (bone slots).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkinnedModel : ScriptableObject
{
	[Serializable]
	public class ModelData
	{
		/// <summary>
		/// Compares tier arrays element by element, so equal contents share one cache entry.
		/// </summary>
		private class DisplayTierArrayComparer : IEqualityComparer<int[]>
		{
			public bool Equals(int[] a, int[] b)
			{
				if (a.Length != b.Length)
				{
					return false;
				}
				for (int i = 0; i < a.Length; i++)
				{
					if (a[i] != b[i])
					{
						return false;
					}
				}
				return true;
			}

			public int GetHashCode(int[] a)
			{
				if (a.Length == 0)
				{
					return 0;
				}
				// XOR of all elements, so arrays with the same values in another order get the
				// same hash; Equals still tells them apart.
				int hash = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					hash ^= a[i];
				}
				return hash;
			}
		}

		public Vector3[] Positions;

		public Vector3[] Normals;

		public Vector2[] Uvs;

		/// <summary>
		/// Weights of the first two bones; the third is 1 minus these two.
		/// </summary>
		public Vector2[] Weights;

		/// <summary>
		/// Bone slots in r, g and b, each an index into Bones.
		/// </summary>
		public Color32[] Indices;

		public int[] Triangles;

		/// <summary>
		/// Cumulative index counts, e.g. {30,60,90} means tier 0 uses indices 0-29, tier 1 uses
		/// 30-59 and tier 2 uses 60-89.
		/// </summary>
		public int[] TrianglesLengthByTier;

		/// <summary>
		/// Maps each local bone slot to a bone index in the shared skeleton.
		/// </summary>
		public int[] Bones;

		private List<int[]> m_cachedTriLists;

		/// <summary>
		/// Keyed by the contents of the display tier array.
		/// </summary>
		private Dictionary<int[], int[]> m_cachedTriListsComp = new Dictionary<int[], int[]>(new DisplayTierArrayComparer());

		/// <summary>
		/// Returns the prefix up to this tier's cumulative count, so tier index 1 with {30,60,90}
		/// copies the first 60 indices, which covers tiers 0 and 1. The result is cached per index.
		/// </summary>
		public int[] GetTrianglesAtTier(int tier)
		{
			EnsureCacheExists();
			int[] tierTriangles = m_cachedTriLists[tier];
			if (tierTriangles != null)
			{
				return tierTriangles;
			}
			int length = TrianglesLengthByTier[tier];
			tierTriangles = new int[length];
			Array.Copy(Triangles, tierTriangles, length);
			m_cachedTriLists[tier] = tierTriangles;
			return tierTriangles;
		}

		/// <summary>
		/// Display tiers are 1-based and each one selects only its own slice. With {30,60,90}, the
		/// array {1,3} yields indices 0-29 and 60-89. Tiers beyond the stored count are skipped.
		/// </summary>
		public int[] GetTrianglesAtTier(int[] displayTierArray)
		{
			int[] tierTriangles = null;
			if (m_cachedTriListsComp.TryGetValue(displayTierArray, out tierTriangles))
			{
				return tierTriangles;
			}
			List<int> selectedTriangles = new List<int>();
			foreach (int displayTier in displayTierArray)
			{
				int tierIndex = displayTier - 1;
				if (tierIndex >= TrianglesLengthByTier.Length)
				{
					continue;
				}
				int start = ((tierIndex - 1 < 0) ? 0 : TrianglesLengthByTier[tierIndex - 1]);
				int end = TrianglesLengthByTier[tierIndex];
				for (int j = start; j < end; j++)
				{
					selectedTriangles.Add(Triangles[j]);
				}
			}
			tierTriangles = selectedTriangles.ToArray();
			m_cachedTriListsComp[displayTierArray] = tierTriangles;
			return tierTriangles;
		}

		private void EnsureCacheExists()
		{
			// The cache is built lazily with one null slot per tier.
			if (m_cachedTriLists != null)
			{
				return;
			}
			m_cachedTriLists = new List<int[]>();
			for (int i = 0; i < TrianglesLengthByTier.Length; i++)
			{
				m_cachedTriLists.Add(null);
			}
		}
	}

	/// <summary>
	/// One bone's influence on a vertex; only positive weights are recorded.
	/// </summary>
	private class BoneInteraction
	{
		public byte index;

		public float weight;
	}

	/// <summary>
	/// Set of shared-skeleton bone indices. Contains, MergedSize and Merge walk both lists in
	/// order, so both sets must be sorted first.
	/// </summary>
	private class BoneSet
	{
		private List<byte> bones;

		public int Size => bones.Count;

		public BoneSet()
		{
			bones = new List<byte>();
		}

		public void AddUnique(byte bone)
		{
			if (!bones.Contains(bone))
			{
				bones.Add(bone);
			}
		}

		public void Sort()
		{
			bones.Sort();
		}

		/// <summary>
		/// Subset test in one pass, e.g. {2,5,9} contains {5,9} but not {5,7}, because the walk
		/// stops at 9, which is not 7.
		/// </summary>
		public bool Contains(BoneSet boneSet)
		{
			int ownIndex = 0;
			for (int i = 0; i < boneSet.Size; i++)
			{
				while (ownIndex < Size && GetAt(ownIndex) < boneSet.GetAt(i))
				{
					ownIndex++;
				}
				if (ownIndex == Size || GetAt(ownIndex) != boneSet.GetAt(i))
				{
					return false;
				}
				ownIndex++;
			}
			return true;
		}

		public byte GetAt(int index)
		{
			return bones[index];
		}

		public bool ContainsBone(byte boneIndex)
		{
			return bones.Contains(boneIndex);
		}

		/// <summary>
		/// Gives the local slot of a bone within this set.
		/// </summary>
		public byte FindBone(byte boneIndex)
		{
			return (byte)bones.IndexOf(boneIndex);
		}

		/// <summary>
		/// Size of the union without building it, e.g. {2,5,9} with {5,7} gives 4.
		/// </summary>
		public int MergedSize(BoneSet boneSet)
		{
			int ownIndex = 0;
			int otherIndex = 0;
			int mergedSize = Size;
			while (otherIndex < boneSet.Size)
			{
				while (ownIndex < Size && GetAt(ownIndex) < boneSet.GetAt(otherIndex))
				{
					ownIndex++;
				}
				if (ownIndex == Size || GetAt(ownIndex) != boneSet.GetAt(otherIndex))
				{
					mergedSize++;
				}
				otherIndex++;
			}
			return mergedSize;
		}

		/// <summary>
		/// Inserts missing bones at their sorted position so the list stays sorted.
		/// </summary>
		public void Merge(BoneSet boneSet)
		{
			int ownIndex = 0;
			for (int i = 0; i < boneSet.Size; i++)
			{
				while (ownIndex < Size && GetAt(ownIndex) < boneSet.GetAt(i))
				{
					ownIndex++;
				}
				if (ownIndex == Size || GetAt(ownIndex) != boneSet.GetAt(i))
				{
					bones.Insert(ownIndex, boneSet.GetAt(i));
					ownIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Meshes per tier built by the first SetStaticMeshData overload; not serialized, so the cache
	/// lives only in memory.
	/// </summary>
	[NonSerialized]
	private Dictionary<int, Mesh[]> m_sharedMeshesPerTier = new Dictionary<int, Mesh[]>();

	public Matrix4x4[] InverseBindPoses;

	public ModelData[] m_modelDatas;

	public int NumTiers
	{
		get
		{
			// All ModelData entries hold one count per source renderer, so the first one stands
			// for all.
			if (m_modelDatas == null || m_modelDatas[0] == null)
			{
				return 0;
			}
			return m_modelDatas[0].TrianglesLengthByTier.Length;
		}
	}

	/// <summary>
	/// Renderer i supplies tier i. remapArrays[i, b] maps that renderer's bone b to a shared index,
	/// kept as a byte. Only the first two weights and four bone indices are read here.
	/// </summary>
	public void SetModels(SkinnedMeshRenderer[] meshRenderers, int[,] remapArrays)
	{
		List<Vector3> positions = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<Vector2> weights = new List<Vector2>();
		List<Color32> indices = new List<Color32>();
		List<int> triangles = new List<int>();
		List<int> triangleLengths = new List<int>();
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			if (meshRenderers[i] != null)
			{
				Mesh sharedMesh = meshRenderers[i].sharedMesh;
				if (sharedMesh != null)
				{
					int vertexOffset = positions.Count;
					positions.AddRange(sharedMesh.vertices);
					normals.AddRange(sharedMesh.normals);
					uvs.AddRange(sharedMesh.uv);
					for (int j = 0; j < sharedMesh.boneWeights.Length; j++)
					{
						Vector4 weight = new Vector2(sharedMesh.boneWeights[j].weight0, sharedMesh.boneWeights[j].weight1);
						weights.Add(weight);
						Color32 boneIndices = new Color32((byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex0] & 0xFF), (byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex1] & 0xFF), (byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex2] & 0xFF), (byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex3] & 0xFF));
						indices.Add(boneIndices);
					}
					for (int k = 0; k < sharedMesh.triangles.Length; k++)
					{
						triangles.Add(vertexOffset + sharedMesh.triangles[k]);
					}
				}
			}
			// Appended even for a null renderer, which then adds an empty tier.
			triangleLengths.Add(triangles.Count);
		}
		m_modelDatas = SplitSkinnedMeshes(positions, normals, uvs, weights, indices, triangles, triangleLengths);
	}

	public void SetStaticMeshData(MeshFilter[] meshes, int tier)
	{
		Mesh[] tierMeshes = null;
		// The meshes for a tier are built once and then shared by every caller. The meshes array
		// needs at least one entry per ModelData.
		m_sharedMeshesPerTier.TryGetValue(tier, out tierMeshes);
		if (tierMeshes == null)
		{
			tierMeshes = new Mesh[m_modelDatas.Length];
			for (int i = 0; i < tierMeshes.Length; i++)
			{
				tierMeshes[i] = new Mesh();
				if (tierMeshes[i] != null && m_modelDatas[i] != null)
				{
					tierMeshes[i].vertices = m_modelDatas[i].Positions;
					tierMeshes[i].normals = m_modelDatas[i].Normals;
					tierMeshes[i].uv = m_modelDatas[i].Uvs;
					tierMeshes[i].uv2 = m_modelDatas[i].Weights;
					tierMeshes[i].colors32 = m_modelDatas[i].Indices;
					tierMeshes[i].triangles = m_modelDatas[i].GetTrianglesAtTier(tier);
				}
			}
			m_sharedMeshesPerTier.Add(tier, tierMeshes);
		}
		for (int j = 0; j < tierMeshes.Length; j++)
		{
			if (meshes[j] != null && tierMeshes[j] != null)
			{
				meshes[j].sharedMesh = tierMeshes[j];
			}
		}
	}

	/// <summary>
	/// Writes into each filter's own mesh, creating one if missing, rather than using the shared
	/// per-tier cache.
	/// </summary>
	public void SetStaticMeshData(MeshFilter[] meshes, int[] displayTierArray)
	{
		for (int i = 0; i < meshes.Length; i++)
		{
			if (!(meshes[i] != null) || !(m_modelDatas[i] != null))
			{
				continue;
			}
			if (meshes[i].sharedMesh == null)
			{
				meshes[i].sharedMesh = new Mesh();
			}
			meshes[i].sharedMesh.vertices = m_modelDatas[i].Positions;
			meshes[i].sharedMesh.normals = m_modelDatas[i].Normals;
			meshes[i].sharedMesh.uv = m_modelDatas[i].Uvs;
			meshes[i].sharedMesh.uv2 = m_modelDatas[i].Weights;
			meshes[i].sharedMesh.colors32 = m_modelDatas[i].Indices;
			meshes[i].sharedMesh.triangles = m_modelDatas[i].GetTrianglesAtTier(displayTierArray);
		}
	}

	/// <summary>
	/// Splits the merged geometry into sub-meshes whose vertices reference at most 23 distinct
	/// bones when the triangles allow it.
	/// </summary>
	private ModelData[] SplitSkinnedMeshes(List<Vector3> positions, List<Vector3> normals, List<Vector2> uvs, List<Vector2> weights, List<Color32> indices, List<int> triangles, List<int> triangleLengths)
	{
		int vertexCount = positions.Count;
		List<BoneInteraction>[] vertexBones = new List<BoneInteraction>[vertexCount];
		for (int i = 0; i < vertexCount; i++)
		{
			vertexBones[i] = new List<BoneInteraction>();
			float firstWeight = weights[i].x;
			if (firstWeight > 0f)
			{
				BoneInteraction firstBone = new BoneInteraction();
				firstBone.index = indices[i].r;
				firstBone.weight = firstWeight;
				vertexBones[i].Add(firstBone);
			}
			float secondWeight = weights[i].y;
			if (secondWeight > 0f)
			{
				BoneInteraction secondBone = new BoneInteraction();
				secondBone.index = indices[i].g;
				secondBone.weight = secondWeight;
				vertexBones[i].Add(secondBone);
			}
			// The third influence is whatever weight the first two leave over.
			float thirdWeight = 1f - firstWeight - secondWeight;
			if (thirdWeight > 0f)
			{
				BoneInteraction thirdBone = new BoneInteraction();
				thirdBone.index = indices[i].b;
				thirdBone.weight = thirdWeight;
				vertexBones[i].Add(thirdBone);
			}
		}
		// Each triangle's bone set is added unless a kept set already contains it; kept sets it
		// contains are dropped, so only maximal sets remain.
		List<BoneSet> boneSets = new List<BoneSet>();
		int triangleStart = 0;
		foreach (int triangleLength in triangleLengths)
		{
			for (; triangleStart < triangleLength; triangleStart += 3)
			{
				BoneSet boneSet = new BoneSet();
				foreach (BoneInteraction interaction in vertexBones[triangles[triangleStart]])
				{
					boneSet.AddUnique(interaction.index);
				}
				foreach (BoneInteraction interaction in vertexBones[triangles[triangleStart + 1]])
				{
					boneSet.AddUnique(interaction.index);
				}
				foreach (BoneInteraction interaction in vertexBones[triangles[triangleStart + 2]])
				{
					boneSet.AddUnique(interaction.index);
				}
				// Sorting is needed before the ordered Contains checks below.
				boneSet.Sort();
				for (int j = 0; j < boneSets.Count; j++)
				{
					if (boneSets[j].Contains(boneSet))
					{
						boneSet = null;
						break;
					}
					if (boneSet.Contains(boneSets[j]))
					{
						boneSets.RemoveAt(j);
						j--;
					}
				}
				if (boneSet != null)
				{
					boneSets.Add(boneSet);
				}
			}
		}
		// Greedy merging: each pass joins the pair whose union stays within 23 bones and shares
		// the most bones, then removes sets the result contains. It stops when no pair fits.
		while (true)
		{
			int bestFirst = 0;
			int bestSecond = 0;
			int bestShared = -1;
			for (int k = 0; k < boneSets.Count; k++)
			{
				for (int l = k + 1; l < boneSets.Count; l++)
				{
					int mergedSize = boneSets[k].MergedSize(boneSets[l]);
					if (mergedSize <= 23)
					{
						int sharedCount = boneSets[k].Size + boneSets[l].Size - mergedSize;
						if (sharedCount > bestShared)
						{
							bestFirst = k;
							bestSecond = l;
							bestShared = sharedCount;
						}
					}
				}
			}
			if (bestShared < 0)
			{
				break;
			}
			boneSets[bestFirst].Merge(boneSets[bestSecond]);
			boneSets.RemoveAt(bestSecond);
			// bestSecond is always above bestFirst, so removing it leaves bestFirst pointing at
			// the merged set.
			BoneSet mergedSet = boneSets[bestFirst];
			for (int m = 0; m < boneSets.Count; m++)
			{
				// The index is looked up again each time because earlier removals shift the merged
				// set's position.
				if (m == boneSets.IndexOf(mergedSet))
				{
					continue;
				}
				if (mergedSet.Contains(boneSets[m]))
				{
					boneSets.RemoveAt(m);
					m--;
				}
			}
		}
		// Each final set contains the bone set of every triangle it grew from, so each triangle is
		// claimed by the first set that covers all its corners.
		ModelData[] modelDatas = new ModelData[boneSets.Count];
		int triangleCount = triangles.Count / 3;
		bool[] assigned = new bool[triangleCount];
		for (int n = 0; n < boneSets.Count; n++)
		{
			ModelData modelData = new ModelData();
			modelDatas[n] = modelData;
			List<Vector3> subPositions = new List<Vector3>();
			List<Vector3> subNormals = new List<Vector3>();
			List<Vector2> subUvs = new List<Vector2>();
			List<Vector2> subWeights = new List<Vector2>();
			List<Color32> subIndices = new List<Color32>();
			List<int> subTriangles = new List<int>();
			List<int> subTriangleLengths = new List<int>();
			List<int> subVertices = new List<int>();
			triangleStart = 0;
			foreach (int triangleLength in triangleLengths)
			{
				while (triangleStart < triangleLength)
				{
					if (assigned[triangleStart / 3])
					{
						triangleStart += 3;
						continue;
					}
					bool covered = true;
					// Stops after the first corner with a bone outside the set.
					for (int corner = 0; corner < 3 && covered; corner++)
					{
						foreach (BoneInteraction interaction in vertexBones[triangles[triangleStart + corner]])
						{
							covered &= boneSets[n].ContainsBone(interaction.index);
						}
					}
					assigned[triangleStart / 3] = covered;
					if (covered)
					{
						for (int corner = 0; corner < 3; corner++)
						{
							int vertex = triangles[triangleStart + corner];
							// Vertices shared by triangles are added once and renumbered in order
							// of first use.
							int subVertex = subVertices.IndexOf(vertex);
							if (subVertex < 0)
							{
								subVertices.Add(vertex);
								subVertex = subVertices.Count - 1;
							}
							subTriangles.Add(subVertex);
						}
					}
					triangleStart += 3;
				}
				// Recorded per source tier, keeping the cumulative layout that GetTrianglesAtTier
				// relies on.
				subTriangleLengths.Add(subTriangles.Count);
			}
			foreach (int vertex in subVertices)
			{
				subPositions.Add(positions[vertex]);
				subNormals.Add(normals[vertex]);
				subUvs.Add(uvs[vertex]);
				// Bone influences are rewritten as slots within this set, in the order they were
				// recorded.
				float[] vertexWeights = new float[3];
				byte[] boneSlots = new byte[3];
				for (int interactionIndex = 0; interactionIndex < vertexBones[vertex].Count; interactionIndex++)
				{
					vertexWeights[interactionIndex] = vertexBones[vertex][interactionIndex].weight;
					boneSlots[interactionIndex] = boneSets[n].FindBone(vertexBones[vertex][interactionIndex].index);
				}
				subWeights.Add(new Vector2(vertexWeights[0], vertexWeights[1]));
				subIndices.Add(new Color32(boneSlots[0], boneSlots[1], boneSlots[2], 0));
			}
			modelData.Positions = subPositions.ToArray();
			modelData.Normals = subNormals.ToArray();
			modelData.Uvs = subUvs.ToArray();
			modelData.Weights = subWeights.ToArray();
			modelData.Indices = subIndices.ToArray();
			modelData.Triangles = subTriangles.ToArray();
			modelData.TrianglesLengthByTier = subTriangleLengths.ToArray();
			// Bones lists the set in sorted order, so slot s maps to the s-th smallest shared bone
			// index.
			modelData.Bones = new int[boneSets[n].Size];
			for (int slot = 0; slot < modelData.Bones.Length; slot++)
			{
				modelData.Bones[slot] = boneSets[n].GetAt(slot);
			}
		}
		return modelDatas;
	}
}
