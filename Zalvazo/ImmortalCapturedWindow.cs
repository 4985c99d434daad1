using UnityEngine;
using System.Collections.Generic;
using System;

// Shows the immortal captured in combat, revealing its heading, icon and stats one after another.
public class ImmortalCapturedWindow : MonoBehaviour
{
    public event System.Action OnHideDelegate;

    // UI components:
    public UILabel HeadingLabel;
    public UILabel PromptLabel;

    public Transform ContentBounds;
    public UIPanel ContentPanel;
    public UIDraggablePanel ContentDraggablePanel;
    public UIScrollBar ContentScrollbar;
    public Transform IconParent;
    public UISprite IconSprite;
    public UISprite IconBackground;
    public UITable StatsTable;
    public InfoDisplayStatRow StatRowPrefab;
    public UIGrid StatRowsGrid;
    public Transform StatBarsParent;
    public UIGrid StatBarsGrid;
    public InfoDisplayStatBar AttackStatBar, HealthStatBar;
    public UISprite StatBarsBackground;
    public Transform DescriptionTextParent;
    public UILabel DescriptionText;
    public UISprite DescriptionTextBackground;
	public UILabel LevelLabel;
    
    // Animations etc:
    public UITweenGroup WindowIn;
    public UITweenGroup WindowOut;
    public UITweenGroup IconIn;
    public UITweenGroup StatsIn;
    public UITweenGroup PromptIn;
    public UITweenGroup ContentOut;
    public TweenPosition ContentPositionOut;
    public UITweenGroup HeadingIn;
    public UITweenGroup HeadingOut;

    public TweenScale HeadingScaleIn;
    public TweenScale HeadingScaleOut; // Keep it's animation curve but remove context specific factors (like drag position, start and end values) since we don't know it ahead of time
    public GameObject UnlockVFX;

    public float MaxHeadingScale = 80;
    public float StatSlideInterval = 0.1f;
    public float Padding = 20;
    public float PromptDelay = 1;

    // State:
    private UnlockWindow.UnlockData m_data;
    private bool m_animating = false;
    private bool m_wasDragged = false;
    
    private void OnEnable()
    {
        if (GameManager.CombatManager != null)
        {
            // Get the immortal for summary. Existing self view code would be wrong for two reasons (compared to selfs, you could also have a pet, and
            // you could also be logged into your alt account while the selfs were for your main account).
            CombatSummary summary = GameManager.CombatManager.GetCombatSummary();
            // Reopening while the reveal is still running keeps the current sequence; with no
            // summary the window backs out and closes itself.
            if(summary != null && !m_animating)
            {
                TieredCreatureData immortalData = GameManager.CoreData.GetTieredCreatureData(summary.captured_target_immortal);
                // The window always treats the capture as a purchase-type unlock for the captured
                // tier.
                SetContent(new UnlockWindow.UnlockData(immortalData, (int)summary.captured_target_immortal_tier, UnlockWindow.UnlockType.Purchased));
            }
            else
            {
                BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
                gameObject.SetActive(false);
            }
        }
    }

    private void SetContent(UnlockWindow.UnlockData data)
    {
        m_data = data;

        RevealWindow();
    }

    private void OnClick()
    {
        // Clicks are ignored until WaitForTap clears m_animating, so the reveal cannot be cut
        // short.
        if (m_animating)
        {
            return;
        }

        // Scrolling is shut off and the panel reset before hiding, so the next reveal starts at
        // the top with no stray scrollbar.
        ContentScrollbar.gameObject.SetActive(false);
        ContentDraggablePanel.ResetPosition();
        HideWindow();
    }

