// Stand-in for NGUI (UI toolkit): the interactive pieces UIInput (with the game's OnTextChanged and
// EnableKeyboardTextFieldGlobal), UICheckbox, UIButtonColor, UIButton, UIButtonMessage,
// UIEventListener, UIForwardEvents and UITextList. Written from the game's calls. They react to the
// messages UICamera sends (OnPress, OnClick, OnDrag, OnScroll, OnSelect, OnInput).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>Shows the text (or defaultText while empty and not selected).</summary>
	public UILabel label;
	/// <summary>Longest text allowed; 0 for any length.</summary>
	public int maxChars = 0;
	/// <summary>Shown after the text while the input is selected.</summary>
	public string caratChar = "|";
	/// <summary>Receives functionName with the text on submit; the input's own object when null.</summary>
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	/// <summary>Raised when typing changes the text (game-side).</summary>
	public event System.Action OnTextChanged;

	static bool sKeyboardTextField = false;

	string mText = "";
	string mDefaultText = "";
	bool mSelected = false;

	/// <summary>Whether the device keyboard shows its own text field (game-side setting for all inputs).</summary>
	public static void EnableKeyboardTextFieldGlobal(bool enable)
	{
		sKeyboardTextField = enable;
	}

	public static bool keyboardTextFieldEnabled { get { return sKeyboardTextField; } }

	public string text
	{
		get { return mText; }
		set
		{
			mText = Limit(value ?? "");
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			UpdateLabel();
		}
	}

	void Start()
	{
		UpdateLabel();
	}

	void OnSelect(bool isSelected)
	{
		if (enabled) selected = isSelected;
	}

	/// <summary>Typed characters: backspace removes one, a line break submits, others are added up to maxChars.</summary>
	void OnInput(string input)
	{
		if (!enabled || !mSelected || string.IsNullOrEmpty(input)) return;
		string before = mText;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
			}
			else if (c == '\n' || c == '\r')
			{
				Submit();
			}
			else if (c >= ' ')
			{
				mText = Limit(mText + c);
			}
		}
		UpdateLabel();
		if (mText != before && OnTextChanged != null) OnTextChanged();
	}

	/// <summary>Sends the text to the receiver, as pressing return does.</summary>
	public void Submit()
	{
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}

	string Limit(string s)
	{
		return (maxChars > 0 && s.Length > maxChars) ? s.Substring(0, maxChars) : s;
	}

	void UpdateLabel()
	{
		if (label == null) return;
		if (mSelected) label.text = mText + caratChar;
		else label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
	}
}

public class UICheckbox : MonoBehaviour
{
	/// <summary>Visible (alpha 1) while checked.</summary>
	public UISprite checkSprite;
	public bool startsChecked = true;
	/// <summary>Checkboxes under the same root act as radio buttons: checking one unchecks the others.</summary>
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	/// <summary>Receives functionName with the new state; nothing is sent when null.</summary>
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked;

	void Awake()
	{
		mChecked = startsChecked;
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone) Set(value); }
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (mChecked == state) return;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
			}
		}
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Tints the target widget while the button is pressed.</summary>
public class UIButtonColor : MonoBehaviour
{
	/// <summary>Object whose widget is tinted; this object when null.</summary>
	public GameObject tweenTarget;
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	protected Color mColor = Color.white;
	protected bool mStarted = false;
	protected UIWidget mWidget;

	protected void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mColor = mWidget.color;
		mStarted = true;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		SetColor(isPressed ? pressed : mColor);
	}

	protected void SetColor(Color c)
	{
		if (mWidget != null) mWidget.color = c;
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	/// <summary>A button takes input while its collider is enabled; disabling it also shows disabledColor.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col == null || col.enabled == value) return;
			col.enabled = value;
			if (!mStarted) Init();
			SetColor(value ? mColor : disabledColor);
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}
}

/// <summary>Sends functionName to the target (this object when null) on a click, press or release.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Hands the object's input events to delegates.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public BoolDelegate onPress;
	public VectorDelegate onDrag;
	public FloatDelegate onScroll;

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (onDrag != null) onDrag(gameObject, delta);
	}

	void OnScroll(float delta)
	{
		if (onScroll != null) onScroll(gameObject, delta);
	}

	/// <summary>The listener on the object, added if missing.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>Passes the object's input events on to the target.</summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;

	void OnClick()
	{
		if (target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	void OnPress(bool isPressed)
	{
		if (target != null) target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
	}

	void OnDrag(Vector2 delta)
	{
		if (target != null) target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A scrolling list of text lines; the game only keeps a reference to one.</summary>
public class UITextList : MonoBehaviour
{
}
