/*
 * Base class for grid buttons that show an immortal at a tier, with a badge whose state is looked
 * up in BadgeController under the key "guardpost_" plus the immortal. Setting Immortal first lets
 * the subclass redraw through ChangeImmortal, then rebuilds the badge key and tries to show the
 * badge. Enabling the button tries to show the badge again, and disabling it hides the badge. A
 * click clears the badge and raises Clicked. An info click raises InfoClicked and then plays the
 * creature's info audio. Subclasses decide how the immortal, the tier and the selection are drawn.
 */
using System;
using UnityEngine;

public abstract class GuardPostGridButton : MonoBehaviour
{
    public GameObject                       Badge;

    public UIDragPanelContents              DragPanelContents;
    public UIDragPanelContents              OverlayDragPanelContents;

    protected string m_immortal;
    protected uint m_tier;
    /// <summary>
    /// Badge key, kept in step with m_immortal by ChangeBadgeName; it stays null until Immortal is
    /// first set, so an earlier RefreshBadge looks up a null key.
    /// </summary>
    private string m_badgeName;

    public event Action<GuardPostGridButton> Clicked;
    public event Action<GuardPostGridButton> InfoClicked;

    public string Immortal
    {
        get
        {
            return m_immortal;
        }
        set
        {
            ChangeImmortal(value);
            ChangeBadgeName();
        }
    }

    public uint Tier
    {
        get
        {
            return m_tier;
        }
        set
        {
            ChangeTier(value);
        }
    }

    public uint DisplayTier
    {
        get
        {
            // Tier is stored zero-based and shown one-based, so m_tier 0 is displayed as 1.
            return m_tier + 1;
        }
    }

    public bool Selected
    {
        set
        {
            ChangeSelected(value);
        }
    }


    virtual protected void OnEnable()
    {
        RefreshBadge(BadgeState.TRY_SHOW);
    }

    virtual protected void OnDisable()
    {
        Badge.SetActive(false);
    }

    private void OnClick()
    {
        // The badge is cleared before listeners run, so Clicked handlers already see it off.
        RefreshBadge(BadgeState.DISABLE);

        if (Clicked != null)
        {
            Clicked(this);
        }
    }
    private void OnInfoClick() 
    {
        if (InfoClicked != null)
        {
            InfoClicked(this);
        }

        // Audio plays only when the creature loads and has at least one CreatureController,
        // counting inactive children; the first controller's audio settings are used.
        GameObject creature = BundleManager.LoadCreature( DkUtil.StripPrefabName( Immortal ) );
        if ( creature != null )
        {
           CreatureController[] controllers = creature.GetComponentsInChildren<CreatureController>(true);
           if ( controllers.Length > 0 )
           {
              AudioController.SetSwitch( AudioController.Groups.Creature, controllers[0].Audio.CreatureSwitch, this.gameObject );
              AudioController.PostEvent( AudioController.Creatures.Info, this.gameObject );
              AudioController.PostEvent(controllers[0].Audio.InfoButtonClicked, 0);
           }
        }
    }

    protected abstract void ChangeImmortal(string immortal);
    protected abstract void ChangeTier(uint tier);
    protected abstract void ChangeSelected(bool selected);

    private void ChangeBadgeName()
    {
        m_badgeName = "guardpost_" + m_immortal;

        RefreshBadge(BadgeState.TRY_SHOW);
    }

    /// <summary>
    /// With an enabled badge, TRY_SHOW turns the Badge object on, and DISABLE clears the stored
    /// flag and turns the object off. With no enabled badge, only DISABLE acts, hiding a Badge that
    /// is still visible; TRY_SHOW then leaves it as it is.
    /// </summary>
    private void RefreshBadge(BadgeState refreshBadge = BadgeState.TRY_SHOW)
    {
        if (BadgeController.IsBadgeEnabled(m_badgeName))
        {
            if (refreshBadge == BadgeState.DISABLE)
            {
                BadgeController.DisableBadge("guardpost_" + Immortal);
                Badge.SetActive(false);
            }
            else
            {
                Badge.SetActive(true);
            }
        }
        else if (refreshBadge == BadgeState.DISABLE && Badge.activeSelf)
        {
            Badge.SetActive(false);
        }
    }

    private enum BadgeState
    {
        TRY_SHOW,
        DISABLE
    }
}
