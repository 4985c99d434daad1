/*
 * Shows one guild banner, an icon sprite over a banner sprite each tinted by its own colour, and
 * reports taps together with the banner id.
 */
using System;
using UnityEngine;

public class GuildWindowGuildIcon : MonoBehaviour
{
    public UISprite Highlight;
    public UISprite Icon;
    public UISprite Banner;
    public UIDragPanelContents DragPanelContents;

    public Action<GuildWindowGuildIcon, uint> OnClickButton;

    public uint IconId;

    private void Awake()
    {
        // Loads guild client data so that Set(uint) has a banner list to search.
        GameManager.LoadGuildClientDataIfNeeded();
    }

    public void HighlightButton() 
    {
        if (Highlight != null)
            Highlight.enabled = true;        
    }

    public void UnhighlightButton() 
    {
        if (Highlight != null)
            Highlight.enabled = false;
    }
    
    private void OnClick()
    {
	    if(OnClickButton != null)
        	OnClickButton(this, IconId);
        
		HighlightButton();
    }

    /// <summary>
    /// Searches the banners one by one; when no id matches, the icon is left unchanged.
    /// </summary>
    public void Set(uint bannerId)
    {
        foreach (GuildClientData.GuildBannerData icon in GameManager.GuildClientData.banners)
        {
           if (icon.id == bannerId)
            {
                Set(icon);
                break;
            }
        }
    }

    public void Set(GuildClientData.GuildBannerData banner)
    {
        IconId = banner.id;
        Icon.spriteName = banner.icon;
        Banner.spriteName = banner.banner;

        // Shifting left by 8 turns 0xRRGGBB into the RGBA form IntToColor reads; 0xFF8000 gives
        // red 1, green about 0.5 and blue 0, and alpha is then forced to 1.
        Color iconColor = NGUIMath.IntToColor(banner.iconColor << 8);
        iconColor.a = 1.0f;
        Icon.color = iconColor;

        Color bannerColor = NGUIMath.IntToColor(banner.bannerColor << 8);
        bannerColor.a = 1.0f;
        Banner.color = bannerColor;
    }
}
