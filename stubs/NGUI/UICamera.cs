// Stand-in for NGUI's UICamera (UI toolkit), with the game's additions (State/UIState, the UI
// exception objects, IsTutorialTransitioning, ClearTouches/RemoveTouch). It turns touches and the
// mouse into the messages NGUI sends: OnPress(bool), OnClick(), OnDrag(Vector2), OnScroll(float),
// OnSelect(bool) and OnInput(string), sent to the object under the touch (or to fallThrough when
// nothing is hit). Each frame the first UICamera reads Input; a host can also call Press, Release,
// Click, Drag and Scroll on an object, Touch/Tap on a screen point, and Type for the selected input.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>How much of the UI takes input (game-side).</summary>
	public enum UIState
	{
		/// <summary>All input.</summary>
		NORMAL,
		/// <summary>All input.</summary>
		UI_ENABLED,
		/// <summary>Only the exception objects; touches elsewhere still reach fallThrough unless an exception blocks it.</summary>
		UI_SOFT_DISABLED,
		/// <summary>Only the exception objects.</summary>
		UI_HARD_DISABLED,
		/// <summary>Like UI_SOFT_DISABLED, during tutorials that lock controls.</summary>
		TUTORIAL,
	}

	public class MouseOrTouch
	{
		/// <summary>Current screen position.</summary>
		public Vector2 pos;
		/// <summary>Movement since the last event.</summary>
		public Vector2 delta;
		/// <summary>Movement since the press.</summary>
		public Vector2 totalDelta;
		/// <summary>The object under the touch.</summary>
		public GameObject current;
		/// <summary>The object that received the press.</summary>
		public GameObject pressed;
		/// <summary>Set once the touch moved further than the drag threshold; it then no longer clicks.</summary>
		public bool dragStarted;
	}

	/// <summary>Screen pixels a touch must travel before it counts as a drag.</summary>
	public static float touchDragThreshold = 40f;

	public static UIState State = UIState.NORMAL;
	/// <summary>While set (a tutorial step is being set up), no input goes through.</summary>
	public static bool IsTutorialTransitioning = false;
	/// <summary>Receives the events of touches that hit no UI.</summary>
	public static GameObject fallThrough;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static Camera currentCamera;
	public static RaycastHit lastHit;
	/// <summary>The object last pressed; an input there receives typed text.</summary>
	public static GameObject selectedObject;

	/// <summary>When false, only the first touch is handled.</summary>
	public bool allowMultiTouch = true;

	static readonly List<UICamera> mList = new List<UICamera>();
	static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	/// <summary>Exception objects, each with whether it blocks touches from falling through.</summary>
	static readonly Dictionary<GameObject, bool> mExceptions = new Dictionary<GameObject, bool>();
	static int mLastInputFrame = -1;
	static Vector2 mLastMousePos;
	static bool mMouseHeld;

	Camera mCam;

	public Camera cachedCamera
	{
		get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; }
	}

	/// <summary>The camera of the first UICamera.</summary>
	public static Camera mainCamera
	{
		get { return mList.Count > 0 ? mList[0].cachedCamera : null; }
	}

	void Awake()
	{
		mList.Add(this);
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}

	void Update()
	{
		// One camera reads Input each frame.
		if (mLastInputFrame == Time.frameCount) return;
		mLastInputFrame = Time.frameCount;

		if (Input.touchCount > 0)
		{
			foreach (Touch t in Input.touches)
			{
				if (!allowMultiTouch && t.fingerId != 0) continue;
				if (t.phase == TouchPhase.Began) Touch(t.position, true, t.fingerId);
				else if (t.phase == TouchPhase.Moved) DragTouch(t.fingerId, t.deltaPosition);
				else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) Touch(t.position, false, t.fingerId);
			}
		}
		else
		{
			Vector2 pos = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				Touch(pos, true, -1);
				mMouseHeld = true;
			}
			else if (mMouseHeld && Input.GetMouseButton(0) && pos != mLastMousePos)
			{
				DragTouch(-1, pos - mLastMousePos);
			}
			if (Input.GetMouseButtonUp(0) && mMouseHeld)
			{
				Touch(pos, false, -1);
				mMouseHeld = false;
			}
			mLastMousePos = pos;
		}
	}

	// ---- the game's input states ---------------------------------------------------------------

	public static void AddUIExceptionObject(GameObject go, bool blockFallthrough = false)
	{
		if (go != null) mExceptions[go] = blockFallthrough;
	}

	public static void RemoveUIExceptionObject(GameObject go)
	{
		if (go != null) mExceptions.Remove(go);
	}

	public static void ClearUIExceptionObjects()
	{
		mExceptions.Clear();
	}

	static bool IsException(GameObject go)
	{
		foreach (GameObject ex in mExceptions.Keys)
		{
			if (ex != null && NGUITools.IsChild(ex.transform, go.transform)) return true;
		}
		return false;
	}

	static bool FallThroughBlocked()
	{
		foreach (KeyValuePair<GameObject, bool> ex in mExceptions)
		{
			if (ex.Key != null && ex.Value) return true;
		}
		return false;
	}

	/// <summary>Whether the current state lets an event reach the object.</summary>
	public static bool IsAllowed(GameObject go)
	{
		if (go == null || IsTutorialTransitioning) return false;
		if (State == UIState.NORMAL || State == UIState.UI_ENABLED) return true;
		if (IsException(go)) return true;
		if (State == UIState.UI_HARD_DISABLED) return false;
		return go == fallThrough && !FallThroughBlocked();
	}

	// ---- touches -------------------------------------------------------------------------------

	static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch t;
		if (!mTouches.TryGetValue(id, out t))
		{
			t = new MouseOrTouch();
			mTouches[id] = t;
		}
		return t;
	}

	public static void RemoveTouch(int id)
	{
		mTouches.Remove(id);
	}

	public static void ClearTouches()
	{
		mTouches.Clear();
	}

	/// <summary>Sends the message to the object if the input state allows it.</summary>
	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy || !IsAllowed(go)) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Finds the object under a screen point through the UI cameras, each seeing colliders on its own layer.</summary>
	public static GameObject Raycast(Vector2 screenPos)
	{
		foreach (UICamera uc in mList)
		{
			Camera cam = uc.cachedCamera;
			if (cam == null || !uc.enabled || !uc.gameObject.activeInHierarchy) continue;
			if (!cam.pixelRect.Contains(screenPos)) continue;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, float.PositiveInfinity, 1 << uc.gameObject.layer))
			{
				lastHit = hit;
				currentCamera = cam;
				return hit.collider.gameObject;
			}
		}
		lastHit = new RaycastHit();
		if (mList.Count > 0) currentCamera = mList[0].cachedCamera;
		return null;
	}

	/// <summary>A touch going down (or up) at a screen point.</summary>
	public static void Touch(Vector2 screenPos, bool isDown, int touchId)
	{
		GameObject go = Raycast(screenPos);
		if (go == null) go = fallThrough;
		MouseOrTouch t = GetTouch(touchId);
		t.delta = screenPos - t.pos;
		t.pos = screenPos;
		t.current = go;
		if (isDown) Press(go, touchId, screenPos);
		else Release(touchId);
	}

	/// <summary>A tap at a screen point: down and up again.</summary>
	public static void Tap(Vector2 screenPos)
	{
		Touch(screenPos, true, -1);
		Touch(screenPos, false, -1);
	}

	/// <summary>Presses the object as a touch there would; an object whose collider is disabled takes no input.</summary>
	public static void Press(GameObject go, int touchId = -1)
	{
		if (go == null) return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return;
		Vector2 screenPos = HitObject(go);
		Press(go, touchId, screenPos);
	}

	static void Press(GameObject go, int touchId, Vector2 screenPos)
	{
		MouseOrTouch t = GetTouch(touchId);
		t.pos = screenPos;
		t.delta = Vector2.zero;
		t.totalDelta = Vector2.zero;
		t.current = go;
		t.pressed = go;
		t.dragStarted = false;
		lastTouchPosition = screenPos;

		currentTouch = t;
		currentTouchID = touchId;
		if (selectedObject != go)
		{
			GameObject previous = selectedObject;
			selectedObject = go;
			Notify(previous, "OnSelect", false);
			Notify(go, "OnSelect", true);
		}
		Notify(go, "OnPress", true);
		currentTouch = null;
	}

	/// <summary>Lets go of the touch: OnPress(false), then OnClick when it did not drag and is still over the pressed object.</summary>
	public static void Release(int touchId = -1)
	{
		MouseOrTouch t;
		if (!mTouches.TryGetValue(touchId, out t)) return;
		currentTouch = t;
		currentTouchID = touchId;
		lastTouchPosition = t.pos;
		Notify(t.pressed, "OnPress", false);
		if (t.pressed != null && t.pressed == t.current && !t.dragStarted) Notify(t.pressed, "OnClick", null);
		currentTouch = null;
		mTouches.Remove(touchId);
	}

	/// <summary>Press and release on the object.</summary>
	public static void Click(GameObject go)
	{
		if (go == null) return;
		Press(go, -1);
		if (mTouches.ContainsKey(-1)) Release(-1);
	}

	/// <summary>Moves the touch by delta screen pixels (current becomes the object now under it) and sends OnDrag to the pressed object.</summary>
	public static void DragTouch(int touchId, Vector2 delta)
	{
		MouseOrTouch t;
		if (!mTouches.TryGetValue(touchId, out t) || t.pressed == null) return;
		t.delta = delta;
		t.pos += delta;
		t.totalDelta += delta;
		if (mList.Count > 0)
		{
			GameObject hit = Raycast(t.pos);
			t.current = hit != null ? hit : fallThrough;
		}
		if (!t.dragStarted && t.totalDelta.magnitude > touchDragThreshold) t.dragStarted = true;
		lastTouchPosition = t.pos;
		currentTouch = t;
		currentTouchID = touchId;
		Notify(t.pressed, "OnDrag", delta);
		currentTouch = null;
	}

	/// <summary>Presses the object, drags it by delta and lets go.</summary>
	public static void Drag(GameObject go, Vector2 delta)
	{
		Press(go, -1);
		DragTouch(-1, delta);
		Release(-1);
	}

	public static void Scroll(GameObject go, float delta)
	{
		Notify(go, "OnScroll", delta);
	}

	/// <summary>Typed text for the selected object ("\n" submits an input).</summary>
	public static void Type(string text)
	{
		Notify(selectedObject, "OnInput", text);
	}

	/// <summary>
	/// Screen position of the object's centre; when a ray there hits the object, lastHit and
	/// currentCamera describe that hit, as for a real touch.
	/// </summary>
	static Vector2 HitObject(GameObject go)
	{
		lastHit = new RaycastHit();
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam == null) cam = mainCamera;
		if (cam == null) return lastTouchPosition;
		currentCamera = cam;
		Vector3 center = go.transform.position;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null) center = go.transform.TransformPoint(box.center);
		Vector2 screenPos = cam.WorldToScreenPoint(center);
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, float.PositiveInfinity, 1 << cam.gameObject.layer) && hit.collider.gameObject == go)
		{
			lastHit = hit;
		}
		return screenPos;
	}
}
