// Stand-in for NGUI (UI toolkit): the layout and scrolling pieces UIGrid, UITable, UIDraggablePanel,
// UIDragPanelContents, UIScrollBar, UICenterOnChild and UISlider, with the game's UIGrid additions
// (SortFunction, GridHeight). Written from the game's calls. A draggable panel moves its content by
// moving its own transform and shifting its panel's clip area the other way, as NGUI 2.x does;
// springs are not animated: content is put back inside the clip area at once. A slider with a box
// collider follows a touch pressed or dragged on it and tells its event receiver, as NGUI's does.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Items per line before the next line starts; 0 for one line.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;
	/// <summary>Order of the items (game-side); when null, sorted orders them by name.</summary>
	public System.Comparison<Transform> SortFunction;

	bool mStarted = false;
	int mRows = 0;

	/// <summary>Height of the rows laid out by the last Reposition (game-side).</summary>
	public float GridHeight
	{
		get { return mRows * cellHeight; }
	}

	public static int SortByName(Transform a, Transform b)
	{
		return string.Compare(a.name, b.name);
	}

	/// <summary>The children a grid or table lays out: all, or the active ones.</summary>
	public static List<Transform> Children(Transform parent, bool hideInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
		}
		return list;
	}

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Places the children in cells; before Start it waits for the first update.</summary>
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		List<Transform> list = Children(transform, hideInactive);
		if (SortFunction != null) list.Sort(SortFunction);
		else if (sorted) list.Sort(SortByName);

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (arrangement == Arrangement.Horizontal) mRows = (x > 0) ? y + 1 : y;
		else mRows = (maxPerLine > 0) ? Mathf.Min(list.Count, maxPerLine) : list.Count;

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	/// <summary>Items per row; 0 for one row.</summary>
	public int columns = 0;
	public Direction direction = Direction.Down;
	/// <summary>Space on each side of every item.</summary>
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Places the children by the size of their widgets, row after row.</summary>
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		List<Transform> list = UIGrid.Children(transform, hideInactive);
		if (sorted) list.Sort(UIGrid.SortByName);

		float xOffset = 0f;
		float yOffset = 0f;
		float rowHeight = 0f;
		int col = 0;
		foreach (Transform t in list)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			float minX = b.min.x * scale.x;
			float minY = b.min.y * scale.y;
			float maxY = b.max.y * scale.y;

			Vector3 pos = t.localPosition;
			pos.x = xOffset - minX + padding.x;
			pos.y = (direction == Direction.Down) ? -yOffset - maxY - padding.y : yOffset - minY + padding.y;
			t.localPosition = pos;

			xOffset += b.size.x * scale.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, b.size.y * scale.y + padding.y * 2f);
			if (columns > 0 && ++col >= columns)
			{
				col = 0;
				xOffset = 0f;
				yOffset += rowHeight;
				rowHeight = 0f;
			}
		}

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : IgnoreTimeScale
{
	public delegate void OnDragFinished();

	/// <summary>Puts the content back inside the clip area when a drag ends.</summary>
	public bool restrictWithinPanel = true;
	/// <summary>Axes the content follows a drag on (1 follows, 0 stays).</summary>
	public Vector3 scale = Vector3.one;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	/// <summary>Where ResetPosition leaves the content: 0,0 shows its top-left, 1,1 its bottom-right.</summary>
	public Vector2 relativePositionOnReset = Vector2.zero;
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds = false;
	bool mIgnoreCallbacks = false;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	/// <summary>Bounds of the content in the panel's space.</summary>
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public bool shouldMoveHorizontally
	{
		get { return bounds.size.x > panel.clipRange.z; }
	}

	public bool shouldMoveVertically
	{
		get { return bounds.size.y > panel.clipRange.w; }
	}

	void Start()
	{
		if (horizontalScrollBar != null) horizontalScrollBar.onChange += OnScrollBar;
		if (verticalScrollBar != null) verticalScrollBar.onChange += OnScrollBar;
		UpdateScrollbars(true);
	}

	/// <summary>Moves the content by the offset (in the panel's parent space); the clip area stays where it is.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
		UpdateScrollbars(false);
	}

	/// <summary>Moves the content by a world-space offset.</summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>Stops a running spring. Springs end at once in this stand-in, so none is ever running.</summary>
	public void DisableSpring()
	{
	}

	/// <summary>Moves the content back inside the clip area; true when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		if (cr.z <= 0f || cr.w <= 0f) return false;
		Vector3 offset = new Vector3(
			ConstrainAxis(b.min.x, b.max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f, false),
			ConstrainAxis(b.min.y, b.max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f, true), 0f);
		if (offset.sqrMagnitude > 0.000001f)
		{
			MoveRelative(offset);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Offset that brings content min..max inside the clip area cmin..cmax: larger content must
	/// cover the clip area; smaller content sits at its start (left, or top when fromMax).
	/// </summary>
	static float ConstrainAxis(float min, float max, float cmin, float cmax, bool fromMax)
	{
		if (max - min > cmax - cmin)
		{
			if (min > cmin) return cmin - min;
			if (max < cmax) return cmax - max;
			return 0f;
		}
		return fromMax ? cmax - max : cmin - min;
	}

	/// <summary>Measures the content again and puts it at relativePositionOnReset.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y);
		UpdateScrollbars(true);
	}

	/// <summary>Scrolls so the clip area shows the content at x (0 left to 1 right) and y (0 top to 1 bottom).</summary>
	public void SetDragAmount(float x, float y)
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		if (cr.z <= 0f || cr.w <= 0f) return;
		float left = Mathf.Lerp(b.min.x, b.max.x - cr.z, x);
		float top = Mathf.Lerp(b.max.y, b.min.y + cr.w, y);
		float cx = left + cr.z * 0.5f;
		float cy = top - cr.w * 0.5f;
		MoveRelative(new Vector3(cr.x - cx, cr.y - cy, 0f));
	}

	/// <summary>Sets the scroll bars from the content position (measuring it again if asked).</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) mCalculatedBounds = false;
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null)
		{
			float extra = b.size.x - cr.z;
			horizontalScrollBar.barSize = b.size.x > 0f ? Mathf.Clamp01(cr.z / b.size.x) : 1f;
			horizontalScrollBar.scrollValue = extra > 0f ? Mathf.Clamp01((cr.x - cr.z * 0.5f - b.min.x) / extra) : 0f;
		}
		if (verticalScrollBar != null)
		{
			float extra = b.size.y - cr.w;
			verticalScrollBar.barSize = b.size.y > 0f ? Mathf.Clamp01(cr.w / b.size.y) : 1f;
			verticalScrollBar.scrollValue = extra > 0f ? Mathf.Clamp01((b.max.y - (cr.y + cr.w * 0.5f)) / extra) : 0f;
		}
		mIgnoreCallbacks = false;
	}

	void OnScrollBar(UIScrollBar sb)
	{
		if (mIgnoreCallbacks) return;
		float x = horizontalScrollBar != null ? horizontalScrollBar.scrollValue : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.scrollValue : 0f;
		mIgnoreCallbacks = true;
		SetDragAmount(x, y);
		mIgnoreCallbacks = false;
	}

	/// <summary>A press on the content starts (or ends) a drag; on release the content is kept inside and onDragFinished runs.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mCalculatedBounds = false;
		if (!pressed)
		{
			if (restrictWithinPanel) RestrictWithinBounds(true);
			if (onDragFinished != null) onDragFinished();
		}
	}

	/// <summary>Drags the content by a screen-space delta.</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		Transform space = transform.parent;
		Vector3 move = new Vector3(delta.x, delta.y, 0f);
		if (root != null && space != null)
		{
			Transform rt = root.transform;
			float adj = root.pixelSizeAdjustment;
			move = space.InverseTransformPoint(rt.TransformPoint(move * adj)) - space.InverseTransformPoint(rt.TransformPoint(Vector3.zero));
		}
		move = Vector3.Scale(move, scale);
		if (!shouldMoveHorizontally) move.x = 0f;
		if (!shouldMoveVertically) move.y = 0f;
		move.z = 0f;
		MoveRelative(move);
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	/// <summary>The panel that a press or drag on this object scrolls.</summary>
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;

	[SerializeField] float mScroll = 0f;
	[SerializeField] float mSize = 1f;

	/// <summary>Scroll position from 0 to 1; a change calls onChange.</summary>
	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mScroll != v)
			{
				mScroll = v;
				if (onChange != null) onChange(this);
			}
		}
	}

	/// <summary>Share of the content that is visible, from 0 to 1.</summary>
	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

