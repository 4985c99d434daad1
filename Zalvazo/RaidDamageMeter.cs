/*
 * Shows raid progress as a percentage label and a row of earned stars. In attack raids it polls
 * the combat manager's total damage percent every quarter second and lights stars as
 * DkUtil.CalculateStars rises, also counting the heart's destruction. In defense raids the stars
 * are hidden and the label follows the heart's remaining health from its DamageReceived event. A
 * flag tracks subscriptions, so registering twice or unregistering while unregistered does
 * nothing; combat end and OnDestroy both unregister.
 */
using UnityEngine;

public class RaidDamageMeter : MonoBehaviour
{
    public UILabel DamageLabel;
    public UISprite[] Stars;
    public GameObject StarsParent;
    public GameObject IconAttack;
    public string RewardStarSpriteName;

    private int m_damagePercent;
    private bool m_heartDestroyed;
    private int m_numStars;
    private bool m_registeredForUpdates;

    private void Start()
    {
        if (IsDefenseRaid())
        {
            // Defense raids start at 100, matching a heart at full health, since their label shows
            // health remaining rather than damage dealt.
            m_damagePercent = 100;
            StarsParent.SetActive(false);
        }
        else
        {
            if (GameManager.CombatType == dkprotocol.CombatType.PVE_CHALLENGE)
            {
                // No damage meter for Challenge
                gameObject.SetActive(false);
                // Returning here skips registration, the label and polling entirely for
                // challenges.
                return;
            }

            m_damagePercent = 0;
            StarsParent.SetActive(true);
        }

        // The flag is cleared first so this first registration call subscribes.
        m_registeredForUpdates = false;
        RegisterForUpdates(true);

        SetDamageLabel(m_damagePercent);

        // Only raids auto update damage, defenses update when the heart takes damage
        if (!MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon &&
            !IsDefenseRaid())
        {
            InvokeRepeating("UpdateDamage", 0.0f, 0.25f);
        }
    }

    void OnDestroy()
    {
        RegisterForUpdates(false);
    }

    void CombatManager_OnCombatEnd()
    {
        // Polling stops at combat end, so the label and stars keep their final values.
        CancelInvoke("UpdateDamage");
        RegisterForUpdates(false);
        AudioController.PostEvent(AudioController.Global.HeartCritOff);
    }

    private void RegisterForUpdates(bool register)
    {
        if (GameManager.CombatManager != null)
        {
            if (register && !m_registeredForUpdates)
            {
                // Subscribe to events:
                // Attack and defense raids subscribe to different events
                Building dungeonHeart = null;

                if (GameManager.Layout != null)
                {
                    dungeonHeart = GameManager.Layout.GetDungeonHeart();
                }

                if (dungeonHeart != null)
                {
                    if (!IsDefenseRaid())
                    {
                        dungeonHeart.DungeonObjectDestroyed += dungeonHeart_DungeonObjectDestroyed;
                    }
                    else
                    {
                        dungeonHeart.DamageReceived += dungeonHeart_DamageReceived;
                    }
                }

                if (GameManager.CombatController != null)
                {
                    GameManager.CombatManager.OnCombatEnd += CombatManager_OnCombatEnd;
                }

                m_registeredForUpdates = true;
            }
            else if (!register && m_registeredForUpdates)
            {
                // Attack and defense raids subscribe to different events
                Building dungeonHeart = null;

                if (GameManager.Layout != null)
                {
                    dungeonHeart = GameManager.Layout.GetDungeonHeart();
                }

                if (dungeonHeart != null)
                {
                    if (!IsDefenseRaid())
                    {
                        dungeonHeart.DungeonObjectDestroyed -= dungeonHeart_DungeonObjectDestroyed;
                    }
                    else
                    {
                        dungeonHeart.DamageReceived -= dungeonHeart_DamageReceived;
                    }
                }

                if (GameManager.CombatController != null)
                {
                    GameManager.CombatManager.OnCombatEnd -= CombatManager_OnCombatEnd;
                }

                m_registeredForUpdates = false;
            }
        }
    }

    private void dungeonHeart_DungeonObjectDestroyed(IDungeonObject obj, IDungeonObject destroyer, DamageType damageType)
    {
        m_heartDestroyed = true;
        UpdateStars();
    }

    private void dungeonHeart_DamageReceived(IDungeonObject obj, IDungeonObject damager, int delta)
    {
        Building b = obj as Building;

        float pct = 0;

        // A zero max leaves pct at 0 and avoids dividing by zero; otherwise, for example, 750 of
        // 1000 hit points gives 0.75 and a label of 75.
        if (b.MaxHitPoints > 0)
        {
            pct = (float)b.HitPoints / (float)b.MaxHitPoints;
        }

        // Defense raids calculate their damage directly from the heart's remaining health
        SetDamageLabel((int)Mathf.Round(pct * 100.0f));
    }

    private void UpdateDamage()
    {
        if (GameManager.CombatManager != null)
        {
            int damagePerc = GameManager.CombatManager.GetDamagePercent(CombatManager.CalculateDamagePercentMode.TOTAL);

            if (m_damagePercent != damagePerc)
            {
                // The recovered message fires only when damage crosses 50 upward, e.g. from 48 to
                // 52, and not on later changes that stay at or above 50.
                if (damagePerc >= 50 && m_damagePercent < 50)
                {
                    RaidUIController.TriggerImmortalRecoveredMessage();
                }

                m_damagePercent = damagePerc;

                UpdateStars();
                SetDamageLabel(m_damagePercent);
            }
        }
    }

    private void SetDamageLabel(int damagePercent)
    {
        if (DamageLabel != null)
        {
            DamageLabel.text = StringTables.Ui["GENERIC_PERCENT_FORMAT", damagePercent];

            // Play pop animation
            TweenScale popAnim = DamageLabel.GetComponent<TweenScale>();

            if (popAnim != null)
            {
                // Reset before Play restarts the pop from its beginning, so every update pops even
                // if the previous pop is still running.
                popAnim.Reset();
                popAnim.Play(true);
            }
        }
    }

    private void UpdateStars()
    {
        if (IsDefenseRaid())
        {
            return;
        }

        int stars = DkUtil.CalculateStars((uint)m_damagePercent, m_heartDestroyed);

        // Stars only ever increase: each star between the current count and the new total is lit
        // in order, so going from 1 to 3 lights Stars[1] and Stars[2] and posts the earn sound
        // twice.
        while (stars > m_numStars)
        {
            UISprite starToUpdate = Stars[m_numStars];

            // A star already showing the reward sprite is not popped again, but it is still
            // counted and still plays the sound.
            if (starToUpdate != null && starToUpdate.spriteName != RewardStarSpriteName)
            {
                TweenScale popAnim = starToUpdate.GetComponent<TweenScale>();

                if (popAnim != null)
                {
                    popAnim.Reset();
                    popAnim.Play(true);
                }

                starToUpdate.spriteName = RewardStarSpriteName;
            }

            // Always incremenet numStars so we don't get stuck in the while loop.
            ++m_numStars;

            AudioController.PostEvent(AudioController.Ui.EarnStar);
        }
    }

    private bool IsDefenseRaid()
    {
        // A non-null defense raid on the game manager marks this combat as a defense, which
        // switches the label's meaning, hides the stars and changes which heart event is
        // subscribed.
        return GameManager.DefenseRaid != null;
    }
}
