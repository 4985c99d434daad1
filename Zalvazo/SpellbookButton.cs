/*
 * One spell of the raid's spell bar. A click casts the spell (starting the combat in a raid), or,
 * when it is the spell being cast, cancels it; the spell then picks its target from the player's
 * touches through SpellsController. SpellbookController keeps SpellSelected and ButtonEnabled in
 * step with the spellbook and the player's mana.
 */
using UnityEngine;

public class SpellbookButton : MonoBehaviour
{
    public UISprite Icon;
    public UIButton Button;
    public GameObject SelectedHighlight;
    /// <summary>Size of the square button, used to lay the bar out.</summary>
    public float Height = 100.0f;
    public bool Empty;

    private string m_spellType;
    private bool m_spellSelected;
    private bool m_buttonEnabled = true;

    public string SpellType
    {
        get { return m_spellType; }
        set
        {
            m_spellType = value;
            if (Icon != null && !Empty)
            {
                Icon.spriteName = DkUtil.GetSpellSpriteName(value, DkUtil.SpellSpriteType.Deployable);
            }
        }
    }

    public bool SpellSelected
    {
        get { return m_spellSelected; }
        set
        {
            m_spellSelected = value;
            if (SelectedHighlight != null)
            {
                SelectedHighlight.SetActive(value);
            }
        }
    }

    public bool ButtonEnabled
    {
        get { return m_buttonEnabled; }
        set
        {
            m_buttonEnabled = value && !Empty;
            if (Button != null)
            {
                Button.isEnabled = m_buttonEnabled;
            }
        }
    }

    private void OnClick()
    {
        if (Empty || !m_buttonEnabled || GameManager.Spellbook == null)
        {
            return;
        }

        if (m_spellSelected)
        {
            GameManager.Spellbook.CancelActiveSpell();
            return;
        }

        int tier = GameManager.CurrentPlayer.GetSpellTier(m_spellType);
        if (GameManager.Spellbook.CastSpell(m_spellType, InputController.GetCenterScreenTile(), tier)
            && GameManager.CombatManager != null && DkUtil.IsCurrentGameState<PvpRaidState>())
        {
            GameManager.CombatManager.StartCombat(CombatManager.CombatStartReason.CAST_SPELL);
        }
    }
}
