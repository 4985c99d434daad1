/*
 * A single creature tile that shows an icon, a tier or count, a cost and requirement text, and
 * turns press-and-hold into repeated summons. OnClick starts a TouchInfo and OnRelease ends it,
 * summoning once if the hold never fired. Between them, Update advances its timer each frame, but
 * only while the button is enabled, no tutorial is running and the icon is not grayscale. Summon
 * and info presses are reported through the Clicked and InfoClicked callbacks. SetGrayscale and
 * SetEnabled share one rule for the disabled overlay: it shows when the icon is grayscale or the
 * button is disabled.
 */
using System;
using UnityEngine;

public class CreatureGridButton : MonoBehaviour
{
    public UIDragPanelContents ButtonDragPanelContents;
    public UIDragPanelContents DisabledOverlayDragPanelContents;
    
    public UISprite Icon;
    public UISprite Background;
    public UISprite Border;
    public GameObject Button;
    public GameObject InfoButton;
    public CostDisplay CostDisplay;
    public Transform LevelTransform;
    public UILabel LevelText;
    public Transform CountTransform;
    public UILabel CountText;
    public UILabel RequirementText;
    public UISprite DisabledOverlay;
    public GameObject Badge;
    public UITweenGroup SummonTweenGroup;
    
    public System.Action<CreatureGridButton> Clicked;
    public System.Action<CreatureGridButton> InfoClicked;
    
    public Color BorderTintNormal;
    public Color BorderTintGray;
    public Color BackgroundTintNormal;
    public Color BackgroundTintGray;

    public const float SummonPressDelay = 0.1f;     // How long you have to press before still summoning just 1 creature
    public const float SummonInterval = 0.5f;       // How often it will keep summoning 1 creature after the first
    public const float SummonMinDelay = 0.1f;       // The fastest it will keep summoning 1 creature
    public const float SummonHoldSpeedup = 1.20f;   // How fast the delay between summons decreases

    /// <summary>
    /// Gates hold summoning in Update and pulsing in PulseButton; it changes only through
    /// SetEnabled and starts false.
    /// </summary>
    bool m_enabled;

	string m_creature;
    public string Creature { get { return m_creature; } }

    uint m_tier;
    public uint Tier { get { return m_tier; } }
    public uint DisplayTier { get { return m_tier + 1; } }

    /// <summary>
    /// Set by OnClick and cleared by release, by ClearPendingTouch or while the button is disabled;
    /// Update treats a non-null value as a held press.
    /// </summary>
    TouchInfo pendingTouch;

    /// <summary>
    /// Static, so every button shares this one flag; a release on any button clears it.
    /// </summary>
    public static bool isPressed = false;

    void Update()
    {
        if (!m_enabled)
        {
            // A disabled button drops a held press without summoning, so a later OnRelease only
            // resets the press flags.
            pendingTouch = null;
            return;
        }

        if (pendingTouch == null)
        {
            return;
        }

        // Hold-to-summon is off during tutorials; a tap still summons once on release.
        if (DkUtil.InAnyTutorial)
        {
            return;
        }

        if (!Icon.grayscale)    // Icon.grayscale returning false represents whether you have enough resources to produce another of this creature.
        {
            // The timer advances only while the icon is in colour, so a hold pauses rather than
            // resets while resources are short.
            pendingTouch.SummonTimer += Time.deltaTime;

            if (!pendingTouch.Summoned && pendingTouch.SummonTimer > CreatureGridButton.SummonPressDelay)
            {
                pendingTouch.Summoned = true;
                // Subtracting the delay instead of zeroing the timer keeps this frame's overshoot,
                // so the next interval counts from the moment the threshold was crossed.
                pendingTouch.SummonTimer -= CreatureGridButton.SummonPressDelay;
                pendingTouch.SummonInterval = CreatureGridButton.SummonInterval;

                OnSummon();
            }
            else if (pendingTouch.Summoned && pendingTouch.SummonTimer > pendingTouch.SummonInterval)
            {
                pendingTouch.SummonTimer -= pendingTouch.SummonInterval;
                // Example: the gaps between repeats run 0.5, about 0.417, 0.347, 0.289 and so on,
                // each divided by 1.2, until they hit the 0.1 floor.
                pendingTouch.SummonInterval = Mathf.Max(pendingTouch.SummonInterval / CreatureGridButton.SummonHoldSpeedup, CreatureGridButton.SummonMinDelay);

                OnSummon();

                // OnRelease sees Summoned as true here, so ending the press adds no extra summon.
                if (CostDisplay != null && CostDisplay.CanAfford == false)
                {
                    // You don't have enough to summon another creature... Auto release
                    OnRelease();
                }
            }
        }
    }

    /// <summary>
    /// State of one press: whether the press delay has already fired a summon, the time gathered
    /// toward the next summon, and the current gap between repeats.
    /// </summary>
    private class TouchInfo
    {
        public bool Summoned;
        public float SummonTimer;
        public float SummonInterval;
    }

    public void ResetCostColor()
    {
        if(CostDisplay != null)
        {
            CostDisplay.SetLabelColor(global::CostDisplay.AffordableItemCost);
        }
    }

    public void SetCreature(string creature)
    {
        m_creature = creature;
        SetIcon(creature);
    }

    public void SetCount(uint count)
    {
        CountText.text = String.Format("x{0}", count);
        ShowCount(true);
    }

