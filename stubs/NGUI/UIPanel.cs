// Stand-in for NGUI (UI toolkit): UIPanel (the widgets it draws, its clip area and alpha), UIRoot
// (the screen-to-UI scale), UIAnchor (keeps an object at a side of the screen or of a widget) and
// UIStretch (scales an object to the screen or a panel's clip area). Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public bool widgetsAreStatic = false;
	public bool showInPanelTool = true;

	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] float mAlpha = 1f;

	readonly List<UIWidget> mWidgets = new List<UIWidget>();

	/// <summary>Clip area: x, y its centre and z, w its width and height, in the panel's space. Zero size clips nothing.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public bool isClipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	public void AddWidget(UIWidget w)
	{
		if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w);
	}

	public void RemoveWidget(UIWidget w)
	{
		mWidgets.Remove(w);
	}

	/// <summary>Collects again every widget below the panel that this panel draws.</summary>
	public void Refresh()
	{
		mWidgets.Clear();
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (w.panel == this) AddWidget(w);
		}
	}

	/// <summary>The nearest panel on the transform or above it.</summary>
	public static UIPanel Find(Transform trans)
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		return null;
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>Density the physical size is measured against (dots per inch).</summary>
	const float c_ReferenceDpi = 160f;

	/// <summary>With automatic, one UI unit is one screen pixel; otherwise the screen is manualHeight units high.</summary>
	public bool automatic = true;
	public int manualHeight = 720;

	public int activeHeight { get { return automatic ? Screen.height : manualHeight; } }

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}

	/// <summary>Screen height in inches.</summary>
	public float physicalHeight
	{
		get { return Screen.height / c_ReferenceDpi; }
	}

	/// <summary>Screen-space point (pixels) in the root's own space, where the screen centre is the origin.</summary>
	public Vector3 ScreenToLocal(Vector2 screenPos)
	{
		float adj = pixelSizeAdjustment;
		return new Vector3((screenPos.x - Screen.width * 0.5f) * adj, (screenPos.y - Screen.height * 0.5f) * adj, 0f);
	}

	void Update()
	{
		// Scales the UI so that activeHeight units fill the height of a camera of orthographic size 1.
		int height = activeHeight;
		if (height > 0)
		{
			float size = 2f / height;
			transform.localScale = new Vector3(size, size, size);
		}
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	/// <summary>Anchors to this widget; to the screen when null.</summary>
	public UIWidget widgetContainer;
	public Side side = Side.Center;
	/// <summary>Offset as a share of the container's size.</summary>
	public Vector2 relativeOffset = Vector2.zero;
	/// <summary>Offset in the anchored object's parent space.</summary>
	public Vector2 absoluteOffset = Vector2.zero;

	void Update()
	{
		Reposition();
	}

	public void Reposition()
	{
		Vector2 f = SideFraction(side) + relativeOffset;
		Vector3 world;
		if (widgetContainer != null)
		{
			Vector3[] corners = NGUIMath.CalculateWidgetCorners(widgetContainer);
			Vector3 min = corners[0];
			Vector3 max = corners[2];
			world = new Vector3(Mathf.Lerp(min.x, max.x, f.x), Mathf.Lerp(min.y, max.y, f.y), min.z);
		}
		else
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			if (root == null) return;
			world = root.transform.TransformPoint(root.ScreenToLocal(new Vector2(Screen.width * f.x, Screen.height * f.y)));
		}

		Transform t = transform;
		Vector3 local = t.parent != null ? t.parent.InverseTransformPoint(world) : world;
		local.x += absoluteOffset.x;
		local.y += absoluteOffset.y;
		local.z = t.localPosition.z;
		t.localPosition = local;
	}

	static Vector2 SideFraction(Side s)
	{
		switch (s)
		{
			case Side.BottomLeft: return new Vector2(0f, 0f);
			case Side.Left: return new Vector2(0f, 0.5f);
			case Side.TopLeft: return new Vector2(0f, 1f);
			case Side.Top: return new Vector2(0.5f, 1f);
			case Side.TopRight: return new Vector2(1f, 1f);
			case Side.Right: return new Vector2(1f, 0.5f);
			case Side.BottomRight: return new Vector2(1f, 0f);
			case Side.Bottom: return new Vector2(0.5f, 0f);
			default: return new Vector2(0.5f, 0.5f);
		}
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Style style = Style.Both;
	/// <summary>Stretches to this panel's clip area; to the screen when null or not clipped.</summary>
	public UIPanel panelContainer;
	/// <summary>Added to the stretched size.</summary>
	public Vector2 padding = Vector2.zero;

	void Update()
	{
		Reposition();
	}

	public void Reposition()
	{
		Vector2 size;
		if (panelContainer != null && panelContainer.isClipped)
		{
			size = new Vector2(panelContainer.clipRange.z, panelContainer.clipRange.w);
		}
		else
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float adj = root != null ? root.pixelSizeAdjustment : 1f;
			size = new Vector2(Screen.width * adj, Screen.height * adj);
		}

		Vector3 scale = transform.localScale;
		if (style == Style.Horizontal || style == Style.Both) scale.x = size.x + padding.x;
		if (style == Style.Vertical || style == Style.Both) scale.y = size.y + padding.y;
		transform.localScale = scale;
	}
}
