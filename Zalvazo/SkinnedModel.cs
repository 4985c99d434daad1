using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a skinned mesh split into sub-meshes, each driven by its own bone set of at most 23 bones,
/// with triangles kept in tier order.
/// </summary>
public class SkinnedModel : ScriptableObject
{
	[Serializable]
	public class ModelData
	{
		/// <summary>
		/// Compares tier arrays by content, so equal arrays share one cache entry even when they
		/// are different instances.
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

			/// <summary>
			/// XOR of the elements, so order does not matter for the hash: {1,2} and {2,1} collide,
			/// and Equals then tells them apart.
			/// </summary>
			public int GetHashCode(int[] a)
			{
				if (a.Length == 0)
				{
					return 0;
				}
				int num = a[0];
				for (int i = 1; i < a.Length; i++)
				{
					num ^= a[i];
				}
				return num;
			}
		}

		public Vector3[] Positions;

		public Vector3[] Normals;

		public Vector2[] Uvs;

		public Vector2[] Weights;

		public Color32[] Indices;

		public int[] Triangles;

		/// <summary>
		/// Running totals of Triangles length, one per tier: entry t is where tier t ends, and tier
		/// t starts where tier t-1 ends.
		/// </summary>
		public int[] TrianglesLengthByTier;

		public int[] Bones;

		private List<int[]> m_cachedTriLists;

		private Dictionary<int[], int[]> m_cachedTriListsComp = new Dictionary<int[], int[]>(new DisplayTierArrayComparer());

		/// <summary>
		/// Returns the prefix of Triangles up to the end of the given zero-based tier, so it covers
		/// that tier and every tier below it. The result is cached and shared, so callers must not
		/// modify it.
		/// </summary>
		public int[] GetTrianglesAtTier(int tier)
		{
			EnsureCacheExists();
			int[] array = m_cachedTriLists[tier];
			if (array != null)
			{
				return array;
			}
			int num = TrianglesLengthByTier[tier];
			array = new int[num];
			Array.Copy(Triangles, array, num);
			m_cachedTriLists[tier] = array;
			return array;
		}

		/// <summary>
		/// Tiers here are one-based. Only the slice for each listed tier is copied, in the order
		/// listed. For example, {1,3} with lengths {30,60,90} yields indices 0..29 then 60..89.
		/// Tiers past the end are skipped.
		/// </summary>
		public int[] GetTrianglesAtTier(int[] displayTierArray)
		{
			int[] value = null;
			if (m_cachedTriListsComp.TryGetValue(displayTierArray, out value))
			{
				return value;
			}
			List<int> list = new List<int>();
			foreach (int num in displayTierArray)
			{
				int num2 = num - 1;
				if (num2 >= TrianglesLengthByTier.Length)
				{
					continue;
				}
				int num3 = ((num2 - 1 < 0) ? 0 : TrianglesLengthByTier[num2 - 1]);
				int num4 = TrianglesLengthByTier[num2];
				for (int j = num3; j < num4; j++)
				{
					list.Add(Triangles[j]);
				}
			}
			value = list.ToArray();
			// The caller's array becomes the key, so changing it afterwards corrupts the lookup.
			m_cachedTriListsComp[displayTierArray] = value;
			return value;
		}

