// Stand-in for NGUI (UI toolkit): the helper classes NGUITools, NGUIMath and BetterList<T>,
// written from the game's calls. Widget geometry follows the widget's pivot and relativeSize in its
// own transform, as NGUI 2.x widgets do (a sprite's pixel size is its localScale).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>The first component of type T on the object or on one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The first enabled camera that draws the given layer (a UI camera sits on the layer it draws).</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.enabled && cam.gameObject.layer == layer) return cam;
		}
		return null;
	}

	/// <summary>Tells every widget below the object that its parent changed, so it looks up its panel again.</summary>
	public static void MarkParentAsChanged(GameObject go)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			w.ParentHasChanged();
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Instantiates the prefab under the parent with a reset local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>True when child is parent itself or lies below it.</summary>
	public static bool IsChild(Transform parent, Transform child)
	{
		if (parent == null || child == null) return false;
		for (Transform t = child; t != null; t = t.parent)
		{
			if (t == parent) return true;
		}
		return false;
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}

public static class NGUIMath
{
	/// <summary>Unpacks a colour stored as 0xRRGGBBAA.</summary>
	public static Color IntToColor(int val)
	{
		float inv = 1f / 255f;
		Color c = Color.black;
		c.r = inv * ((val >> 24) & 0xFF);
		c.g = inv * ((val >> 16) & 0xFF);
		c.b = inv * ((val >> 8) & 0xFF);
		c.a = inv * (val & 0xFF);
		return c;
	}

	/// <summary>World-space corners of the widget: bottom-left, top-left, top-right, bottom-right.</summary>
	public static Vector3[] CalculateWidgetCorners(UIWidget w)
	{
		Vector2 size = w.relativeSize;
		Vector2 offset = w.pivotOffset;
		float x0 = -offset.x * size.x;
		float y1 = offset.y * size.y;
		float x1 = x0 + size.x;
		float y0 = y1 - size.y;
		Transform t = w.cachedTransform;
		return new Vector3[]
		{
			t.TransformPoint(new Vector3(x0, y0, 0f)),
			t.TransformPoint(new Vector3(x0, y1, 0f)),
			t.TransformPoint(new Vector3(x1, y1, 0f)),
			t.TransformPoint(new Vector3(x1, y0, 0f)),
		};
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/// <summary>
	/// Bounds of every active widget below child, in the local space of root. Empty bounds at the
	/// origin when there is none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		bool found = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			foreach (Vector3 corner in CalculateWidgetCorners(w))
			{
				Vector3 v = root.InverseTransformPoint(corner);
				if (!found)
				{
					b = new Bounds(v, Vector3.zero);
					found = true;
				}
				else
				{
					b.Encapsulate(v);
				}
			}
		}
		return b;
	}
}

/// <summary>A growable list as NGUI hands out (atlas sprite names).</summary>
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		EqualityComparer<T> cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i)
		{
			if (cmp.Equals(buffer[i], item)) return true;
		}
		return false;
	}
}