    private void OnBack()
    {
        if (m_animating)
        {
            // Don't leak the back key callback
            BackKeyController.PushNavigationCallback(OnBack, BackKeyController.BackKeyCallbackKey.NONE);
            return;
        }

        OnClick();
    }

    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            // A press clears the drag flag; only a release with no scrolling drag in between
            // counts as a tap that closes the window.
            m_wasDragged = false;
        }
        else if (!m_wasDragged)
        {
            OnClick();
        }
    }

    private void OnDrag(Vector2 delta)
    {
        // Drags only count while scrolling is enabled, so during the reveal a release still
        // reaches OnClick, which then ignores it.
        m_wasDragged = ContentDraggablePanel.enabled;
    }

    private void RevealWindow()
    {
        // Block input during anims:
        m_animating = true;

        // Blank out stuff that will be revealed
        PromptIn.FirstFrame();
        // These are turned on one at a time by the reveal chain, so they start hidden.
        HeadingLabel.gameObject.SetActive(false);
        IconParent.gameObject.SetActive(false);
        PromptLabel.gameObject.SetActive(false);

        // Play effects:
        EffectController.Play(UnlockVFX, gameObject, EffectController.EffectPriority.DEFAULT);

        AudioController.PostEvent(AudioController.UiPanels.UnlockOpen, 0.0f);

        // Show window:
        WindowIn.Finished = ShowInfo;
        WindowIn.Play();

        // Input outside this window is blocked until WaitForTap clears the exceptions.
        UICamera.AddUIExceptionObject(gameObject, true);
        
        // Exit on back key pressed (this window is special because input must be blocked during it)
        BackKeyController.PushNavigationCallback(OnBack, BackKeyController.BackKeyCallbackKey.NONE);

        // Disable scrolling until the reveal is done
        ContentDraggablePanel.enabled = false;
        ContentScrollbar.gameObject.SetActive(false);
    }

    private void HideWindow()
    {
        // Make sure the prompt is hidden immediately
        PromptIn.Stop();
        PromptIn.FirstFrame();

        // Make sure content panel is scrolled back to top:
        ContentPanel.widgetsAreStatic = false;
        // Setting from and to to the current y makes the content-out tween hold the scroll
        // position rather than jump.
        ContentPositionOut.from.y = ContentPositionOut.to.y = ContentPanel.transform.localPosition.y;
        ContentDraggablePanel.DisableSpring();
        ContentDraggablePanel.enabled = false;
        ContentScrollbar.gameObject.SetActive(false);

        // Hide window:
        transform.parent.gameObject.SetActive(false);

        // Play SFX
        AudioController.PostEvent(AudioController.UiPanels.UnlockClose, 0.0f);

        // Removes the OnBack callback pushed in RevealWindow so a later back key does not reach a
        // hidden window.
        BackKeyController.RemoveAllLastWithTarget(this);

        // The data is cleared before the hide callback runs, so listeners cannot read the previous
        // capture from here.
        m_data = null;

        if (OnHideDelegate != null)
        {
            OnHideDelegate();
        }
    }

    private void ShowInfo()
    {
        // This is called after the window has finished animating in

        // Reset positions prior to scaling etc
        StatsTable.gameObject.SetActive(true);
        // Content is placed back at y 0 before measuring, so the bounds below are not skewed by
        // the last scroll offset.
        ContentPositionOut.from.y = ContentPositionOut.to.y = 0;
        ContentOut.FirstFrame();

        // The view is filled before fitting, since FitHeading measures the heading text and
        // FitContent measures the stat rows.
        SetupImmortalView(m_data);
        
        // Fit things nicely:
        FitHeading();
        FitContent();
        // Tweens read the fitted positions as their targets, so this must come after FitContent.
        SetupTweens();

        IconIn.FirstFrame();
        StatsIn.FirstFrame();
        PromptIn.FirstFrame();
        HeadingIn.FirstFrame();

        RevealHeading();
    }

    // Reveal the heading of the view and then move onto the next part of the animation.
    private void RevealHeading()
    {
        m_animating = true;

        HeadingLabel.gameObject.SetActive(true);

        HeadingIn.Finished = RevealIcon;
        HeadingIn.Play();

        AudioController.PostEvent(AudioController.Ui.ShowHeader);
    }

    // Reveal the icon of the view and then move onto the next part of the animation.
    private void RevealIcon()
    {
        // Keeps the content at its start position while the icon slides in.
        ContentOut.FirstFrame();
        IconParent.gameObject.SetActive(true);

        IconIn.Finished = RevealStats;
        IconIn.Play();

        AudioController.PostEvent(AudioController.Ui.ShowCapture);
        AudioController.PostEvent(AudioController.Voice.ImmortalCaptured, 1.0f);
    }

    // Reveal the stats of the view and then move onto the next part of the animation.
    private void RevealStats()
    {
        StatsTable.gameObject.SetActive(true);

        StatsIn.Finished = WaitForTap;
        StatsIn.Play();

        AudioController.PostEvent(AudioController.Ui.ShowStats);
    }

    // Show the tap-to-continue prompt and finish animating.
    private void WaitForTap()
    {
        PromptLabel.gameObject.SetActive(true);
        PromptIn.FirstFrame();
        PromptIn.Play(PromptDelay);

        UICamera.ClearUIExceptionObjects();
        // Input is unblocked only here, at the end of the reveal chain.
        m_animating = false;

        ContentDraggablePanel.enabled = true;
        // With the layout final, NGUI can treat the widgets as static while the panel scrolls.
        ContentPanel.widgetsAreStatic = true;
        ContentScrollbar.gameObject.SetActive(true);

        m_wasDragged = false;
    }

    // Sets up the immortal view.
    // Ensure this is called in an enabled state. Don't call this before the panel is queried
    // for it's natural size!
    private void SetupImmortalView(UnlockWindow.UnlockData data)
    {
        // Tier 0 has no previous tier, so its bars show only the current value against the max;
        // higher tiers show the step from the previous tier.
        bool firstLevel = data.tier == 0;
        TieredCreatureData tieredCreature = (TieredCreatureData)data.data;
        Dictionary<string, string> uiData = GetUiData(tieredCreature, data.tier);

        // Set up icon
        SetupIcon(DkUtil.GetCreatureSpriteName(tieredCreature.unit_name));

		// Level
		LevelLabel.text = (data.tier + 1).ToString();

		// Set up stat bars
		CreatureData previousCreatureTier = (data.tier > 0 ? tieredCreature.GetTier(data.tier - 1) : null);
		CreatureData creatureTier = tieredCreature.GetTier(data.tier);
        // Bars are scaled against the last tier, so a max-tier creature fills them.
        CreatureData maxCreatureTier = tieredCreature.GetTier(tieredCreature.tiers.Count - 1);
        
        AttackStatBar.gameObject.SetActive(true);
        AttackStatBar.ShowNextLevel = false;
        
        if (firstLevel)
        {
            AttackStatBar.SetValue((int)creatureTier.GetAttackPower(), (int)maxCreatureTier.GetAttackPower());
        }
        else
        {
            AttackStatBar.SetValue((int)previousCreatureTier.GetAttackPower(), (int)maxCreatureTier.GetAttackPower(), (int)creatureTier.GetAttackPower());
        }

        HealthStatBar.gameObject.SetActive(true);
        HealthStatBar.ShowNextLevel = false;
        
        if (firstLevel)
        {
            HealthStatBar.SetValue(creatureTier.base_health, maxCreatureTier.base_health);
        }
        else
        {
            HealthStatBar.SetValue(previousCreatureTier.base_health, maxCreatureTier.base_health, creatureTier.base_health);
        }
        
        StatBarsParent.gameObject.SetActive(true);

        // Set up description text
        DescriptionTextParent.gameObject.SetActive(true);
        DescriptionText.text = DkUtil.GetImmortalDescriptionText(tieredCreature.unit_name);

        IconBackground.enabled = true;

        // Stat label
        StatRowsGrid.gameObject.SetActive(uiData.Count > 0);
        string title = DkUtil.GetCreatureDisplayName(tieredCreature.unit_name);
        HeadingLabel.text = StringTables.Ui["IMMORTAL_CAPTURED_WINDOW_TITLE", title];

        if(uiData.Count > 0)
        {
            DkUtil.PopulateGrid<KeyValuePair<string, string>, InfoDisplayStatRow>(StatRowsGrid.transform, StatRowPrefab, uiData, SetupStatRow);
        }

        NGUITools.SetActive(IconBackground.gameObject, true);
    }

    // Sets up a stat row. Will set the width of the statrow, so make sure to call this after fitting them.
    private void SetupStatRow(InfoDisplayStatRow statRow, KeyValuePair<string, string> data, int index)
    {
        statRow.Key.text = data.Key;
        statRow.Value.text = data.Value;
    }

    // Sets up the icon for the captured immortal.
    // spriteName: The base name of the sprite to use in the icon, without "_icon". Ex: To use sprite "goblin_sapper_icon" spriteName should be "goblin_sapper"
    private void SetupIcon(string spriteName)
    {
        IconSprite.spriteName = spriteName;
        IconSprite.MakePixelPerfect();
        // The sprite is sized to its natural pixel size first, then shrunk to fit the background
        // while keeping its aspect ratio.
        DkUtil.FitKeepingRatio(IconSprite.transform, IconBackground.transform.localScale, true);
    }

    // Fits all the controller's content (IE, all children of Content) after it has been set up.
    // Must be called in a disabled state.
    private void FitContent()
    {
        // Reposition stat rows if they are shown
        if(StatRowsGrid.gameObject.activeSelf)
        {
            StatRowsGrid.Reposition();
        }

        StatBarsGrid.Reposition();
        StatsTable.Reposition();

        // Content panel fit in a nutshell:
        //  - StatsTable is x constrained to the right of the IconParent
        //  - Stat Rows, StatBarsParent and DescriptionTextParent are all x constrained by StatsTable
        //  - Move StatsTable to the right of the icon (this is an x pos op)
        //  - Contents are ready for x scaling

        Action<Transform, float> moveXAction = (t, x) => { Vector3 position = t.localPosition; position.x = x; t.localPosition = position; };
        Action<Transform, float> scaleXAction = (t, w) => { Vector3 scale = t.localScale; scale.x = w; t.localScale = scale; };
        Action<Transform, float> scaleYAction = (t, h) => { Vector3 scale = t.localScale; scale.y = h; t.localScale = scale; };

        // Get bounds; ContentBounds is the area going from left side of the screen to the heading
        Bounds ContentParentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);

        // Move the content panel into view and limit it to the bounds set up above
        ContentPanel.transform.localPosition = ContentBounds.transform.localPosition;
        // The clip centre is half the size in, so the clip area starts at the panel origin and
        // runs right and down.
        ContentPanel.clipRange = new Vector4(ContentParentBounds.extents.x, -ContentParentBounds.extents.y, ContentParentBounds.size.x, ContentParentBounds.size.y);

        // Move the stats table to be right to the right of the icon:
        IconParent.gameObject.SetActive(true);
        Bounds iconParentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, IconParent);
        // The stats table's left edge sits Padding past the icon's right edge, measured from the
        // content's left edge.
        moveXAction(StatsTable.transform, (iconParentBounds.max.x - ContentParentBounds.min.x) + Padding);
        IconParent.gameObject.SetActive(false);
        
        // With all bounds update, do things that might need bounds (setting widths etc)
        // Note that bounds are local and must be separated from scale changes!
        Bounds merged = new Bounds();
        Bounds statsTableBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, StatsTable.transform);

        if(AttackStatBar.gameObject.activeSelf)
        {
            Bounds attackBarBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, AttackStatBar.transform);

            // A default Bounds sits at the origin, so encapsulating into it would stretch the
            // result to include the origin; the first bar replaces it instead.
            if(merged.size == Vector3.zero)
            {
                merged = attackBarBounds;
            }
            else
            {
                merged.Encapsulate(attackBarBounds);
            }
        }

        if(HealthStatBar.gameObject.activeSelf)
        {
            Bounds healthBarBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, HealthStatBar.transform);

            if(merged.size == Vector3.zero)
            {
                merged = healthBarBounds;
            }
            else
            {
                merged.Encapsulate(healthBarBounds);
            }
        }
        
        // Space available to the right of the stats table's left edge
        float rightSpace = ContentParentBounds.size.x - (statsTableBounds.min.x - ContentParentBounds.min.x) - Padding;

        if(StatRowsGrid.gameObject.activeSelf)
        {
            foreach(Transform statRow in StatRowsGrid.transform)
            {
                if(!statRow.gameObject.activeSelf)
                {
                    continue;
                }

                InfoDisplayStatRow infoStatRow = statRow.GetComponent<InfoDisplayStatRow>();

                if(infoStatRow != null)
                {
                    infoStatRow.SetWidth(rightSpace);
                }
            }
        }

        // If neither bar is active, the background height is just Padding.
        float height = merged.size.y + Padding;

        scaleYAction(StatBarsBackground.transform, height);
        scaleXAction(StatBarsBackground.transform, rightSpace);
        
        // Keep the stat bars inside their background:
        float statBarWidth = rightSpace - Padding;
        AttackStatBar.SetWidth(statBarWidth);
        HealthStatBar.SetWidth(statBarWidth);

        scaleXAction(DescriptionTextBackground.transform, rightSpace);
        // Text gets Padding on both sides inside its background; with 380 wide and Padding 20 that
        // is 340.
        DescriptionText.lineWidth = (int)(rightSpace - (Padding * 2));
        
        // Do a final reposition to clean things up after applying bounds:
        if(StatRowsGrid.gameObject.activeSelf)
        {
            // Widths changed above, so the grid and table are laid out again.
            StatRowsGrid.Reposition();
        }

        StatsTable.Reposition();
    }

    // Fits the heading of this controller's heading.
    // Must be called in a disabled state.
    private void FitHeading()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);
        
        // Fit heading:
        float width = (bounds.size.x - Padding * 2);

        // Scale happens at draw-time, not at bounds-time, so we we need to factor it out here to get the final drawn heights. If it wasn't done here,
        // Prior to scale-correction to fit the width, heights would be overestimated and the heading would be drawn too small.
        float headingScale = MaxHeadingScale;
        // Measured at the largest scale; if that is too wide, the scale is reduced in proportion.
        // Example: width 500, printed width 1000 at scale 80 gives a scale of 40.
        Vector2 testDrawnHeadingWidth = HeadingLabel.font.CalculatePrintedSize(HeadingLabel.text, true, UIFont.SymbolStyle.None) * headingScale;

        if(testDrawnHeadingWidth.x > width)
        {
            headingScale = ((width / testDrawnHeadingWidth.x) * MaxHeadingScale);
        }
        
        // The out tween starts at the fitted scale, so hiding does not snap the heading size.
        HeadingScaleIn.to = HeadingScaleOut.from = Vector3.one * headingScale;

		AudioController.PostEvent(AudioController.Ui.ShowHeader);
	}

    // Sets up the tween groups for this controller.
    // Must be called in a disabled state.
    private void SetupTweens()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);
        
        // Icon: slides in from the right edge of the content bounds
        TweenPosition iconPosTween = IconBackground.GetComponent<TweenPosition>();
        iconPosTween.to = IconBackground.transform.localPosition;
        // Starts half the icon width past the right edge of the bounds, so the icon begins fully
        // out of view.
        iconPosTween.from = new Vector3(bounds.size.x + IconBackground.transform.localScale.x * 0.5f, IconBackground.transform.localPosition.y, IconBackground.transform.localPosition.z);

        // Stats:
        List<UITweener> statTweens = new List<UITweener>();
        Action<Transform, float> tryAddStatTween = (t, x) =>
        {
            if(!t.gameObject.activeSelf)
            {
                return;
            }

            TweenPosition tween = t.GetComponent<TweenPosition>();

            if(tween == null)
            {
                return;
            }

            // Right-to-left in a nutshell
            tween.to = t.localPosition;
            tween.from = new Vector3(x, t.localPosition.y, t.localPosition.z);
            // Each added tween waits one more interval than the one before, so items slide in one
            // after another; inactive items or items with no tween add no gap.
            tween.delay = StatSlideInterval * statTweens.Count;

            statTweens.Add(tween);
        };

        if(StatRowsGrid.gameObject.activeSelf)
        {
            foreach(Transform statRow in StatRowsGrid.transform)
            {
                tryAddStatTween(statRow, bounds.size.x);
            }
        }
        
        tryAddStatTween(StatBarsParent, bounds.size.x);
        tryAddStatTween(DescriptionTextParent, bounds.size.x);

        // Only the tweens gathered here play in StatsIn.
        StatsIn.Tweens = statTweens.ToArray();
    }
    
    // Returns the ui data to display in the  immortal view as <stat, value> ready for direct display.
    private static Dictionary<string, string> GetUiData(TieredCreatureData creatureData, int tier)
    {
        CreatureData tierData = creatureData.GetTier(tier);

        return DkUtil.ParseUiData(creatureData.unlock_ui_data, tierData.unlock_ui_data, StringTables.Creature);
    }
}
