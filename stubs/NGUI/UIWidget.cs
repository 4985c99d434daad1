// Stand-in for NGUI (UI toolkit): the drawn widgets UIWidget, UISprite, UISlicedSprite, UILabel and
// UITexture, and the assets they draw from, UIAtlas and UIFont. Written from the game's calls: a
// widget keeps its colour, alpha, pivot, depth, sprite or text; nothing is rendered. Sizes are in
// the widget's own transform, as in NGUI 2.x: a sprite is one unit square scaled by localScale, a
// label measures its text in lines (one line is one unit high).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth = 0;

	protected UIPanel mPanel;
	Transform mTrans;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Transform cachedTransform
	{
		get { if (mTrans == null) mTrans = transform; return mTrans; }
	}

	/// <summary>The panel that draws this widget (the nearest UIPanel above it).</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = UIPanel.Find(cachedTransform);
			return mPanel;
		}
	}

	/// <summary>Size in the widget's own transform; a unit square unless the widget measures itself.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Where the pivot lies in the widget: x from 0 (left) to 1 (right), y from 0 (top) to 1 (bottom).</summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (pivot == Pivot.Top || pivot == Pivot.Center || pivot == Pivot.Bottom) v.x = 0.5f;
			else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight) v.x = 1f;
			if (pivot == Pivot.Left || pivot == Pivot.Center || pivot == Pivot.Right) v.y = 0.5f;
			else if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight) v.y = 1f;
			return v;
		}
	}

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public void MarkAsChanged()
	{
	}

	/// <summary>The parent changed: the panel is looked up again on the next update.</summary>
	public void ParentHasChanged()
	{
		if (mPanel != null) mPanel.RemoveWidget(this);
		mPanel = null;
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		cachedTransform.localPosition = pos;
	}

	void OnDisable()
	{
		if (mPanel != null) mPanel.RemoveWidget(this);
		mPanel = null;
	}

	/// <summary>Registers the widget with its panel.</summary>
	public void Update()
	{
		UIPanel p = panel;
		if (p != null) p.AddWidget(this);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	/// <summary>Draws the sprite without colour (game-side).</summary>
	public bool grayscale = false;

	float mFillAmount = 1f;

	/// <summary>How much of the sprite is drawn, from 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>True when the atlas holds a sprite of this name.</summary>
	public bool isValid { get { return GetAtlasSprite() != null; } }

	public UIAtlas.Sprite GetAtlasSprite()
	{
		return atlas != null ? atlas.GetSprite(spriteName) : null;
	}

	/// <summary>Scales the sprite to its pixel size in the atlas.</summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = GetAtlasSprite();
		if (sp != null)
		{
			Vector3 scale = cachedTransform.localScale;
			scale.x = Mathf.RoundToInt(sp.outer.width);
			scale.y = Mathf.RoundToInt(sp.outer.height);
			cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}

public class UISlicedSprite : UISprite
{
}

public class UILabel : UIWidget
{
	public UIFont font;
	string mText = "";
	/// <summary>Width in pixels at which the text wraps; 0 for no wrapping.</summary>
	public int lineWidth = 0;
	public bool multiLine = true;
	/// <summary>Most lines printed; 0 for any number.</summary>
	public int maxLineCount = 0;
	public bool shrinkToFit = false;
	/// <summary>Whether [RRGGBB] colour codes in the text are read as codes rather than printed.</summary>
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	/// <summary>Largest scale (text size in pixels) MakePixelPerfect gives the label; 0 for the font's size (game-side).</summary>
	public float MaxShrinkScale = 0f;

	/// <summary>The text; null is kept as an empty string.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>The text as printed: wrapped at lineWidth and cut to the allowed number of lines.</summary>
	public string processedText
	{
		get
		{
			int maxLines = multiLine ? maxLineCount : 1;
			float scaleX = cachedTransform.localScale.x;
			float width = (lineWidth > 0 && scaleX > 0f) ? lineWidth / scaleX : 0f;
			if (width <= 0f && maxLines <= 0) return text;
			return UIFont.Wrap(text, width, maxLines, supportEncoding);
		}
	}

	/// <summary>Printed size in lines: x is the widest line, y the number of lines (at least one).</summary>
	public override Vector2 relativeSize
	{
		get
		{
			Vector2 size = UIFont.Measure(processedText, supportEncoding);
			size.y = Mathf.Max(size.y, 1f);
			return size;
		}
	}

	/// <summary>
	/// Scales the label to MaxShrinkScale, or else its font's pixel size; with shrinkToFit, smaller
	/// when the text would not fit in lineWidth.
	/// </summary>
	public override void MakePixelPerfect()
	{
		float size = MaxShrinkScale > 0f ? MaxShrinkScale : (font != null ? font.size : 0f);
		if (size > 0f)
		{
			if (shrinkToFit && lineWidth > 0)
			{
				float printedWidth = UIFont.Measure(text, supportEncoding).x;
				if (printedWidth * size > lineWidth) size = lineWidth / printedWidth;
			}
			Vector3 scale = cachedTransform.localScale;
			scale.x = size;
			scale.y = size;
			cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
	public Shader shader;
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		/// <summary>The sprite's full rectangle in the atlas, in pixels.</summary>
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		/// <summary>The part of the sprite inside its sliced border, in pixels.</summary>
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList)
		{
			if (s.name == name) return s;
		}
		return null;
	}

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (Sprite s in spriteList) list.Add(s.name);
		return list;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	/// <summary>Width of one character as a share of the line height.</summary>
	const float c_CharWidth = 0.5f;

	/// <summary>Line height in pixels.</summary>
	public int size = 16;

	/// <summary>Printed size of the text in lines: x the widest line, y the number of lines.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding);
	}

	/// <summary>The text broken into lines no wider than maxWidth (in lines; 0 for any width) and at most maxLineCount lines (0 for any).</summary>
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding, SymbolStyle symbolStyle)
	{
		return Wrap(text, maxWidth, maxLineCount, encoding);
	}

	internal static Vector2 Measure(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int widest = 0;
		foreach (string line in lines)
		{
			widest = Mathf.Max(widest, PrintedLength(line, encoding));
		}
		return new Vector2(widest * c_CharWidth, lines.Length);
	}

	internal static string Wrap(string text, float maxWidth, int maxLineCount, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return "";
		List<string> lines = new List<string>();
		foreach (string paragraph in text.Split('\n'))
		{
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (maxWidth > 0f && line.Length > 0 && PrintedLength(candidate, encoding) * c_CharWidth > maxWidth)
				{
					lines.Add(line);
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			lines.Add(line);
		}
		if (maxLineCount > 0 && lines.Count > maxLineCount) lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
		return string.Join("\n", lines.ToArray());
	}

	/// <summary>Number of printed characters; with encoding, [RRGGBB] and [-] codes print nothing.</summary>
	static int PrintedLength(string line, bool encoding)
	{
		if (!encoding) return line.Length;
		int count = 0;
		for (int i = 0; i < line.Length; ++i)
		{
			if (line[i] == '[')
			{
				if (i + 2 < line.Length && line[i + 1] == '-' && line[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < line.Length && line[i + 7] == ']' && IsHex(line, i + 1, 6)) { i += 7; continue; }
			}
			++count;
		}
		return count;
	}

	static bool IsHex(string s, int start, int length)
	{
		for (int i = start; i < start + length; ++i)
		{
			if (System.Uri.IsHexDigit(s[i]) == false) return false;
		}
		return true;
	}
}
