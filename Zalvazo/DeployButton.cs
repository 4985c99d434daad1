/*
 * One button of the raid's deploy bar (and, not pressable, of the raid-ready army list): a creature
 * type of the player's army with the number left. Pressing it selects it, which makes it the combat
 * controller's current deploy button; a tap on the dungeon then deploys through OnDeploy, and each
 * deploy counts one down. When none are left the button is depleted, except the active immortal:
 * once deployed its button switches to Control, so a later tap commands the immortal instead.
 */
using System;
using UnityEngine;

public class DeployButton : MonoBehaviour
{
    public enum DeployButtonBehavior
    {
        Deploy,
        Control,
    }

    public UISprite Icon;
    public UILabel CountLabel;
    public GameObject SelectedHighlight;
    public GameObject Content;
    public GameObject Timer;
    public UILabel TimerLabel;

    public event Action<DeployButton> OnPressed;
    public event Action<DeployButton, IntVector2> OnDeploy;
    public event Action<DeployButton> OnCreatureDepleted;

    private uint m_count;
    private bool m_selected;
    private bool m_visible = true;
    private bool m_timerEnabled;
    private ArmyData m_army;

    public string CreatureType { get; private set; }
    public MinionType MinionType { get; private set; }
    public DeployButtonBehavior State { get; private set; }
    public Creature ControlledCreature { get; set; }
    public int OrderValue { get; set; }
    public bool Pressable { get; set; }
    public UIDragPanelContents DragPanelContents { get; set; }

    public bool Selected
    {
        get { return m_selected; }
    }

    /// <summary>
    /// True while something is left to deploy, or the deployed immortal can be commanded.
    /// </summary>
    public bool IsEnabled
    {
        get { return CreatureType != null && (m_count > 0 || State == DeployButtonBehavior.Control); }
    }

    public bool Visible
    {
        get { return m_visible; }
        set
        {
            m_visible = value;
            if (Content != null)
            {
                Content.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Shows the active immortal's revival countdown on the button.
    /// </summary>
    public bool TimerEnabled
    {
        get { return m_timerEnabled; }
        set
        {
            m_timerEnabled = value;
            if (Timer != null)
            {
                Timer.SetActive(value);
            }
        }
    }

    public void SetArmyCreature(ArmyData.ArmyCreature creature, MinionType minionType, ArmyData army)
    {
        CreatureType = creature.creature;
        MinionType = minionType;
        m_army = army;
        m_count = creature.count;
        State = DeployButtonBehavior.Deploy;
        if (Icon != null)
        {
            Icon.spriteName = DkUtil.GetCreatureSpriteName(creature.creature, DkUtil.CreatureSpriteType.Deployable);
            Icon.gameObject.SetActive(true);
        }
        UpdateCount();
    }

    public void SetEmptySlot()
    {
        CreatureType = null;
        m_count = 0;
        m_army = null;
        if (Icon != null)
        {
            Icon.gameObject.SetActive(false);
        }
        UpdateCount();
    }

    public void OnPress(bool isDown)
    {
        if (!isDown || !Pressable || !IsEnabled)
        {
            return;
        }
        SetSelected(true);
        if (OnPressed != null)
        {
            OnPressed(this);
        }
    }

    public void SetSelected(bool selected)
    {
        m_selected = selected;
        if (SelectedHighlight != null)
        {
            SelectedHighlight.SetActive(selected);
        }
        if (GameManager.CombatController == null)
        {
            return;
        }
        if (selected)
        {
            GameManager.CombatController.CurrentDeployButton = this;
        }
        else if (GameManager.CombatController.CurrentDeployButton == this)
        {
            GameManager.CombatController.CurrentDeployButton = null;
        }
    }

    /// <summary>
    /// Asks for one creature of this button on the tile.
    /// </summary>
    public void Deploy(IntVector2 tile)
    {
        if (State == DeployButtonBehavior.Deploy && m_count > 0 && OnDeploy != null)
        {
            OnDeploy(this, tile);
        }
    }

    public void DecrementCount()
    {
        if (m_count > 0)
        {
            m_count--;
        }
        UpdateCount();
        if (m_count > 0)
        {
            return;
        }

        if (MinionType == MinionType.MT_ACTIVE_IMMORTAL && ControlledCreature != null)
        {
            State = DeployButtonBehavior.Control;
            return;
        }

        if (OnCreatureDepleted != null)
        {
            OnCreatureDepleted(this);
        }
    }

    private void UpdateCount()
    {
        if (CountLabel != null)
        {
            CountLabel.text = CreatureType != null ? m_count.ToString() : string.Empty;
        }
    }

    private void Update()
    {
        if (!m_timerEnabled || TimerLabel == null || m_army == null)
        {
            return;
        }
        ArmyData.OwnedImmortal immortal = m_army.GetActiveOwnedImmortal();
        long leftMS = immortal != null ? immortal.CooldownTimeLeftMS : 0;
        TimerLabel.text = leftMS > 0 ? DkUtil.FormatTimerTextMS(leftMS) : string.Empty;
    }
}
