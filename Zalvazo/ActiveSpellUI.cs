/*
 * Shows the HUD panel for the spellbook's active spell. EnableUIForActiveSpell fills in the icon,
 * name, help text, mana cost, tier and cancel text, and rewinds the cancel animation. DisableUI
 * hides the whole panel, and Start calls it on load. SetSpellCounterValue and StartCancelTween run
 * the two tweens after that, and HandleCancelClick passes the cancel button on to the spellbook.
 * Every widget reference is optional, and a missing one is skipped.
 */
using System;
using UnityEngine;

public class ActiveSpellUI : MonoSingleton<ActiveSpellUI>
{
    public GameObject SharedRoot;

    public UISprite SpellIcon;

    public UILabel SpellNameLabel;

    public UILabel SpellHelpLabel;

    public UILabel ManaCostLabel;

    public UISprite ManaIcon;

    public UILabel SpellTierLabel;

    public UILabel UseCounterLabel;

    public UILabel CameraHelpLabel;

    public UILabel CancelLabel;

    public UITweenGroup CancelTween;

    public UITweenGroup UseCounterTween;

    private void Start()
    {
        this.DisableUI();
    }

    public void EnableUIForActiveSpell()
    {
        // Leaves the panel as it is when there is no spellbook, no active spell or no root. It
        // also does nothing while the main tutorial runs with a TutorialController present.
        if (GameManager.Spellbook == null || GameManager.Spellbook.ActiveSpell == null || this.SharedRoot == null || (MonoSingleton<TutorialController>.Instance != null && DkUtil.InMainTutorial))
        {
            return;
        }
        this.SharedRoot.SetActive(true);
        if (this.UseCounterLabel != null)
        {
            // The counter starts empty for each new spell, and SetSpellCounterValue fills it
            // later.
            this.UseCounterLabel.text = string.Empty;
        }
        string type = GameManager.Spellbook.ActiveSpell.Type;
        if (this.SpellIcon != null)
        {
            this.SpellIcon.spriteName = DkUtil.GetSpellSpriteName(type, DkUtil.SpellSpriteType.Default);
        }
        if (this.SpellNameLabel != null)
        {
            this.SpellNameLabel.text = DkUtil.GetSpellDisplayName(type);
        }
        if (this.SpellHelpLabel != null)
        {
            this.SpellHelpLabel.text = DkUtil.GetSpellBriefHelpText(type);
        }
        if (this.ManaCostLabel != null)
        {
            this.ManaCostLabel.gameObject.SetActive(true);
            this.ManaCostLabel.text = string.Format("{0}", GameManager.Spellbook.ActiveSpell.ManaToConsume);
        }
        if (this.ManaIcon != null)
        {
            this.ManaIcon.gameObject.SetActive(true);
        }
        if (this.SpellTierLabel != null)
        {
            // The tier is shown one higher, so a Tier of 0 reads as "1".
            this.SpellTierLabel.text = string.Format("{0}", GameManager.Spellbook.ActiveSpell.Tier + 1u);
        }
        if (this.CancelLabel != null)
        {
            this.CancelLabel.text = StringTables.Ui["SPELL_CANCEL", new object[0]];
        }
        if (this.CancelTween != null)
        {
            // Stopping the tween and rewinding it to its first frame means a later
            // StartCancelTween plays from the start.
            this.CancelTween.Stop();
            this.CancelTween.FirstFrame();
        }
    }

    public void DisableUI()
    {
        if (this.SharedRoot == null)
        {
            return;
        }
        this.SharedRoot.SetActive(false);
    }

    public void SetSpellCounterValue(string value)
    {
        // Only a changed value replays the counter tween, so sending the same text again doesn't
        // restart it.
        if (this.UseCounterLabel != null && this.UseCounterLabel.text != value)
        {
            this.UseCounterLabel.text = value;
            if (this.UseCounterTween != null)
            {
                this.UseCounterTween.Play(0f);
            }
        }
    }

    public void StartCancelTween()
    {
        if (this.CancelTween != null)
        {
            this.CancelTween.Play(0f);
        }
    }

    public void HandleCancelClick()
    {
        if (GameManager.Spellbook == null)
        {
            return;
        }
        GameManager.Spellbook.CancelActiveSpell();
    }
}
