/*
 * One entry in the library's spell grid. SetData stores the spell and sets its icon and badge; the
 * DisplayTier setter picks a known, researchable or locked look; and Selected tints the border. A
 * click clears the spell's badge and passes the item to the Clicked callback.
 */
using UnityEngine;
using System;

public class LibraryWindowListItem : MonoBehaviour {
    public UISprite     Icon   = null;
    public UISprite     LockIcon = null;
    public UISprite     Border = null;
    public GameObject   Level  = null;
    public UILabel      LevelLabel = null;
    public GameObject   Badge  = null;
    public Color        SelectedBorderColor   = Color.yellow;
    public Color        UnselectedBorderColor = Color.white;

    /// <summary>
    /// Set by the owning window to its selection handler; left null, clicks only clear the badge.
    /// </summary>
    public Action<LibraryWindowListItem> Clicked = null;

    private TieredSpellData m_data        = null;
    private uint            m_displayTier = 0;

    private enum RequirementStatus
    {
        SpellKnown,
        SpellNotKnown,
        SpellLocked
    }

    // ----------------------

    public TieredSpellData Data {
        get { return m_data; }
    }

    public uint DisplayTier {
        get { return m_displayTier; }
        set { SetDisplayTier(value); }
    }

    public bool Selected {
        set { Border.color = value ? SelectedBorderColor : UnselectedBorderColor; }
    }

    public void SetData(TieredSpellData data) {
        m_data = data;
        SetIcon(data.spell_name);
        OnEnable();
    }

    // ----------------------

    private void OnEnable() {
        // Spell data may not have been provided during awake
        if(m_data == null) {
            return;
        }

        // A badge that is enabled for this spell is shown, and the spell is added to the badge
        // disable cache.
        if(BadgeController.IsBadgeEnabled(m_data.spell_name)) {
            Badge.SetActive(true);
            BadgeController.AddToDisableCache(m_data.spell_name);
        }
        else {
            Badge.SetActive(false);
        }
    }

    private void SetIcon(string spell) {
        Icon.spriteName = DkUtil.GetSpellSpriteName(spell, DkUtil.SpellSpriteType.Default);
    }

    private void SetDisplayTier(uint tier) {
        m_displayTier = tier;

        // A display tier of 0 means the spell is not known; the player's requirements then decide
        // between the researchable and locked looks.
        if(m_displayTier > 0) {
            SetLocked(RequirementStatus.SpellKnown);
            LevelLabel.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", m_displayTier];
        }
        else if(m_data.requirements.MeetsRequirements(GameManager.CurrentPlayer)) {
            SetLocked(RequirementStatus.SpellNotKnown);
        }
        else {
            SetLocked(RequirementStatus.SpellLocked);
        }
    }

    /// <summary>
    /// Known spells show the level and full-colour icon; all others are grayscale, and only the
    /// locked state adds the lock icon.
    /// </summary>
    private void SetLocked(RequirementStatus status) {
        Level.SetActive(status == RequirementStatus.SpellKnown);
        LockIcon.gameObject.SetActive(status == RequirementStatus.SpellLocked);
        Icon.grayscale = (status != RequirementStatus.SpellKnown);
    }

    private void DisableBadge() {
        // The badge is disabled for this spell and hidden when it was enabled.
        if(BadgeController.IsBadgeEnabled(m_data.spell_name)) {
            BadgeController.DisableBadge(m_data.spell_name);
            Badge.SetActive(false);
        }
    }

    private void OnClicked() {
        DisableBadge();
        if(Clicked != null) {
            Clicked.Invoke(this);
        }
    }
}
