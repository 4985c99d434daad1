/*
 * Cave list item whose background is chosen from its order value, cycling through Plain1, Rock,
 * Plain2 and Lava. Rock and plain items turn on one decoration set, chosen in turn by a static
 * counter shared by all instances; ResetCount starts that cycle again. SetLastItem swaps both
 * borders to a faded sprite, flips them vertically and hides this item's decorations.
 */
using UnityEngine;

[System.Serializable]
public class DecorationObjects
{
	public GameObject[] decorationsArray;
}

public class GenericCaveListItem : BaseCaveListItem
{
	public enum ItemBackground { Plain1 = 0, Rock, Plain2, Lava, NumBackgrounds };

	public UISprite PlainBackground;
	public GameObject RockBackground;
	public UISprite RockTop;
	public UISprite RockBottom;
	public UISprite BorderLeft;
	public UISprite BorderRight;
	public GameObject LavaBackground;

	public DecorationObjects[] Decorations;

	private static string s_fadedBorderSpriteName = "raid_bg_divider_fade";
	/// <summary>
	/// This counter is static, so decoration sets rotate across every instance until ResetCount is
	/// called.
	/// </summary>
	private static int m_decoratedItemCount = 0;
	/// <summary>
	/// −1 means no decoration set has been shown on this item.
	/// </summary>
	private int m_whichDecorationSet = -1;

	public static void ResetCount()
	{
		m_decoratedItemCount = 0;
	}

	public void SetGenericItemData(int orderValue, float backgroundLuminance)
	{
		m_orderValue = orderValue;
		InitBackground(backgroundLuminance);
	}

	public void SetLastItem()
	{
		BorderLeft.spriteName = s_fadedBorderSpriteName;
		BorderRight.spriteName = s_fadedBorderSpriteName;
		// Negating the y scale flips the border, so calling SetLastItem twice flips it back.
		BorderLeft.transform.localScale = new Vector3(BorderLeft.transform.localScale.x, -BorderLeft.transform.localScale.y, BorderLeft.transform.localScale.z);
		BorderRight.transform.localScale = new Vector3(BorderRight.transform.localScale.x, -BorderRight.transform.localScale.y, BorderRight.transform.localScale.z);
		HideDecorations();
	}

	protected void InitBackground(float backgroundLuminance)
	{
		// Negative values use Plain1; otherwise the value is taken modulo 4, e.g. 5 gives Rock and
		// 7 gives Lava.
		ItemBackground backgroundTileType = (ItemBackground)(m_orderValue < 0 ? 0 : m_orderValue % ((int)ItemBackground.NumBackgrounds));

	    switch (backgroundTileType)
	    {
			case ItemBackground.Rock:
				RockBackground.SetActive(true);
				RockTop.color = new Color(backgroundLuminance, backgroundLuminance, backgroundLuminance);
				RockBottom.color = new Color(backgroundLuminance, backgroundLuminance, backgroundLuminance);
				ShowDecorations();
				break;
			case ItemBackground.Lava:	LavaBackground.SetActive(true);	break;
			case ItemBackground.Plain1:
			case ItemBackground.Plain2:
				PlainBackground.gameObject.SetActive(true);
				// The luminance scales the sprite's current colour rather than replacing it.
				PlainBackground.color = new Color(PlainBackground.color.r * backgroundLuminance, PlainBackground.color.g * backgroundLuminance, PlainBackground.color.b * backgroundLuminance);
				ShowDecorations();
				break;
		}

		// Rock and Lava items stretch the plain background to a y scale of 2.
		if(backgroundTileType != ItemBackground.Plain1 && backgroundTileType != ItemBackground.Plain2)
		{
			Vector3 newScale = PlainBackground.gameObject.transform.localScale;
			newScale.y = 2f;
			PlainBackground.gameObject.transform.localScale = newScale;
		}
	}

	private void ShowDecorations()
	{
		if (Decorations.Length > 0)
		{
			// Example: with 3 sets and a counter of 4, this item uses set 1.
			m_whichDecorationSet = m_decoratedItemCount % Decorations.Length;

			foreach (GameObject decoration in Decorations[m_whichDecorationSet].decorationsArray)
			{
				decoration.SetActive(true);
			}

			m_decoratedItemCount++;
		}
	}

	private void HideDecorations()
	{
		if (Decorations.Length > 0 && m_whichDecorationSet != -1)
		{
			foreach (GameObject decoration in Decorations[m_whichDecorationSet].decorationsArray)
			{
				decoration.SetActive(false);
			}
		}
	}
}