public class UICenterOnChild : MonoBehaviour
{
	void OnEnable()
	{
		Recenter();
	}

	/// <summary>Scrolls the draggable panel above so the child nearest the clip centre (or this object, without children) is centred.</summary>
	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null || drag.panel == null) return;
		Transform panelTrans = drag.panel.transform;
		Vector4 cr = drag.panel.clipRange;
		Vector3 center = panelTrans.TransformPoint(new Vector3(cr.x, cr.y, 0f));

		Transform closest = transform;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float sqr = (t.position - center).sqrMagnitude;
			if (sqr < min)
			{
				min = sqr;
				closest = t;
			}
		}

		Vector3 offset = panelTrans.InverseTransformPoint(closest.position) - panelTrans.InverseTransformPoint(center);
		if (!drag.shouldMoveHorizontally) offset.x = 0f;
		if (!drag.shouldMoveVertically) offset.y = 0f;
		offset.z = 0f;
		drag.MoveRelative(-offset);
	}
}

public class UISlider : IgnoreTimeScale
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	/// <summary>Scaled with the value along the direction.</summary>
	public Transform foreground;
	/// <summary>Moved to the end of the foreground.</summary>
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	/// <summary>Size of the foreground at value 1; taken from the foreground when left at zero.</summary>
	public Vector2 fullSize = Vector2.zero;

	/// <summary>Receives functionName with the new value whenever the value changes (and once at start).</summary>
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	void Start()
	{
		Set(rawValue, true);
	}

	void OnPress(bool pressed)
	{
		if (pressed) UpdateDrag();
	}

	void OnDrag(Vector2 delta)
	{
		UpdateDrag();
	}

	// The value where the touch meets the slider's plane, along the collider's length from its near end.
	void UpdateDrag()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null || UICamera.currentCamera == null || UICamera.currentTouch == null) return;
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
		Plane plane = new Plane(transform.rotation * Vector3.back, transform.position);
		float dist;
		if (!plane.Raycast(ray, out dist)) return;
		Vector3 local = transform.InverseTransformPoint(ray.GetPoint(dist)) - (box.center - box.size * 0.5f);
		Set(direction == Direction.Horizontal ? local.x / box.size.x : local.y / box.size.y, false);
	}

	void Set(float value, bool forceEvent)
	{
		float before = rawValue;
		rawValue = Mathf.Clamp01(value);
		if ((forceEvent || before != rawValue) && eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
		if (foreground == null) return;
		if (fullSize == Vector2.zero) fullSize = foreground.localScale;

		Vector3 scale = foreground.localScale;
		if (direction == Direction.Horizontal)
		{
			scale.x = fullSize.x * rawValue;
			scale.y = fullSize.y;
		}
		else
		{
			scale.x = fullSize.x;
			scale.y = fullSize.y * rawValue;
		}
		foreground.localScale = scale;

		if (thumb != null)
		{
			Vector3 pos = thumb.localPosition;
			Vector3 fg = foreground.localPosition;
			if (direction == Direction.Horizontal) pos.x = fg.x + scale.x;
			else pos.y = fg.y + scale.y;
			thumb.localPosition = pos;
		}
	}
}