		/// <summary>
		/// Fills one empty slot per tier so the tier-indexed cache can be filled lazily.
		/// </summary>
		private void EnsureCacheExists()
		{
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

	private class BoneInteraction
	{
		public byte index;

		public float weight;
	}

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
		/// Checks whether every bone of boneSet is in this set. Both sets must be sorted, because
		/// it walks them together in one pass.
		/// </summary>
		public bool Contains(BoneSet boneSet)
		{
			int num = 0;
			for (int i = 0; i < boneSet.Size; i++)
			{
				while (num < Size && GetAt(num) < boneSet.GetAt(i))
				{
					num++;
				}
				if (num == Size || GetAt(num) != boneSet.GetAt(i))
				{
					return false;
				}
				num++;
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
		/// The result is the bone's local slot within this set. A missing bone gives -1, which the
		/// byte cast turns into 255.
		/// </summary>
		public byte FindBone(byte boneIndex)
		{
			return (byte)bones.IndexOf(boneIndex);
		}

		/// <summary>
		/// Counts the union size without building it. Both sets must be sorted.
		/// </summary>
		public int MergedSize(BoneSet boneSet)
		{
			int num = 0;
			int num2 = 0;
			int num3 = Size;
			while (num2 < boneSet.Size)
			{
				while (num < Size && GetAt(num) < boneSet.GetAt(num2))
				{
					num++;
				}
				if (num == Size || GetAt(num) != boneSet.GetAt(num2))
				{
					num3++;
				}
				num2++;
			}
			return num3;
		}

		/// <summary>
		/// Inserts the missing bones in order, so the set stays sorted for Contains and MergedSize.
		/// </summary>
		public void Merge(BoneSet boneSet)
		{
			int num = 0;
			for (int i = 0; i < boneSet.Size; i++)
			{
				while (num < Size && GetAt(num) < boneSet.GetAt(i))
				{
					num++;
				}
				if (num == Size || GetAt(num) != boneSet.GetAt(i))
				{
					bones.Insert(num, boneSet.GetAt(i));
					num++;
				}
			}
		}
	}

	/// <summary>
	/// A runtime cache keyed by zero-based tier. It is not serialized, so it starts empty on every
	/// load.
	/// </summary>
	[NonSerialized]
	private Dictionary<int, Mesh[]> m_sharedMeshesPerTier = new Dictionary<int, Mesh[]>();

	public Matrix4x4[] InverseBindPoses;

	public ModelData[] m_modelDatas;

	public int NumTiers
	{
		get
		{
			if (m_modelDatas == null || m_modelDatas[0] == null)
			{
				return 0;
			}
			return m_modelDatas[0].TrianglesLengthByTier.Length;
		}
	}

	/// <summary>
	/// Concatenates all renderers into one vertex and index stream. Each renderer's bone indices
	/// are remapped through its row of remapArrays, and the triangle count is recorded after each
	/// renderer; these counts act as the tier boundaries.
	/// </summary>
	public void SetModels(SkinnedMeshRenderer[] meshRenderers, int[,] remapArrays)
	{
		List<Vector3> list = new List<Vector3>();
		List<Vector3> list2 = new List<Vector3>();
		List<Vector2> list3 = new List<Vector2>();
		List<Vector2> list4 = new List<Vector2>();
		List<Color32> list5 = new List<Color32>();
		List<int> list6 = new List<int>();
		List<int> list7 = new List<int>();
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			if (meshRenderers[i] != null)
			{
				Mesh sharedMesh = meshRenderers[i].sharedMesh;
				if (sharedMesh != null)
				{
					// The vertex offset of this renderer, used to rebase its triangle indices.
					int count = list.Count;
					list.AddRange(sharedMesh.vertices);
					list2.AddRange(sharedMesh.normals);
					list3.AddRange(sharedMesh.uv);
					for (int j = 0; j < sharedMesh.boneWeights.Length; j++)
					{
						// Only the first two weights are kept. The third is later taken as 1 - w0
						// - w1, and a fourth bone is dropped.
						Vector4 value = new Vector2(sharedMesh.boneWeights[j].weight0, sharedMesh.boneWeights[j].weight1);
						list4.Add(value);
						Color32 item = new Color32((byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex0] & 0xFF), (byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex1] & 0xFF), (byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex2] & 0xFF), (byte)(remapArrays[i, sharedMesh.boneWeights[j].boneIndex3] & 0xFF));
						list5.Add(item);
					}
					for (int k = 0; k < sharedMesh.triangles.Length; k++)
					{
						list6.Add(count + sharedMesh.triangles[k]);
					}
				}
			}
			// Added even for null renderers, so there is always one tier boundary per renderer
			// slot.
			list7.Add(list6.Count);
		}
		m_modelDatas = SplitSkinnedMeshes(list, list2, list3, list4, list5, list6, list7);
	}

	/// <summary>
	/// Builds the per-tier meshes once and shares them across every filter that asks for the same
	/// tier.
	/// </summary>
	public void SetStaticMeshData(MeshFilter[] meshes, int tier)
	{
		Mesh[] value = null;
		m_sharedMeshesPerTier.TryGetValue(tier, out value);
		if (value == null)
		{
			value = new Mesh[m_modelDatas.Length];
			for (int i = 0; i < value.Length; i++)
			{
				value[i] = new Mesh();
				if (value[i] != null && m_modelDatas[i] != null)
				{
					value[i].vertices = m_modelDatas[i].Positions;
					value[i].normals = m_modelDatas[i].Normals;
					value[i].uv = m_modelDatas[i].Uvs;
					value[i].uv2 = m_modelDatas[i].Weights;
					value[i].colors32 = m_modelDatas[i].Indices;
					value[i].triangles = m_modelDatas[i].GetTrianglesAtTier(tier);
				}
			}
			m_sharedMeshesPerTier.Add(tier, value);
		}
		for (int j = 0; j < value.Length; j++)
		{
			if (meshes[j] != null && value[j] != null)
			{
				meshes[j].sharedMesh = value[j];
			}
		}
	}

	/// <summary>
	/// Rewrites each filter's own mesh in place for the given set of one-based tiers. Nothing is
	/// shared or cached at the Mesh level here.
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

	private ModelData[] SplitSkinnedMeshes(List<Vector3> positions, List<Vector3> normals, List<Vector2> uvs, List<Vector2> weights, List<Color32> indices, List<int> triangles, List<int> triangleLengths)
	{
		int count = positions.Count;
		List<BoneInteraction>[] array = new List<BoneInteraction>[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = new List<BoneInteraction>();
			float x = weights[i].x;
			if (x > 0f)
			{
				BoneInteraction boneInteraction = new BoneInteraction();
				boneInteraction.index = indices[i].r;
				boneInteraction.weight = x;
				array[i].Add(boneInteraction);
			}
			float y = weights[i].y;
			if (y > 0f)
			{
				BoneInteraction boneInteraction2 = new BoneInteraction();
				boneInteraction2.index = indices[i].g;
				boneInteraction2.weight = y;
				array[i].Add(boneInteraction2);
			}
			// The third bone's weight is whatever remains of 1. For example, 0.5 and 0.3 give 0.2.
			float num = 1f - x - y;
			if (num > 0f)
			{
				BoneInteraction boneInteraction3 = new BoneInteraction();
				boneInteraction3.index = indices[i].b;
				boneInteraction3.weight = num;
				array[i].Add(boneInteraction3);
			}
		}
		// One bone set per triangle, keeping only sets that no other set contains. A new set
		// replaces any sets it covers.
		List<BoneSet> list = new List<BoneSet>();
		int num2 = 0;
		foreach (int triangleLength in triangleLengths)
		{
			for (; num2 < triangleLength; num2 += 3)
			{
				BoneSet boneSet = new BoneSet();
				foreach (BoneInteraction item in array[triangles[num2]])
				{
					boneSet.AddUnique(item.index);
				}
				foreach (BoneInteraction item2 in array[triangles[num2 + 1]])
				{
					boneSet.AddUnique(item2.index);
				}
				foreach (BoneInteraction item3 in array[triangles[num2 + 2]])
				{
					boneSet.AddUnique(item3.index);
				}
				boneSet.Sort();
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].Contains(boneSet))
					{
						boneSet = null;
						break;
					}
					if (boneSet.Contains(list[j]))
					{
						list.RemoveAt(j);
						j--;
					}
				}
				if (boneSet != null)
				{
					list.Add(boneSet);
				}
			}
		}
		// Greedily merges the pair that shares the most bones while the union stays at 23 or
		// fewer. It stops when no pair fits.
		while (true)
		{
			int num3 = 0;
			int num4 = 0;
			int num5 = -1;
			for (int k = 0; k < list.Count; k++)
			{
				for (int l = k + 1; l < list.Count; l++)
				{
					int num6 = list[k].MergedSize(list[l]);
					if (num6 <= 23)
					{
						// The number of bones shared by the pair. A result of 0 still counts, so
						// disjoint sets merge too.
						int num7 = list[k].Size + list[l].Size - num6;
						if (num7 > num5)
						{
							num3 = k;
							num4 = l;
							num5 = num7;
						}
					}
				}
			}
			if (num5 < 0)
			{
				break;
			}
			list[num3].Merge(list[num4]);
			list.RemoveAt(num4);
			// Looked up by reference because removing entries shifts indices. A merged set may now
			// cover others, which are then dropped.
			BoneSet a = list[num3];
			for (int m = 0; m < list.Count; m++)
			{
				if (m == list.IndexOf(a))
				{
					continue;
				}
				if (a.Contains(list[m]))
				{
					list.RemoveAt(m);
					m--;
				}
			}
		}
		ModelData[] array2 = new ModelData[list.Count];
		int num8 = triangles.Count / 3;
		// Marks triangles already assigned, so each triangle lands in exactly one sub-mesh, the
		// first whose bones cover it.
		bool[] array3 = new bool[num8];
		for (int n = 0; n < list.Count; n++)
		{
			ModelData modelData = new ModelData();
			array2[n] = modelData;
			List<Vector3> list2 = new List<Vector3>();
			List<Vector3> list3 = new List<Vector3>();
			List<Vector2> list4 = new List<Vector2>();
			List<Vector2> list5 = new List<Vector2>();
			List<Color32> list6 = new List<Color32>();
			List<int> list7 = new List<int>();
			List<int> list8 = new List<int>();
			List<int> list9 = new List<int>();
			num2 = 0;
			foreach (int triangleLength2 in triangleLengths)
			{
				while (num2 < triangleLength2)
				{
					if (array3[num2 / 3])
					{
						num2 += 3;
						continue;
					}
					bool flag = true;
					for (int num9 = 0; num9 < 3 && flag; num9++)
					{
						foreach (BoneInteraction item4 in array[triangles[num2 + num9]])
						{
							flag &= list[n].ContainsBone(item4.index);
						}
					}
					array3[num2 / 3] = flag;
					if (flag)
					{
						for (int num10 = 0; num10 < 3; num10++)
						{
							int num11 = triangles[num2 + num10];
							// Compacts vertices into the sub-mesh. The linear IndexOf makes this
							// quadratic in the vertex count.
							int num12 = list9.IndexOf(num11);
							if (num12 < 0)
							{
								list9.Add(num11);
								num12 = list9.Count - 1;
							}
							list7.Add(num12);
						}
					}
					num2 += 3;
				}
				// Records this sub-mesh's running triangle count at each original tier boundary,
				// so the tier layout is kept.
				list8.Add(list7.Count);
			}
			foreach (int item5 in list9)
			{
				list2.Add(positions[item5]);
				list3.Add(normals[item5]);
				list4.Add(uvs[item5]);
				float[] array4 = new float[3];
				byte[] array5 = new byte[3];
				for (int num13 = 0; num13 < array[item5].Count; num13++)
				{
					array4[num13] = array[item5][num13].weight;
					// Stores slots local to this bone set rather than global bone indices.
					array5[num13] = list[n].FindBone(array[item5][num13].index);
				}
				list5.Add(new Vector2(array4[0], array4[1]));
				list6.Add(new Color32(array5[0], array5[1], array5[2], 0));
			}
			modelData.Positions = list2.ToArray();
			modelData.Normals = list3.ToArray();
			modelData.Uvs = list4.ToArray();
			modelData.Weights = list5.ToArray();
			modelData.Indices = list6.ToArray();
			modelData.Triangles = list7.ToArray();
			modelData.TrianglesLengthByTier = list8.ToArray();
			modelData.Bones = new int[list[n].Size];
			for (int num14 = 0; num14 < modelData.Bones.Length; num14++)
			{
				modelData.Bones[num14] = list[n].GetAt(num14);
			}
		}
		return array2;
	}
}
