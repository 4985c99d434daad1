/*
 * Holds the widgets of one guild chat row and forwards its perks and donate clicks to whatever
 * actions the chat view assigned; nothing happens when no action is set.
 */
using System;
using UnityEngine;

public class GuildWindowChatItem : MonoBehaviour
{
    public UISprite Background;
    public UISprite Icon;
    public UILabel Name;
    public UILabel TimeStamp;
    public UILabel Message;
	public UILabel IconLabel;
	
	public Color BackgroundColor1;
	public Color BackgroundColor2;
    public Color LevelUpBackgroundColor;
    public Color LeaderLieutenantBackgroundColor;
    public Action OnPerksButtonClicked;
    public Action OnDonateButtonClicked;
    
    public GameObject DonateButton;
    public GameObject PerksButton;
    
    /// <summary>
    /// Write-only switch between the two alternating row colours; true picks BackgroundColor1.
    /// </summary>
    public bool UseAlternateBackgroundColor
    {
        set { this.Background.color = value ? this.BackgroundColor1 : this.BackgroundColor2; }
    }

    public void OnClickPerks()
    {
        if (this.OnPerksButtonClicked != null)
        {
            this.OnPerksButtonClicked();
        }
    }
    
    public void OnClickDonate()
    {
        if (this.OnDonateButtonClicked != null)
        {
            this.OnDonateButtonClicked();
        }
    }
    
}
