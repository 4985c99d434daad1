/*
 * Shows one perk entry in the perk grid. SetPerk stores the perk name and sets the icon and title,
 * then calls Refresh. Refresh reads the perk's current level again for the tier badges and its
 * description. OnInfoClick toggles an info bar that repeats the tier beside the name and
 * description.
 */
using System;
using UnityEngine;

public class PerksGridIcon : MonoBehaviour
{
    [Serializable]
    public class InfoBar
    {
        public GameObject ParentObject;

        public UIDragPanelContents DragPanelContents;

        public UIForwardEvents EventForwarder;

        public UILabel Name;

        public UILabel Description;

        public PerksGridIcon.TierWidget InfoTier;
    }

    [Serializable]
    public class TierWidget
    {
        public GameObject ParentObject;

        public UILabel Tier;
    }

    public UISprite Icon;

    public PerksGridIcon.TierWidget PerkTier;

    public PerksGridIcon.InfoBar Info;

    public UIDragPanelContents IconDragPanelContents;

    public UIForwardEvents IconEventForwarder;

    public bool UseInfoButtonAudio;

    /// <summary>
    /// Tracks whether the info bar is open; it starts false.
    /// </summary>
    private bool m_infoShowing;

    public string PerkName { get; private set; }

    public void SetPerk(string perk)
    {
        this.PerkName = perk;
        this.Icon.spriteName = DkUtil.GetPerkSpriteName(this.PerkName);
        this.Icon.MakePixelPerfect();
        this.Info.Name.text = this.GetTitle(this.PerkName);
        this.Refresh();
    }

    public void Refresh()
    {
        // The tier is the perk level plus one. A level of -1 gives tier 0, which hides both tier
        // badges, and level 0 shows "1".
        this.SetTier((uint)(GameManager.CoreData.GuildPerks.PerkLevel(this.PerkName) + 1));
        this.Info.Description.text = this.GetDescription(this.PerkName);
    }

    private void OnInfoClick()
    {
        if (this.UseInfoButtonAudio)
        {
            // The sound is chosen from the state before the toggle: a closed bar plays the open
            // event, and an open bar plays the close event.
            if (!this.m_infoShowing)
            {
                AudioController.PostEvent(AudioController.UiPanels.InfoOpen, 0f);
            }
            else
            {
                AudioController.PostEvent(AudioController.UiPanels.InfoClose, 0f);
            }
        }
        this.m_infoShowing = !this.m_infoShowing;
        this.Info.ParentObject.SetActive(this.m_infoShowing);
    }

    private void SetTier(uint tier)
    {
        if (tier <= 0u)
        {
            this.PerkTier.ParentObject.SetActive(false);
            this.Info.InfoTier.ParentObject.SetActive(false);
        }
        else
        {
            this.PerkTier.ParentObject.SetActive(true);
            this.Info.InfoTier.ParentObject.SetActive(true);
            this.PerkTier.Tier.text = tier.ToString();
            this.Info.InfoTier.Tier.text = tier.ToString();
            this.PerkTier.Tier.MakePixelPerfect();
            this.Info.InfoTier.Tier.MakePixelPerfect();
        }
    }

    private string GetTitle(string perk)
    {
        // The title gets a trailing colon, so the name label reads as a heading before the
        // description.
        return GameManager.CoreData.GuildPerks.GetPerkTitle(perk) + ":";
    }

    private string GetDescription(string perk)
    {
        return GameManager.CoreData.GuildPerks.GetPerkDescription(perk);
    }
}
