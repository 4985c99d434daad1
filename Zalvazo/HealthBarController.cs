/*
 * Floating health bar bound to one dungeon object. SetOwner subscribes to the owner's destroyed,
 * damage and healing events, colours the bar as enemy or friendly, sets the fill from hit points
 * and starts with the bar hidden. Each damage or healing event refills the bar and shows it while
 * health is below full. An enemy bar hides again HealthBarLifetime seconds later through Invoke; a
 * friendly bar stays up once shown. The FloatingController runs only while the bar or the defender
 * icon is visible, and when the owner is destroyed the bar unsubscribes and destroys its own
 * GameObject.
 */
using UnityEngine;

public class HealthBarController : MonoBehaviour
{
    public FloatingUIController FloatingController   = null;
    public UISlider             Slider               = null;
    public UISprite             DefenderIcon         = null;
    public Color                EnemyColor           = Color.black;
    public Color                FriendlyColor        = Color.black;

    public float HealthBarLifetime = 2.0f;

    private IDungeonObject  m_owner             = null;
    private float           m_percentage        = 0.0f;
    private bool            m_isEnemy           = false;
    private bool            m_isDefender        = false;

    public void SetOwner(IDungeonObject owner)
    {
        // if you already own something and that thing is different from what you're currently being owned by then unregister
        if (m_owner != null && m_owner != owner)
        {
            RegisterForEvents(false);
        }

        m_owner = owner;

        if (m_owner != null)
        {
            RegisterForEvents(true);

            if (owner is Building)
            {
                // A building counts as an enemy only when GameManager.DefenseRaid is null.
                m_isEnemy       = GameManager.DefenseRaid == null;
                m_isDefender    = false;
            }
            else if (owner is Creature)
            {
                m_isDefender    = ((Creature)owner).Team == Creature.TeamType.Defensive;
                // Outside a defense raid, defensive creatures are the enemies; during one the
                // sides flip, so non-defensive creatures are the enemies.
                m_isEnemy       = GameManager.DefenseRaid == null ? m_isDefender : !m_isDefender;
            }

            // An owner that is neither Building nor Creature keeps the flags left by any previous
            // owner, and those flags pick the colour here.
            Slider.foreground.GetComponent<UISprite>().color = m_isEnemy ? EnemyColor : FriendlyColor;
            
            SetBarFillPercentage(GetNormalizedHitPoints(m_owner));

            FloatingController.UpdatePosition(true);
            
            // The bar starts hidden even at reduced health and shows only on the next damage or
            // healing event; the defender icon is the exception.
            HideHealthBar();

            if (m_isDefender)
            {
                ShowDefenderIcon();
            }
        }
    }

    public IDungeonObject Owner
    {
        get
        {
            return m_owner;
        }
    }

    public void ShowHealthBar()
    {
        Slider.gameObject.SetActive(true);
        FloatingController.enabled = true;

        // Cancels a pending timed hide, so an explicit show stays up.
        CancelInvoke("HideHealthBar");
    }

    public void HideHealthBar()
    {
        Slider.gameObject.SetActive(false);

        // The floating controller keeps running while the defender icon is still visible, because
        // the icon still needs it.
        if (DefenderIcon == null || (DefenderIcon != null && !DefenderIcon.gameObject.activeSelf))
        {
            FloatingController.enabled = false;
        }
    }

    private void m_owner_DungeonObjectDestroyed(IDungeonObject obj, IDungeonObject sender, DamageType damageType)
    {
        RegisterForEvents(false);

        // Cancels every pending Invoke on this component, not only the hide, before the object is
        // destroyed.
        CancelInvoke();

        Destroy(gameObject);
    }

    private void m_owner_HealthChanged(IDungeonObject obj, IDungeonObject damager, int delta)
    {
        UpdateHealthBar();
    }

    private void RegisterForEvents(bool register)
    {
        if (register)
        {
            m_owner.DungeonObjectDestroyed += m_owner_DungeonObjectDestroyed;
            m_owner.DamageReceived += m_owner_HealthChanged;
            m_owner.HealingReceived += m_owner_HealthChanged;
        }
        else
        {
            m_owner.DungeonObjectDestroyed -= m_owner_DungeonObjectDestroyed;
            m_owner.DamageReceived -= m_owner_HealthChanged;
            m_owner.HealingReceived -= m_owner_HealthChanged;
        }
    }

    private void UpdateHealthBar()
    {
        if (Slider == null || m_owner == null)
        {
            return;
        }

        if (!m_owner.Dead)
        {
            if (m_isEnemy)
            {
                // A new hit on an enemy bar drops its pending hide, and SetPercentage then
                // schedules a fresh one.
                CancelInvoke("HideHealthBar");
            }

            SetPercentage(GetNormalizedHitPoints(m_owner));
        }
    }

    private void SetPercentage(float to)
    {
        SetBarFillPercentage(to);

        // Example: 30 of 120 hit points gives 0.25, so the bar shows; back at 120 it gives 1.0,
        // and an enemy bar hides after HealthBarLifetime (2 seconds by default).
        if (to < 1.0f)
        {
            ShowHealthBar(HealthBarLifetime);
        }
        else if (m_isEnemy)
        {
            Invoke("HideHealthBar", HealthBarLifetime);
        }
    }

    private void ShowHealthBar(float durationSeconds)
    {
        ShowHealthBar();

        if (m_isEnemy)
        {
            Invoke("HideHealthBar", durationSeconds);
        }
    }

    private void ShowDefenderIcon()
    {
        if (DefenderIcon != null)
        {
            DefenderIcon.gameObject.SetActive(true);
            FloatingController.enabled = true;
        }
    }

    private void HideDefenderIcon()
    {
        // Acts only for defender bars, and also stops the floating controller when the health bar
        // is hidden, in the same way as HideHealthBar.
        if (DefenderIcon != null && m_isDefender)
        {
            DefenderIcon.gameObject.SetActive(false);

            if (!Slider.gameObject.activeSelf)
            {
                FloatingController.enabled = false;
            }
        }
    }

    private void SetBarFillPercentage(float percentage)
    {
        m_percentage = percentage;
        Slider.sliderValue = m_percentage;
    }

    private static float GetNormalizedHitPoints(IDungeonObject owner)
    {
        // A zero maximum returns 0 instead of dividing by zero; otherwise it returns the ratio,
        // for example 45 / 60 = 0.75.
        return owner.MaxHitPoints == 0 ? 0 : (float)owner.HitPoints / (float)owner.MaxHitPoints;
    }
}