    public void SetTier(uint tier, bool show = true)
    {
        // The tier is stored zero-based and shown through DisplayTier one-based, so tier 0 reads
        // as 1.
        m_tier = tier;

        if(LevelText != null)
        {
            LevelText.text = DisplayTier.ToString();

            if (show)
            {
                ShowTier(true);
            }
        }

        // Requirements are refreshed only after SetCreature, because GetRequirementText looks the
        // creature up by name.
        if(!String.IsNullOrEmpty(m_creature))
        {
            CheckRequirements();
        }
    }

    public void ShowCount(bool showing)
    {
        // Count and level share one slot: showing one hides the other.
        CountTransform.gameObject.SetActive(showing);
        LevelTransform.gameObject.SetActive(!showing);
    }

    public void ShowTier(bool showing)
    {
        CountTransform.gameObject.SetActive(!showing);
        LevelTransform.gameObject.SetActive(showing);
    }

    public void HideCountAndTier()
    {
        CountTransform.gameObject.SetActive(false);
        LevelTransform.gameObject.SetActive(false);
    }

    public void SetTrainCost(CreatureData tierData)
    {
        CostDisplay.SetCost(tierData.GetTrainCost());
    }

    public void SetCost(CreatureData tierData)
    {
        CostDisplay.SetCost(tierData.GetCost());
    }

    public void ShowCost(bool showing)
    {
        if(CostDisplay != null)
        {
            if (showing)
            {
                CostDisplay.Show();
            }
            else
            {
                CostDisplay.Hide();
            }
        }
    }

    public void SetEnabled(bool enabled)
    {
        m_enabled = enabled;

        BoxCollider collider = Button.GetComponent<BoxCollider>();
        collider.enabled = enabled;
        // Same overlay rule as SetGrayscale, so the two calls can happen in either order.
        DisabledOverlay.gameObject.SetActive(Icon.grayscale || !enabled);
    }

    public bool IsEnabled()
    {
        return m_enabled;
    }

    public void SetGrayscale(bool grayscale)
    {
        Icon.grayscale = grayscale;
        Background.grayscale = grayscale;
        Border.grayscale = grayscale;
        DisabledOverlay.grayscale = grayscale;
        Border.color = grayscale ? BorderTintGray : BorderTintNormal;
        Background.color = grayscale ? BackgroundTintGray : BackgroundTintNormal;

        DisabledOverlay.gameObject.SetActive(Icon.grayscale || !m_enabled);
    }
    
    public void SetRequirementText(string text)
    {
        if(RequirementText != null)
        {
            RequirementText.supportEncoding = true;
            RequirementText.text = text;
        }
    }

    public bool CheckRequirements()
    {
        String requirementString = CreatureGrid.GetRequirementText(m_creature, m_tier);
        SetRequirementText(requirementString);

        // True means GetRequirementText found some requirement to show for this creature tier.
        return !String.IsNullOrEmpty(requirementString);
    }

    public void PulseButton()
    {
        // A held or disabled button is not pulsed.
        if(pendingTouch == null && m_enabled)
        {
            PlayTween();
        }
    }

    void SetIcon(string creature)
    {
        if(Icon != null)
        {
            Icon.spriteName = DkUtil.GetCreatureSpriteName(creature, false);
            Icon.MakePixelPerfect();
            DkUtil.FitKeepingRatio(Icon.transform, Background.cachedTransform.localScale, true);
        }
    }

    void PlayTween()
    {
        if(SummonTweenGroup != null)
        {
            // A running tween is left to finish rather than restarted.
            if (SummonTweenGroup.IsRunning)
            {
                return;
            }

            SummonTweenGroup.Play(0);
        }
    }

    public virtual void OnClick()
    {
        // Each press starts a new TouchInfo, dropping the state of any earlier press.
        pendingTouch = new TouchInfo();
        isPressed = true;
    }

    public virtual void OnRelease()
    {
        if (pendingTouch != null)
        {
            bool summoned = pendingTouch.Summoned;
            pendingTouch = null;

            // A press released before the hold delay fired summons exactly once here.
            if (!summoned)
            {
                OnSummon();
            }
        }

        isPressed = false;
        // Both flags are cleared even when this button had no pending press.
        SummonWindow.isBeingHeld = false;
    }

    public void ClearPendingTouch()
    {
        pendingTouch = null;
    }

    void OnInfoClick()
    {
        OnInfoClicked();
    }

    void OnSummon()
    {
        if (Clicked != null)
        {
            Clicked(this);
        }
    }

    void OnInfoClicked()
    {
        // Sounds play only when InfoClicked is assigned.
        if (InfoClicked != null)
        {
            InfoClicked(this);

            // play the sounds
            GameObject prefab = BundleManager.LoadCreature(DkUtil.StripPrefabName(m_creature));
            if(prefab != null)
            {
                // Audio settings come from the first CreatureController in the loaded prefab,
                // inactive children included; with no such controller, no sound plays.
                CreatureController[] controllers = prefab.GetComponentsInChildren<CreatureController>(true);
                if (controllers.Length > 0)
                {
                    AudioController.SetSwitch(AudioController.Groups.Creature, controllers[0].Audio.CreatureSwitch, this.gameObject);
                    AudioController.PostEvent(AudioController.Creatures.Info, this.gameObject);
                    AudioController.PostEvent(controllers[0].Audio.InfoButtonClicked, 0.7f);
                }
            }
        }
    }
}
