/*
 * Shows achievement unlocks (creatures, buildings, spells) and building capacity increases one
 * screen at a time, in an animated popup that the player taps through. QueueUnlocks and
 * QueueCapacityIncreases feed a queue of (achievement, rank, unlocks) entries and a list of
 * pending capacity increases. PopUnlockQueue moves one entry into m_unlocks, and RevealWindow
 * plays the window-in tween, whose Finished callback starts ShowNextUnlock. Each unlock is laid
 * out by SetupUnlocks, FitUnlocks, FitHeading and SetupUnlockTweens, then revealed by a chain of
 * tween callbacks and Invoke calls (heading, icon, stats, level-up) that ends in WaitForTap. A tap
 * runs HideContent, which shows the next unlock or calls HideWindow; HideWindow shows pending
 * capacity increases first, then drains the queue, and closes only when both are empty, with
 * m_animating gating input and m_showingUnlocks keeping new entries waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/************************************************************************/
// This is a very customized window, but with a very good idea. The reason
// we create a new window instead of use window manager are:
//
// 1. This window must be restorable. If user kills the game when unlock
// window is on, the window must able to restore after he's restarted. We
// cannot force the window manager to do that (e.g. add gui_restore window)
// because that would be a hack for non-gui windows (our GameManager's members).
//
// 2. The animation are very customized. However, we still keep the basic
// communication method of gui window, the IsClosing property.
//
// 3. SingleUnlockWindow is more like a singleton than WindowBase. We don't
// want this window to do anything unless there's really an unlock to show.
/************************************************************************/

[ExecuteInEditMode]
public class SingleUnlockWindow : MonoBehaviour
{
    public UILabel HeadingLabel;

    public UIAtlas IconAtlas;
    public UIAtlas CreatureAtlas;

    public Transform ContentBounds;
    public UIPanel ContentPanel;
    public UIDraggablePanel ContentDraggablePanel;
    public UIScrollBar ContentScrollbar;

    public Transform IconParent;
    public UIImage IconSprite;
    public UISprite IconBackground;

    public UITable StatsTable;
    public InfoDisplayStatRow StatRowPrefab;
    public UIGrid StatRowsGrid;

    public Transform StatBarsParent;
    public UIGrid StatBarsGrid;
    public InfoDisplayStatBar AttackStatBar;
    public InfoDisplayStatBar HealthStatBar;
    public InfoDisplayStatBar ProductionStatBar;
    public InfoDisplayStatBar CapacityStatBar;
    public InfoDisplayStatBar UsesStatBar;
    public UISprite StatBarsBackground;

    public Transform FlavorTextParent;
    public UILabel FlavorText;
    public UISprite FlavorTextBackground;

    /// <summary>
    /// Tween groups for each reveal stage; their Finished callbacks are reassigned at runtime to
    /// chain the stages, so the stage order is set in the code below rather than in the groups.
    /// </summary>
    public UITweenGroup WindowIn;
    public UITweenGroup WindowOut;
    public UITweenGroup IconIn;
    public UITweenGroup StatsIn;
    public UITweenGroup PromptIn;
    public UITweenGroup ContentOut;
    /// <summary>
    /// Its from and to y are both zeroed before each screen, so ContentOut's first frame leaves the
    /// content fully in view.
    /// </summary>
    public TweenPosition ContentPositionOut;

    public UITweenGroup HeadingIn;
    public UITweenGroup HeadingOut;
    /// <summary>
    /// Heading scale used when the heading text fits; FitHeading shrinks it below this for long
    /// titles.
    /// </summary>
    public float MaxHeadingScale = 80f;
    public TweenScale HeadingScaleIn;
    public TweenScale HeadingScaleOut;

    public UnlockWindowPipBar PipBar;

    public UIPanel FooterPanel;

    public GameObject UnlockVFX;
    public GameObject BarFillVFX;
    public GameObject SliderThumb;
    public UnlockWindowCapacityIncrease CapIncreasePrefab;
    public GameObject CapacityIncreaseParent;
    /// <summary>
    /// Distance in both axes between capacity increase icons in the grid built by
    /// SetupCapacityIncreases; it also sets the half-step shift that centers a short last row.
    /// </summary>
    public float CapacityIncreaseSpacing = 200f;
    public float CapacityIncreaseRevealInterval = 0.2f;
    public int CapacityIncreaseRows = 2;

    /// <summary>
    /// Margin used throughout the fit methods, often doubled to cover both sides of a region.
    /// </summary>
    public float Padding = 20f;
    /// <summary>
    /// Extra start delay added per stat tween, so rows slide in one after another.
    /// </summary>
    public float StatSlideInterval = 0.1f;

    /// <summary>
    /// Seconds a stat bar takes to fill during a level-up; it is also part of the wait before the
    /// tap prompt.
    /// </summary>
    public float StatBarFillRate = 0.2f;
    /// <summary>
    /// Stagger between the starts of consecutive stat bar fills in AnimateLevelUp.
    /// </summary>
    public float StatBarFillInterval = 0.1f;
    public float LevelUpDelay = 1f;
    public float PromptDelay = 1f;
    /// <summary>
    /// Looked up by resource type when a building is set up, to give the production and capacity
    /// bars their icons and colors; a type without an entry leaves the bars as they were.
    /// </summary>
    public List<ResourceBarInfo> ResourceBars;

    /// <summary>
    /// Icon names and bar colors for one resource type: the current-level color goes on the bar
    /// foreground and the next-level color on the next-level overlay.
    /// </summary>
    [Serializable]
    public class ResourceBarInfo
    {
        public DungeonCubeResourceType ResourceType;
        public string ProductionIcon;
        public string CapacityIcon;
        public Color CurrentLevelColor;
        public Color NextLevelColor;
    }

    /// <summary>
    /// Unlocks of the current queue entry still waiting to be shown; ShowNextUnlock takes them from
    /// the front.
    /// </summary>
    private readonly List<UnlockWindow.UnlockData> m_unlocks = new List<UnlockWindow.UnlockData>();
    /// <summary>
    /// Fill effects started by AnimateStatBarLevelUp; HideContent stops and clears them when the
    /// screen leaves.
    /// </summary>
    private readonly List<GameObject> m_currentUnlockVFX = new List<GameObject>();
    /// <summary>
    /// Capacity increases waiting for their own screen, which comes after the unlocks in m_unlocks
    /// run out and before the next queue entry.
    /// </summary>
    private readonly List<UnlockWindow.CapacityIncreaseData> m_capacityIncreases = new List<UnlockWindow.CapacityIncreaseData>();
    /// <summary>
    /// Pending entries of achievement name, rank and unlock list, consumed from the front.
    /// </summary>
    private readonly List<Tuple<string, uint, List<UnlockWindow.UnlockData>>> m_unlockQueue = new List<Tuple<string, uint, List<UnlockWindow.UnlockData>>>();

    /// <summary>
    /// Unlock on screen, set by ShowNextUnlock and cleared when the window closes.
    /// </summary>
    private UnlockWindow.UnlockData m_currentUnlock = null;
    /// <summary>
    /// Queue entry being shown; PopUnlockQueue marks it processed on the player before taking the
    /// next, and QueueUnlocks compares new requests against it.
    /// </summary>
    private Tuple<string, uint, List<UnlockWindow.UnlockData>> m_currentQueueItem = null;
    /// <summary>
    /// True while a reveal or hide animation runs; taps and back presses are ignored until
    /// WaitForTap clears it.
    /// </summary>
    private bool m_animating = false;
    /// <summary>
    /// True from reveal until HideWindow closes the window, so new queue entries wait instead of
    /// opening it again.
    /// </summary>
    private bool m_showingUnlocks = false;
    /// <summary>
    /// Set by a drag during the current press, so releasing that press does not count as a tap.
    /// </summary>
    private bool m_wasDragged = false;
    /// <summary>
    /// Marks that the capacity screen is up, so HideContent skips the ContentOut tween once for it.
    /// </summary>
    private bool m_capacityIncreasedOpened = false;
    /// <summary>
    /// Production number format chosen in SetupUnlocks and reused when AnimateLevelUp fills the
    /// production bar.
    /// </summary>
    private string m_productionFormat;

    /// <summary>
    /// Set when a dungeon heart upgrade is shown; HideWindow then requests PlayHaven content for
    /// the stored tier and clears the flag.
    /// </summary>
    private bool m_showPlayhaven = false;
    private int m_playhavenDungeonHeartTier = 0;


    /// <summary>
    /// Set true when the window starts closing; within this class it is reset to false only by
    /// Deactivate during the main tutorial.
    /// </summary>
    public bool IsClosing { get; set; }

    /// <summary>
    /// Raised by HideWindow when the window starts its out animation, not when that animation has
    /// finished.
    /// </summary>
    public event Action OnHide;
    
    /// <summary>
    /// Adds one achievement rank's unlocks to the queue and opens the window if it is idle. A null
    /// or empty list is ignored. While an entry is being shown, a request whose achievement and
    /// rank match the shown entry or any queued one is dropped; when no entry is current, no
    /// duplicate check is made.
    /// </summary>
    public void QueueUnlocks(string achievement, uint rank, List<UnlockWindow.UnlockData> unlocks)
    {
        if (unlocks == null || unlocks.Count == 0)
        {
            return;
        }

        if (m_currentQueueItem != null)
        {
            if (m_currentQueueItem.First == achievement && m_currentQueueItem.Second == rank)
            {
                return;
            }

            foreach (var item in m_unlockQueue)
            {
                if (item.First == achievement && item.Second == rank)
                {
                    return;
                }
            }
        }

        m_unlockQueue.Add(Tuple.Create(achievement, rank, unlocks));

        // If the window is already open, this entry is shown later, when HideWindow drains the
        // queue.
        if (!m_showingUnlocks)
        {
            PopUnlockQueue();
        }
    }

    /// <summary>
    /// Drops the remaining unlocks and capacity increases and closes, but only if the window object
    /// is active. HideWindow still pops the queue, so entries already queued can still be shown.
    /// </summary>
    public void HideUnlocks()
    {
        if (gameObject.activeSelf)
        {
            m_capacityIncreases.Clear();
            m_unlocks.Clear();
            HideWindow();
        }
    }

    // Used to queue up capacity increases that occur from consuming an item.
    public void QueueCapacityIncreases(List<UnlockWindow.CapacityIncreaseData> capIncreases)
    {
        if (capIncreases == null || capIncreases.Count == 0)
        {
            return;
        }

        // Portal entries are removed from the caller's own list before the rest is copied.
        FilterCapacityIncreaseList(capIncreases);

        m_capacityIncreases.AddRange(capIncreases);

        // If possible, show them
        if (!m_showingUnlocks)
        {
            // Flagged before RevealWindow; when m_unlocks is empty, the ShowNextUnlock callback on
            // WindowIn goes straight to the capacity screen.
            m_showingUnlocks = true;
            RevealWindow();
        }
    }

    /// <summary>
    /// Dismisses the current screen once its reveal has finished. HideContent sets m_animating, so
    /// a second tap event from the same gesture returns early.
    /// </summary>
    private void OnClick()
    {
        if (m_animating || !m_showingUnlocks)
        {
            return;
        }

        // The scrollbar and drag offset are reset, so the next screen starts unscrolled.
        ContentScrollbar.gameObject.SetActive(false);
        ContentDraggablePanel.ResetPosition();
        HideContent();
    }

    private void OnBack()
    {
        // Filter to NONE key due to manually toggling window widgets track next to GUI_Back key.
        if (m_animating || !m_showingUnlocks)
        {
            // Registers OnBack again, so a back press during an animation is ignored and a later
            // press still reaches this window.
            BackKeyController.PushNavigationCallback(
                    OnBack,
                    BackKeyController.BackKeyCallbackKey.NONE);
            return;
        }

        OnClick();
    }

    /// <summary>
    /// A press followed by a release without a drag counts as a tap; this is how a tap anywhere on
    /// the window dismisses the screen.
    /// </summary>
    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            m_wasDragged = false;
        }
        else if (!m_wasDragged)
        {
            OnClick();
        }
    }

    /// <summary>
    /// A drag counts only while the content panel is enabled for scrolling; otherwise a press that
    /// moves is still treated as a tap.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        m_wasDragged = ContentDraggablePanel.enabled;
    }

    /// <summary>
    /// Finishes the shown queue entry and starts the next. Returns false once the queue is empty.
    /// Returns true after handing the next entry to ShowUnlocks, even when that entry had nothing
    /// to show; HideWindow checks m_unlocks to tell these cases apart.
    /// </summary>
    private bool PopUnlockQueue()
    {
        // Check to see if we've already showed the current unlock
        if (m_currentQueueItem != null)
        {
            // The entry whose screens have just been left is marked processed on the player.
            GameManager.CurrentPlayer.SetUnlockProcessed(m_currentQueueItem.First);
        }

        // If the queue is empty, return
        if (m_unlockQueue.Count == 0)
        {
            return false;
        }

        m_currentQueueItem = m_unlockQueue[0];
        m_unlockQueue.RemoveAt(0);
        ShowUnlocks(m_currentQueueItem.Third);

        return true;
    }

    /// <summary>
    /// Loads a queue entry's unlocks into m_unlocks and reveals the window when any remain after
    /// filtering. An entry left with nothing does not change the window state.
    /// </summary>
    private void ShowUnlocks(List<UnlockWindow.UnlockData> unlocks)
    {
        if (unlocks == null)
        {
            return;
        }

        m_unlocks.Clear();
        // UpgradePurchasable unlocks are never shown by this window.
        m_unlocks.AddRange(unlocks.FindAll(unlock => unlock.type != UnlockWindow.UnlockType.UpgradePurchasable));
        if (m_unlocks.Count > 0)
        {
            RevealWindow();
            m_showingUnlocks = true;
        }
    }

    /// <summary>
    /// Shows the next unlock; when none remain, it shows the pending capacity increases, or else
    /// closes. Setup and fit run before the tweens are configured, because SetupUnlockTweens
    /// captures the laid-out positions as tween targets.
    /// </summary>
    private void ShowNextUnlock()
    {
        if (m_unlocks.Count == 0)
        {
            if (m_capacityIncreases.Count > 0)
            {
                ShowCapacityIncreases(m_capacityIncreases);
            }
            else
            {
                HideWindow();
            }
            return;
        }

        m_currentUnlock = m_unlocks[0];
        m_unlocks.RemoveAt(0);

        // Make sure everything is visible for setting it up
        IconParent.gameObject.SetActive(true);
        IconSprite.gameObject.SetActive(true);
        StatsTable.gameObject.SetActive(true);
        CapacityIncreaseParent.SetActive(false);

        // Make content panel look like it's fully in view
        ContentPositionOut.from.y = ContentPositionOut.to.y = 0;
        // Snapping ContentOut to its first frame with a zero offset brings the content back after
        // the previous screen's out tween.
        ContentOut.FirstFrame();

        SetupUnlocks(m_currentUnlock);
        FitUnlocks();
        FitHeading();
        SetupUnlockTweens();
        
        // Each reveal group is put at its start state before RevealHeading begins the chain.
        IconIn.FirstFrame();
        StatsIn.FirstFrame();
        PromptIn.FirstFrame();

        HeadingIn.FirstFrame();
        RevealHeading();

        //check if Playhaven content should be shown
        if (m_currentUnlock.type == UnlockWindow.UnlockType.Upgraded)
        {
            TieredBuildingData data = m_currentUnlock.data as TieredBuildingData;
            if (data != null)
            {
                // The tier is stored plus one, so a dungeon heart upgraded to tier index 2
                // requests dungeonheart_level_3 once the window closes.
                if (data.building_name == "dungeon_heart")
                {
                    //request dungeon heart streams when queue is completed
                    m_playhavenDungeonHeartTier = m_currentUnlock.tier + 1;
                    m_showPlayhaven = true;
                }
            }
        }
    }

    /// <summary>
    /// Switches the content area to the capacity grid and plays only the heading, whose Finished
    /// callback goes straight to WaitForTap; the icon, stats and level-up stages do not run.
    /// </summary>
    private void ShowCapacityIncreases(List<UnlockWindow.CapacityIncreaseData> capIncreases)
    {
        PipBar.gameObject.SetActive(false);
        IconParent.gameObject.SetActive(false);
        StatsTable.gameObject.SetActive(false);
        CapacityIncreaseParent.SetActive(true);

        ContentPositionOut.from.y = ContentPositionOut.to.y = 0;
        ContentOut.FirstFrame();

        SetupCapacityIncreases(capIncreases);
        FitCapacityIncreases();
        FitHeading();
        // Cleared after layout, so increases queued later form a new screen.
        m_capacityIncreases.Clear();

        PromptIn.FirstFrame();

        HeadingIn.FirstFrame();
        HeadingIn.Finished = RevealCapacityIncreases;
        HeadingIn.Play();

        // m_capacityIncreasedOpened makes HideContent skip ContentOut for this screen.
        m_animating = true;
        m_capacityIncreasedOpened = true;
    }

    /// <summary>
    /// HeadingIn callback for the capacity screen.
    /// </summary>
    private void RevealCapacityIncreases()
    {
        WaitForTap();
    }

    /// <summary>
    /// Plays the window-in animation, effect and sound, and takes input. The reveal chain starts
    /// from the Finished callback on WindowIn, so the first screen is set up only after the window
    /// has opened.
    /// </summary>
    private void RevealWindow()
    {
        m_animating = true;

        UICamera.ClearTouches();

        // ContentOut at its last frame keeps the content out of view while the window animates in.
        ContentOut.LastFrame();
        HeadingIn.FirstFrame();

        PipBar.SetPipsFilled(0);
        PipBar.HideIndicator();
        PipBar.gameObject.SetActive(false);

        PromptIn.FirstFrame();

        EffectController.Play(UnlockVFX, gameObject, EffectController.EffectPriority.DEFAULT);

        AudioController.PostEvent(AudioController.UiPanels.UnlockOpen);

        WindowIn.Finished = ShowNextUnlock;
        WindowIn.Play();

        // Registers this object as a UI exception until WaitForTap clears the exception list.
        UICamera.AddUIExceptionObject(gameObject, true);

        BackKeyController.PushNavigationCallback(
                OnBack,
                BackKeyController.BackKeyCallbackKey.NONE);

        // Scrolling stays off until WaitForTap turns it on.
        ContentDraggablePanel.enabled = false;
        ContentScrollbar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when a set of screens is done. Pending capacity increases come first. Then queue
    /// entries are popped until one has unlocks, in which case ShowUnlocks has already restarted
    /// the reveal. Only when both are empty does the window play its out tween and close.
    /// </summary>
    private void HideWindow()
    {
        if (m_capacityIncreases.Count > 0)
        {
            ShowCapacityIncreases(m_capacityIncreases);
            return;
        }
        // Entries whose unlocks were all filtered out are skipped here; they are still marked
        // processed by the next pop.
        while (PopUnlockQueue())
        {
            if (m_unlocks.Count > 0)
            {
                return;
            }
        }

        m_showingUnlocks = false;

        PipBar.gameObject.SetActive(false);

        WindowOut.Finished = Deactivate;
        WindowOut.Play();

        IsClosing = true;

        AudioController.PostEvent(AudioController.UiPanels.UnlockClose);

        BackKeyController.RemoveAllLastWithTarget(this);

        m_currentUnlock = null;
        m_currentQueueItem = null;
        // OnHide fires before the out tween ends; Deactivate runs when it does.
        if (OnHide != null)
        {
            OnHide();
        }

        // The request is made only after the whole queue has been shown, using the tier recorded
        // by ShowNextUnlock.
        if(m_showPlayhaven && PlayHaven.PlayHavenManager.Instance != null)
        {
            string sContentName = String.Format( "dungeonheart_level_{0}", m_playhavenDungeonHeartTier );
            PlayHaven.PlayHavenManager.Instance.ContentRequest( sContentName );
        }

        m_showPlayhaven = false;
    }

    /// <summary>
    /// First stage of an unlock's reveal chain: heading, then icon, stats and level-up, each
    /// started from the previous stage's Finished callback.
    /// </summary>
    private void RevealHeading()
    {
        m_animating = true;

        HeadingIn.Finished = RevealIcon;
        HeadingIn.Play();

        AudioController.PostEvent(AudioController.Ui.ShowHeader);
    }

    private void RevealIcon()
    {
        // ContentOut is reset again so the content is in view while the icon slides in.
        ContentOut.FirstFrame();
        IconIn.Finished = RevealStats;
        IconIn.Play();

        AudioController.PostEvent(AudioController.Ui.ShowIcon);
    }

    private void RevealStats()
    {
        StatsIn.Finished = RevealLevelUp;
        StatsIn.Play();

        AudioController.PostEvent(AudioController.Ui.ShowStats);
    }

    /// <summary>
    /// First unlocks (tier 0) have nothing to fill and go to the prompt after half a second;
    /// level-ups wait LevelUpDelay and then animate the bars.
    /// </summary>
    private void RevealLevelUp()
    {
        if (m_currentUnlock.tier == 0)
        {
            Invoke("WaitForTap", 0.5f);
        }
        else
        {
            Invoke("AnimateLevelUp", LevelUpDelay);
        }
    }
    
    /// <summary>
    /// End of every reveal chain: shows the tap prompt after PromptDelay, releases input and turns
    /// scrolling back on.
    /// </summary>
    private void WaitForTap()
    {
        PromptIn.Play(PromptDelay);
        UICamera.ClearUIExceptionObjects();

        m_animating = false;
        // Dragging is allowed only while an unlock is set.
        ContentDraggablePanel.enabled = m_currentUnlock != null;
        // Widgets are marked static while the screen rests; HideContent sets this back to false
        // before anything moves.
        ContentPanel.widgetsAreStatic = true;
        ContentScrollbar.gameObject.SetActive(true);
        m_wasDragged = false;
    }

    /// <summary>
    /// Starts leaving the current screen: hides the prompt, plays the content and heading out
    /// tweens and chooses what follows. HeadingOut starts after three quarters of ContentOut's
    /// duration, for example 0.3 s into a 0.4 s ContentOut.
    /// </summary>
    private void HideContent()
    {
        PromptIn.Stop();
        PromptIn.FirstFrame();

        ContentPanel.widgetsAreStatic = false;

        // On the capacity screen, ContentOut is skipped once and the flag is reset.
        if (!m_capacityIncreasedOpened)
        {
            ContentOut.Play();
        }
        else
        {
            m_capacityIncreasedOpened = false;
        }

        // If this entry has more unlocks, the pip bar is reset and the next unlock follows.
        // Otherwise HideWindow chooses between capacity increases, the next queue entry and
        // closing.
        if (m_unlocks.Count > 0)
        {
            HeadingOut.Finished = ShowNextUnlockAfterDelay;
            PipBar.HideIndicator();
            PipBar.SetPipsFilled(0);
        }
        else
        {
            // IsClosing is set before HideWindow runs, even though HideWindow may still show more
            // screens.
            IsClosing = true;
            HeadingOut.Finished = HideWindow;
            PipBar.gameObject.SetActive(false);
        }

        HeadingOut.Play(ContentOut.Duration * 0.75f);
        foreach (GameObject vfx in m_currentUnlockVFX)
        {
            EffectController.Stop(vfx);
        }
        m_currentUnlockVFX.Clear();

        // Blocks taps until the next screen reaches WaitForTap.
        m_animating = true;
        ContentDraggablePanel.DisableSpring();
        ContentDraggablePanel.enabled = false;
        ContentScrollbar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs ShowNextUnlock through a short Invoke instead of directly inside the Finished callback
    /// on HeadingOut.
    /// </summary>
    private void ShowNextUnlockAfterDelay()
    {
        Invoke("ShowNextUnlock", 0.01f);
    }

    /// <summary>
    /// Finished callback for WindowOut: destroys the capacity entries built by
    /// SetupCapacityIncreases and deactivates the window's parent object.
    /// </summary>
    private void Deactivate()
    {
        foreach (Transform child in CapacityIncreaseParent.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        transform.parent.gameObject.SetActive(false);

        // During the main tutorial, closing the window ends the current tutorial sequence and
        // clears IsClosing.
        if( DkUtil.InMainTutorial)
        {
            MonoSingleton<TutorialController>.Instance.EndCurrentTutorialSequence( TutorialController.EndTutorialSequenceType.NORMAL);
            IsClosing = false;    
        }
    }

    /// <summary>
    /// Fills the active stat bars from the previous tier's values to the new tier's and advances
    /// the pip bar by one. Bars start one StatBarFillInterval apart in the order attack, health,
    /// production, capacity, counting only active bars: with attack, health and capacity active and
    /// the default 0.1, they start at 0, 0.1 and 0.2 seconds.
    /// </summary>
    private void AnimateLevelUp()
    {
        if (m_currentUnlock.data is TieredCreatureData || m_currentUnlock.data is TieredBuildingData)
        {
            int nbOfBarsAnimated = 0;

            if (AttackStatBar.gameObject.activeSelf)
                StartCoroutine(AnimateStatBarLevelUp(AttackStatBar, StatBarFillInterval * nbOfBarsAnimated++));

            if (HealthStatBar.gameObject.activeSelf)
                StartCoroutine(AnimateStatBarLevelUp(HealthStatBar, StatBarFillInterval * nbOfBarsAnimated++));

            if (ProductionStatBar.gameObject.activeSelf)
                StartCoroutine(AnimateStatBarLevelUp(ProductionStatBar, StatBarFillInterval * nbOfBarsAnimated++, m_productionFormat, "building"));

            if (CapacityStatBar.gameObject.activeSelf)
                StartCoroutine(AnimateStatBarLevelUp(CapacityStatBar, StatBarFillInterval * nbOfBarsAnimated++));
        }
        else if (m_currentUnlock.data is TieredSpellData)
        {
            // Both spell bars start at once; the attack bar uses the tier's damage format.
            var spellData = ((TieredSpellData)m_currentUnlock.data).GetTier(m_currentUnlock.tier);

            StartCoroutine(AnimateStatBarLevelUp(AttackStatBar, 0, spellData.UIDamageFormat()));

            StartCoroutine(AnimateStatBarLevelUp(UsesStatBar, 0));
        }

        // Pips go from tier to tier + 1, for example from 2 filled to 3 for tier index 2,
        // following FitUnlocks, which fills tier pips.
        if (m_currentUnlock.tier > 0 && PipBar.gameObject.activeSelf)
        {
            PipBar.AnimatePipsFilled(m_currentUnlock.tier, m_currentUnlock.tier + 1);
        }

        // The prompt waits for the pip fill time plus one interval plus one bar fill: 0.3 + 0.1 +
        // 0.2 = 0.6 s with a pip FillRate of 0.3 and the default values.
        var totalAnimationTime = PipBar.FillRate + StatBarFillInterval + StatBarFillRate;
        Invoke("WaitForTap", totalAnimationTime);

        AudioController.PostEvent(AudioController.Ui.ProgressBar);

        Invoke("AnimateLevelUpFinished", totalAnimationTime);
    }

    private void AnimateLevelUpFinished()
    {
    }

    /// <summary>
    /// Coroutine that animates one bar from its current value to its next value. It ends without
    /// animating when the bar is inactive, has no next value, or the two values are equal. The text
    /// and the slider move linearly over StatBarFillRate seconds, then snap to the exact end value
    /// and play BarFillVFX at the next-level thumb.
    /// </summary>
    private IEnumerator AnimateStatBarLevelUp(InfoDisplayStatBar bar, float delay, string valueFormat = "GENERIC_NUMBER_FORMAT", string stringTableName = "ui")
    {
        if (!bar.gameObject.activeSelf)
        {
            yield break;
        }

        StringTable stringTable = StringTables.GetTableByName(stringTableName);
        int from = bar.GetCurrentValue();
        // A bar that was given no next value on level-up has nothing to animate.
        var next = bar.GetNextValue();
        if (!next.HasValue)
        {
            yield break;
        }
        int to = next.Value;
        if (from == to)
        {
            yield break;
        }

        yield return new WaitForSeconds(delay);

        float sliderFrom = bar.Current.sliderValue;
        float sliderTo = bar.Next.sliderValue;
        // Both slider ends are clamped to at least 0.001, so neither end is exactly zero.
        sliderFrom = Mathf.Max(sliderFrom, 0.001f);
        sliderTo = Mathf.Max(sliderTo, 0.001f);

        float duration = StatBarFillRate;
        float timeLeft = duration;
        // Each frame t = 1 - timeLeft / duration: with a duration of 0.2 and 0.05 s left, t is
        // 0.75, so a bar going from 100 to 200 shows 175. The loop stops when less than one frame
        // remains, and the lines below set the exact end.
        while (timeLeft > Time.deltaTime)
        {
            float t = 1 - (timeLeft / duration);
            bar.CurrentValue.text = stringTable[valueFormat, (int)Mathf.Lerp(from, to, t)];
            bar.Current.sliderValue = Mathf.Lerp(sliderFrom, sliderTo, t);
            yield return null;
            timeLeft -= Time.deltaTime;
        }

        bar.CurrentValue.text = stringTable[valueFormat, to];
        bar.Current.sliderValue = sliderTo;

        // Stored so that HideContent can stop the effect when the screen leaves.
        m_currentUnlockVFX.Add(EffectController.Play(BarFillVFX, bar.Next.thumb.gameObject,
            new Vector3(0, 0, -10), EffectController.EffectPriority.DEFAULT));
    }

    /// <summary>
    /// Fills the screen for one unlock: heading text, icon, pip bar, stat bars and stat rows, based
    /// on whether the data is a creature, building or spell. On a first unlock (tier 0), each bar
    /// shows this tier against the max tier. On a level-up, it shows the previous tier as current
    /// and this tier as next, which AnimateLevelUp later fills. For buildings, it may change
    /// data.tier and queue capacity increases.
    /// </summary>
    private void SetupUnlocks(UnlockWindow.UnlockData data)
    {
        var foundTier = data.tier == 0;
        var headingName = string.Empty;
        // Default heading key, replaced below in some building and spell cases.
        var headingKey =
            data.type == UnlockWindow.UnlockType.Purchasable
            ? "UNLOCK_TITLE_UNLOCKED"
            : "UNLOCK_TITLE_LEVEL_UP";

        // Every bar starts hidden; each branch turns on only the bars its data has.
        AttackStatBar.gameObject.SetActive(false);
        HealthStatBar.gameObject.SetActive(false);
        ProductionStatBar.gameObject.SetActive(false);
        CapacityStatBar.gameObject.SetActive(false);
        UsesStatBar.gameObject.SetActive(false);

        Dictionary<string, string> statRowsData = new Dictionary<string, string>();
        if (data.data is TieredCreatureData)
        {
            var creatureData = (TieredCreatureData)data.data;
            statRowsData = GetUnlockUiData(creatureData, data.tier);

            // A pip bar is shown only for 2 to 10 tiers.
            int amountOfTiers = creatureData.tiers.Count;
            if (amountOfTiers > 1 && amountOfTiers <= 10)
            {
                PipBar.gameObject.SetActive(true);
                PipBar.SetPipCount(amountOfTiers);
            }
            else
            {
                PipBar.gameObject.SetActive(false);
            }

            // On a creature's first unlock, its voice line is queued for FitHeading, and its info
            // sound plays with the audio switch taken from its prefab.
            if (foundTier)
            {
                AudioController.Voice.AchievementHolder = AudioController.Voice.MinionNew;

                var unitPrefab = BundleManager.LoadCreature(creatureData.unit_name);
                if (unitPrefab != null)
                {
                    var controllers = unitPrefab.GetComponentsInChildren<CreatureController>(true);
                    if (controllers.Length > 0)
                    {
                        AudioController.SetSwitch(AudioController.Groups.Creature, controllers[0].Audio.CreatureSwitch, gameObject);
                        AudioController.PostEvent(AudioController.Creatures.Info, gameObject);
                    }
                }
            }

            SetupIcon(DkUtil.GetCreatureSpriteName(creatureData.unit_name));

            // prevData is null on tier 0, where only the foundTier branches use the tier data.
            var prevData = data.tier > 0 ? creatureData.GetTier(data.tier - 1) : null;
            var currentData = creatureData.GetTier(data.tier);
            var maxTierData = creatureData.GetTier(creatureData.tiers.Count - 1);

            AttackStatBar.gameObject.SetActive(true);
            AttackStatBar.Icon.gameObject.SetActive(true);
            AttackStatBar.ShowNextLevel = !foundTier;
            if (foundTier)
            {
                AttackStatBar.SetValue((int)currentData.GetAttackPower(), (int)maxTierData.GetAttackPower());
            }
            else
            {
                AttackStatBar.SetValue((int)prevData.GetAttackPower(), (int)maxTierData.GetAttackPower(), (int)currentData.GetAttackPower());
            }

            HealthStatBar.gameObject.SetActive(true);
            HealthStatBar.ShowNextLevel = !foundTier;
            if (foundTier)
            {
                HealthStatBar.SetValue(currentData.base_health, maxTierData.base_health);
            }
            else
            {
                HealthStatBar.SetValue(prevData.base_health, maxTierData.base_health, currentData.base_health);
            }

            FlavorTextParent.gameObject.SetActive(false);
            IconBackground.enabled = true;

            headingName = DkUtil.GetCreatureDisplayName(creatureData.unit_name);
        }
        else if (data.data is TieredBuildingData)
        {
            var buildingData = (TieredBuildingData)data.data;
            statRowsData = GetUnlockUiData(buildingData, data.tier);

            var prevData = data.tier > 0 ? buildingData.GetTier(data.tier - 1) : null;
            var currentData = buildingData.GetTier(data.tier);
            var maxTierData = buildingData.GetTier(buildingData.tiers.Count - 1);

            var amountOfTiers = buildingData.tiers.Count;
            // Original tier, kept for the capacity lookup after data.tier is remapped below.
            var remappedTierValue = data.tier;
            // Claimable buildings shift down one tier and lose one pip: tier 2 of 4 becomes tier 1
            // with 3 pips, and tier 1 becomes tier 0, so it counts as a first unlock. The shift is
            // written into the UnlockData itself, so FitUnlocks, RevealLevelUp and AnimateLevelUp
            // see the shifted tier. prevData, currentData and maxTierData above were read with the
            // original tier.
            if (DkUtil.IsTypeClaimable(buildingData.building_name))
            {
                data.tier = Mathf.Max(data.tier - 1, 0);
                amountOfTiers -= 1;

                foundTier = data.tier == 0;

                if (data.type == UnlockWindow.UnlockType.Purchased)
                {
                    headingKey = "UNLOCK_TITLE_CLAIMED";
                }
            }
            else if (data.type == UnlockWindow.UnlockType.Purchased)
            {
                    headingKey = "UNLOCK_TITLE_BUILT";
            }

            if (amountOfTiers > 1 && amountOfTiers <= 10)
            {
                PipBar.gameObject.SetActive(true);
                PipBar.SetPipCount(amountOfTiers);
            }
            else
            {
                PipBar.gameObject.SetActive(false);
            }
            
            SetupIcon(DkUtil.GetBuildingSpriteName(buildingData.building_name));

            // The attack bar appears only when the building has attack power, and the health bar
            // only when it can be attacked or bombed.
            if (currentData.GetAttackPower() > 0)
            {
                AttackStatBar.gameObject.SetActive(true);
                AttackStatBar.Icon.gameObject.SetActive(true);
                AttackStatBar.ShowNextLevel = !foundTier;
                if (foundTier)
                {
                    AttackStatBar.SetValue((int)currentData.GetAttackPower(), (int)maxTierData.GetAttackPower());
                }
                else
                {
                    AttackStatBar.SetValue((int)prevData.GetAttackPower(), (int)maxTierData.GetAttackPower(), (int)currentData.GetAttackPower());
                }
            }

            if (buildingData.is_attackable || buildingData.is_bombable)
            {
                HealthStatBar.gameObject.SetActive(true);
                HealthStatBar.ShowNextLevel = !foundTier;

                if (foundTier)
                {
                    HealthStatBar.SetValue(currentData.hit_points, maxTierData.hit_points);
                }
                else
                {
                    HealthStatBar.SetValue(prevData.hit_points, maxTierData.hit_points, currentData.hit_points);
                }
            }

            var resourceType = DungeonCubeResourceType.DCRT_NONE;
            // The capacity bar is gated by DkUtil.TernaryXor over which storages are nonzero. Gold
            // and stone bars use a logarithmic scale and mana a linear one, and the resource shown
            // picks the bar colors below.
            if (DkUtil.TernaryXor(currentData.gold_storage != 0, currentData.stone_storage != 0, currentData.mana_storage != 0))
            {
                CapacityStatBar.gameObject.SetActive(true);
                CapacityStatBar.ShowNextLevel = !foundTier;
                if (currentData.gold_storage > 0)
                {
                    resourceType = DungeonCubeResourceType.DCRT_GOLD;
                    CapacityStatBar.Logarithm = true;
                    if (foundTier)
                    {
                        CapacityStatBar.SetValue((int)currentData.gold_storage, (int)maxTierData.gold_storage);
                    }
                    else
                    {
                        CapacityStatBar.SetValue((int)prevData.gold_storage, (int)maxTierData.gold_storage, (int)currentData.gold_storage);
                    }
                }
                else if (currentData.stone_storage > 0)
                {
                    resourceType = DungeonCubeResourceType.DCRT_STONE;
                    CapacityStatBar.Logarithm = true;
                    if (foundTier)
                    {
                        CapacityStatBar.SetValue((int)currentData.stone_storage, (int)maxTierData.stone_storage);
                    }
                    else
                    {
                        CapacityStatBar.SetValue((int)prevData.stone_storage, (int)maxTierData.stone_storage, (int)currentData.stone_storage);
                    }
                }
                else if (currentData.mana_storage > 0)
                {
                    resourceType = DungeonCubeResourceType.DCRT_MANA;
                    CapacityStatBar.Logarithm = false;
                    if (foundTier)
                    {
                        CapacityStatBar.SetValue((int)currentData.mana_storage, (int)maxTierData.mana_storage);
                    }
                    else
                    {
                        CapacityStatBar.SetValue((int)prevData.mana_storage, (int)maxTierData.mana_storage, (int)currentData.mana_storage);
                    }
                }
            }

            // A production bar appears when this tier has a ResourceDrip; prevDrip is read from
            // currentData and currentDrip from prevData. On a first unlock, or when the previous
            // tier had no drip, the bar shows this tier's rate against the max. Otherwise it goes
            // from the previous tier's rate to this tier's.
            ResourceDrip prevDrip = DkUtil.FindBehaviorOfType<ResourceDrip>(currentData.behaviors);
            if (prevDrip != null)
            {
                ResourceDrip currentDrip = null;
                if (prevData != null)
                {
                    currentDrip = DkUtil.FindBehaviorOfType<ResourceDrip>(prevData.behaviors);
                }

                ResourceDrip maxTierDrip = DkUtil.FindBehaviorOfType<ResourceDrip>(maxTierData.behaviors);

                ProductionStatBar.gameObject.SetActive(true);
                ProductionStatBar.ShowNextLevel = !foundTier;
                m_productionFormat = DkUtil.GetResourceDripFormat(prevDrip.resource);

                if (foundTier || currentDrip == null)
                {
                    ProductionStatBar.SetValue(
                        (int)DkUtil.GetModifiedDripRate(prevDrip),
                        (int)DkUtil.GetModifiedDripRate(maxTierDrip), null, m_productionFormat, "building");
                }
                else
                {
                    ProductionStatBar.SetValue(
                        (int)DkUtil.GetModifiedDripRate(currentDrip),
                        (int)DkUtil.GetModifiedDripRate(maxTierDrip),
                        (int)DkUtil.GetModifiedDripRate(prevDrip), m_productionFormat, "building");
                }

                // A drip resource overrides the storage resource when choosing bar icons and
                // colors.
                if (prevDrip.resource != DungeonCubeResourceType.DCRT_NONE)
                {
                    resourceType = prevDrip.resource;
                }
            }

            var barInfo = ResourceBars.Find(bar => bar.ResourceType == resourceType);
            if (barInfo != null)
            {
                ProductionStatBar.Icon.spriteName = barInfo.ProductionIcon;
                ProductionStatBar.Foreground.color = barInfo.CurrentLevelColor;
                ProductionStatBar.NextLevelForeground.color = barInfo.NextLevelColor;
                CapacityStatBar.Icon.spriteName = barInfo.CapacityIcon;
                CapacityStatBar.Foreground.color = barInfo.CurrentLevelColor;
                CapacityStatBar.NextLevelForeground.color = barInfo.NextLevelColor;
            }

            FlavorTextParent.gameObject.SetActive(true);
            FlavorText.text = DkUtil.GetBuildingFlavorText(buildingData.building_name);

            IconBackground.enabled = false;

            headingName = DkUtil.GetBuildingDisplayName(buildingData.building_name);

            // Capacity increases from building or upgrading are looked up with the original tier
            // and queued; they are shown after this entry's remaining unlocks.
            if (data.type == UnlockWindow.UnlockType.Purchased || data.type == UnlockWindow.UnlockType.Upgraded)
            {
                var capacityIncreases = UnlockWindow.GetBuildingCapacityIncreasesFromBuildingUpgrade(buildingData.building_name, remappedTierValue);
                QueueCapacityIncreases(capacityIncreases);
            }
        }
        else if (data.data is TieredSpellData)
        {
            var spellData = (TieredSpellData)data.data;
            statRowsData = GetUnlockUiData(spellData, data.tier);

            int amountOfTiers = spellData.tiers.Count;
            if (amountOfTiers > 1 && amountOfTiers <= 10)
            {
                PipBar.gameObject.SetActive(true);
                PipBar.SetPipCount(amountOfTiers);
            }
            else
            {
                PipBar.gameObject.SetActive(false);
            }

            SetupIcon(DkUtil.GetSpellSpriteName(spellData.spell_name, DkUtil.SpellSpriteType.Default));

            var prevData = data.tier > 0 ? spellData.GetTier(data.tier - 1) : null;
            var currentData = spellData.GetTier(data.tier);
            var maxTierData = spellData.GetTier(spellData.tiers.Count - 1);

            if (currentData.UIDamageStat() > 0)
            {
                AttackStatBar.gameObject.SetActive(true);
                AttackStatBar.Icon.gameObject.SetActive(true);
                AttackStatBar.ShowNextLevel = !foundTier;
                if (foundTier)
                {
                    AttackStatBar.SetValue((int)currentData.UIDamageStat(), (int)maxTierData.UIDamageStat(), null, currentData.UIDamageFormat(), "ui");
                }
                else
                {
                    AttackStatBar.SetValue((int)prevData.UIDamageStat(), (int)maxTierData.UIDamageStat(), (int)currentData.UIDamageStat(), currentData.UIDamageFormat(), "ui");
                }
            }

            if (currentData.UIUsesStat() > 0)
            {
                UsesStatBar.gameObject.SetActive(true);
                UsesStatBar.Icon.gameObject.SetActive(true);
                UsesStatBar.ShowNextLevel = !foundTier;
                if (foundTier)
                {
                    UsesStatBar.SetValue(currentData.UIUsesStat(), maxTierData.UIUsesStat());
                }
                else
                {
                    UsesStatBar.SetValue(prevData.UIUsesStat(), maxTierData.UIUsesStat(), currentData.UIUsesStat());
                }
            }

            FlavorTextParent.gameObject.SetActive(true);
            FlavorText.text = DkUtil.GetSpellFlavorText(spellData.spell_name);

            IconBackground.enabled = false;

            headingName = DkUtil.GetSpellDisplayName(spellData.spell_name);

            // Voice line for FitHeading: the research-end audio on a first unlock, the upgraded
            // audio otherwise.
            if (data.tier < 1)
            {
                AudioController.Voice.AchievementHolder = spellData.research_end_audio;
            }
            else
            {
                AudioController.Voice.AchievementHolder = spellData.upgraded_audio;
            }

            if (data.type == UnlockWindow.UnlockType.Purchasable)
            {
                headingKey = "UNLOCK_TITLE_RESEARCH_UNLOCKED";
            }
            else if (data.type == UnlockWindow.UnlockType.Purchased)
            {
                headingKey = "UNLOCK_TITLE_RESEARCHED";
            }
        }

        // The stat bar block is shown only if at least one bar was turned on.
        StatBarsParent.gameObject.SetActive(AttackStatBar.gameObject.activeSelf || HealthStatBar.gameObject.activeSelf || ProductionStatBar.gameObject.activeSelf || CapacityStatBar.gameObject.activeSelf || UsesStatBar.gameObject.activeSelf);
        FooterPanel.Refresh();

        // The heading key is formatted with the display name. For data of none of the three types,
        // the name is empty and every bar stays hidden.
        HeadingLabel.text = StringTables.Ui[headingKey, headingName];

        // Stat rows come from the unlock_ui_data parsed by GetUnlockUiData; an empty result hides
        // the rows grid.
        StatRowsGrid.gameObject.SetActive(statRowsData.Count > 0);
        if (statRowsData.Count > 0)
        {
            DkUtil.PopulateGrid(StatRowsGrid.transform, StatRowPrefab, statRowsData, SetupStatRow);
        }
    }

    private void SetupStatRow(InfoDisplayStatRow statRow, KeyValuePair<string, string> data, int index)
    {
        statRow.Key.text = data.Key;
        statRow.Value.text = data.Value;
    }

    /// <summary>
    /// Sets the icon image and fits it inside the background's scale, keeping its aspect ratio.
    /// </summary>
    private void SetupIcon(string iconName)
    {
        IconSprite.ImageName = iconName;
        DkUtil.FitKeepingRatio(IconSprite.transform, IconBackground.transform.localScale, false);
    }

    /// <summary>
    /// Lays out the unlock screen: places the stats column right of the icon, sizes rows, bars,
    /// backgrounds and flavor text to the remaining width, and sets up the pip bar. Bounds are
    /// measured relative to this transform, and the grids are repositioned again after the widths
    /// change.
    /// </summary>
    private void FitUnlocks()
    {
        // Flow StatRows from left justified to right
        if (StatRowsGrid.gameObject.activeSelf)
        {
            StatRowsGrid.Reposition();
        }

        // Flow StatBars from left justified to right
        StatBarsGrid.Reposition();

        // Flow Icon + StatRows + StatBars from left justified to center
        StatsTable.Reposition();
        
        // Helpers that replace one component of a local position or scale.
        Action<Transform, float> setX = (t, x) => {t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);};
        Action<Transform, float> setXScale = (t, w) => {t.localScale = new Vector3(w, t.localScale.y, t.localScale.z);};
        Action<Transform, float> setYScale = (t, h) => {t.localScale = new Vector3(t.localScale.x, h, t.localScale.z);};

        var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);

        ContentPanel.transform.localPosition = ContentBounds.transform.localPosition;
        // The clip region matches the measured content bounds.
        ContentPanel.clipRange = new Vector4(contentBounds.extents.x, -contentBounds.extents.y, contentBounds.size.x, contentBounds.size.y);

        var iconBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, IconParent);
        // The stats column starts two Padding right of the icon's right edge, measured from the
        // content's left edge.
        setX(StatsTable.transform, iconBounds.max.x - contentBounds.min.x + Padding * 2);

        // Fit StatRows + StatBars to remaining space
        var statBarsBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, StatsTable.transform);
        // Starts as an empty Bounds; the first active bar replaces it instead of being
        // encapsulated, so the origin is not pulled into the union.
        var statBarsBoundsTotal = new Bounds();

        Action<InfoDisplayStatBar> updateStatBarsTotalBounds = (statBar) => {
            if (statBar.gameObject.activeSelf)
            {
                var statBarBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, statBar.transform);
                if (statBarsBoundsTotal.size == Vector3.zero)
                {
                    statBarsBoundsTotal = statBarBounds;
                }
                else
                {
                    statBarsBoundsTotal.Encapsulate(statBarBounds);
                }
            }
        };

        updateStatBarsTotalBounds(AttackStatBar);
        updateStatBarsTotalBounds(HealthStatBar);
        updateStatBarsTotalBounds(ProductionStatBar);
        updateStatBarsTotalBounds(CapacityStatBar);
        updateStatBarsTotalBounds(UsesStatBar);

        // Width left for stats: the content width, minus the stats column's offset from the
        // content's left edge, minus one Padding. With content 800 wide, the column 300 from the
        // left and Padding 20, this is 480; the bars then get 440, and the flavor text wraps at
        // 440.
        var statBarWidth = contentBounds.size.x - (statBarsBounds.min.x - contentBounds.min.x) - Padding;

        if (StatRowsGrid.gameObject.activeSelf)
        {
            foreach (Transform child in StatRowsGrid.transform)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                var statRow = child.GetComponent<InfoDisplayStatRow>();
                if (statRow != null)
                {
                    statRow.SetWidth(statBarWidth);
                }
            }
        }

        // The bar background is the union height of the active bars plus Padding above and below.
        float statBarBgHeight = statBarsBoundsTotal.size.y + Padding * 2;
        setYScale(StatBarsBackground.transform, statBarBgHeight);
        setXScale(StatBarsBackground.transform, statBarWidth);

        var statBarSetWidth = statBarWidth - Padding * 2;
        AttackStatBar.SetWidth(statBarSetWidth);
        HealthStatBar.SetWidth(statBarSetWidth);
        ProductionStatBar.SetWidth(statBarSetWidth);
        CapacityStatBar.SetWidth(statBarSetWidth);
        UsesStatBar.SetWidth(statBarSetWidth);

        setXScale(FlavorTextBackground.transform, statBarWidth);

        FlavorText.lineWidth = (int)(statBarWidth - Padding * 2);

        // Refresh again so that they don't overlap an empty flavour text set
        if (StatRowsGrid.gameObject.activeSelf)
        {
            StatRowsGrid.Reposition();
        }
        StatsTable.Reposition();

        if (PipBar.gameObject.activeSelf)
        {
            // The pip bar spans 80% of the content width and is moved left by half its width to
            // center it.
            float pipBarWidth = contentBounds.size.x * 0.8f;
            PipBar.SetWidth(pipBarWidth);
            setX(PipBar.transform, -pipBarWidth * 0.5f);

            int pipsToFill = 0;

            if (m_currentUnlock != null)
            {
                // A first unlock shows one pip with the indicator; a level-up shows tier pips, and
                // AnimateLevelUp fills one more.
                pipsToFill = m_currentUnlock.tier == 0 ? 1 : m_currentUnlock.tier;
            }

            PipBar.SetPipsFilled(pipsToFill);

            if (m_currentUnlock.tier == 0)
            {
                PipBar.ShowIndicator();
            }
            else
            {
                PipBar.HideIndicator();
            }
        }
    }
    
    /// <summary>
    /// Scales the heading to fit the content width, then plays the header sound and any pending
    /// voice line.
    /// </summary>
    private void FitHeading()
    {
        var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);

        // Scale down Heading so it fits into content bounds
        var boundsWidth = contentBounds.size.x - Padding * 2;
        var headingScale = MaxHeadingScale;
        // The printed size times MaxHeadingScale gives the on-screen width. With a max of 80 and a
        // printed width of 10, that is 800; if 600 is available, the scale becomes 600 / 800 * 80
        // = 60.
        var headingSize = HeadingLabel.font.CalculatePrintedSize(HeadingLabel.text, true, UIFont.SymbolStyle.None) * headingScale;
        if (headingSize.x > boundsWidth)
        {
            headingScale = boundsWidth / headingSize.x * MaxHeadingScale;
        }

        // The same scale ends the in tween and starts the out tween, so the heading does not jump
        // between them.
        HeadingScaleIn.to = HeadingScaleOut.from = Vector3.one * headingScale;

        AudioController.PostEvent(AudioController.Ui.ShowHeader);

        // The pending voice line plays 0.75 s later and is cleared, so it plays only once.
        if (AudioController.Voice.AchievementHolder != null)
        {
            AudioController.PostEvent(AudioController.Voice.AchievementHolder, 0.75f);
            AudioController.Voice.AchievementHolder = null;
        }
    }

    /// <summary>
    /// Builds the slide-in tweens from the laid-out positions, so it must run after FitUnlocks. The
    /// icon slides in from just past the content's right edge. Each active stat row, then the bar
    /// block and the flavor text, slide in from x = content width, each StatSlideInterval later
    /// than the one before.
    /// </summary>
    private void SetupUnlockTweens()
    {
        var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);

        var iconTween = IconBackground.GetComponent<TweenPosition>();
        iconTween.to = IconBackground.transform.localPosition;
        iconTween.from = new Vector3(contentBounds.size.x + IconBackground.transform.localScale.x * 0.5f,
            IconBackground.transform.localPosition.y, IconBackground.transform.localPosition.z);

        List<UITweener> statTweens = new List<UITweener>();

        // Inactive objects and objects without a TweenPosition are skipped and take no delay slot:
        // with two active rows, the bars and the flavor text at 0.1, the delays are 0, 0.1, 0.2
        // and 0.3.
        Action<Transform, float> delayStatTween = (t, x) =>
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }

            var tween = t.GetComponent<TweenPosition>();
            if (tween == null)
            {
                return;
            }

            tween.to = t.localPosition;
            tween.from = new Vector3(x, t.localPosition.y, t.localPosition.z);
            tween.delay = StatSlideInterval * statTweens.Count;

            statTweens.Add(tween);
        };

        if (StatRowsGrid.gameObject.activeSelf)
        {
            foreach (Transform statRow in StatRowsGrid.transform)
            {
                delayStatTween(statRow, contentBounds.size.x);
            }
        }
        delayStatTween(StatBarsParent, contentBounds.size.x);
        delayStatTween(FlavorTextParent, contentBounds.size.x);

        // StatsIn's tweens are replaced by exactly the ones gathered here.
        StatsIn.Tweens = statTweens.ToArray();
    }

    /// <summary>
    /// Builds the capacity increase grid under CapacityIncreaseParent, staggers the entrance of its
    /// entries and sets the heading.
    /// </summary>
    private void SetupCapacityIncreases(List<UnlockWindow.CapacityIncreaseData> capIncreases)
    {
        var totalCapIncreases = capIncreases.Count;

        int colCount, rowCount;

        // If 1 or 2 increases, just put in 1 row
        if (totalCapIncreases < 3)
        {
            colCount = totalCapIncreases;
            rowCount = 1;
        }
        else
        {
            // Make two rows
            colCount = Mathf.CeilToInt((float)totalCapIncreases / 2);
            // With three or more entries, there are ceil(n / 2) columns, which gives two rows: 5
            // entries give 3 columns, 4 give 2.
            rowCount = Mathf.CeilToInt((float)totalCapIncreases / colCount);
        }

        for (int i = 0; i < capIncreases.Count; i++)
        {
            var data = capIncreases[i];

            // Entries fill each row left to right, and each row sits one spacing below the
            // previous one.
            var indexRow = i / colCount;
            var indexCol = i % colCount;

            var translation = new Vector2(indexCol * CapacityIncreaseSpacing, indexRow * -CapacityIncreaseSpacing);
            // A short last row is moved right by half a spacing per missing entry: with 5 entries
            // and 3 columns, the last row has 2, so it moves (3 - 2) * 200 * 0.5 = 100 with the
            // default spacing.
            if (indexRow == rowCount - 1 && totalCapIncreases % colCount != 0)
            {
                // Last row, center icons
                translation.x += (colCount - totalCapIncreases % colCount) * CapacityIncreaseSpacing * 0.5f;
            }

            var entry = (UnlockWindowCapacityIncrease)Instantiate(CapIncreasePrefab);
            entry.transform.parent = CapacityIncreaseParent.transform;
            entry.transform.localPosition = translation;
            entry.transform.localScale = Vector3.one;

            if (data is UnlockWindow.PortalCapacityIncrease)
            {
                entry.SetSprite("icon_raid_portal"); // not localized because we do not localize the building names
                entry.SetAmount((int)data.increase);
                entry.SetGrayscale(false);
            }
            else
            {
                entry.SetBuilding(data.building);
                entry.SetAmount((int)data.increase);

                // Building entries turn grayscale when the player does not meet the requirements
                // of that building's tier 0 data; with no current player, grayscale is left unset.
                if (GameManager.CurrentPlayer != null)
                {
                    var buildingData = GameManager.CoreData.GetBuildingData(data.building, 0);
                    entry.SetGrayscale(!buildingData.requirements.MeetsRequirements(GameManager.CurrentPlayer));
                }                
            }
            

            // Entry i starts i * CapacityIncreaseRevealInterval seconds late, and its sound plays
            // 0.25 s after that.
            entry.AnimateIn.SetDelay(i * CapacityIncreaseRevealInterval);
            entry.AnimateIn.FirstFrame();
            entry.AnimateIn.Play();
            AudioController.PostEvent(AudioController.Ui.ShowIcon, i * CapacityIncreaseRevealInterval + 0.25f);
        }

        HeadingLabel.text = StringTables.Ui["UNLOCK_TITLE_BUILDING_CAPACITY_INCREASED"];
    }

    /// <summary>
    /// Shrinks the capacity grid uniformly to fit the content area less Padding on each side, then
    /// centers it. With 560 x 360 available and a 700 x 300 grid, the scale is min(0.8, 1) = 0.8; a
    /// grid that already fits keeps a scale of 1.
    /// </summary>
    private void FitCapacityIncreases()
    {
        var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, ContentBounds);

        // Scale and position are reset first, so the grid is measured unscaled.
        CapacityIncreaseParent.transform.localScale = Vector3.one;
        CapacityIncreaseParent.transform.localPosition = Vector3.zero;

        // Ensure content is not bigger than panel area
        var statBarsBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, CapacityIncreaseParent.transform);
        var contentScale = Vector2.one;

        var boundsHeight = contentBounds.size.y - Padding * 2;
        if (statBarsBounds.size.y > boundsHeight)
        {
            contentScale.y = boundsHeight / statBarsBounds.size.y;
        }

        var boundsWidth = contentBounds.size.x - Padding * 2;
        if (statBarsBounds.size.x > boundsWidth)
        {
            contentScale.x = boundsWidth / statBarsBounds.size.x;
        }

        var scaleMin = Mathf.Min(contentScale.x, contentScale.y);

        if (scaleMin < 1f)
        {
            CapacityIncreaseParent.transform.localScale = new Vector3(scaleMin, scaleMin, scaleMin);
            // Measured again after scaling, so the centering uses the scaled size.
            statBarsBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, CapacityIncreaseParent.transform);
        }

        // Ensure content is centered
        var centerDelta = contentBounds.center - statBarsBounds.center;
        centerDelta.z = 0;
        // Only x and y are moved; z stays as it was.
        CapacityIncreaseParent.transform.localPosition += centerDelta;
    }

    #region Unlock UI data

    /// <summary>
    /// Stat rows for a creature tier: the type-wide and the tier's unlock_ui_data go to
    /// DkUtil.ParseUiData with the creature string table. The building and spell overloads below do
    /// the same with their own tables.
    /// </summary>
    private static Dictionary<string, string> GetUnlockUiData(TieredCreatureData creatureData, int tier)
    {
        var tieredData = creatureData.GetTier(tier);
        return DkUtil.ParseUiData(
            creatureData.unlock_ui_data,
            tieredData.unlock_ui_data,
            StringTables.Creature);
    }

    private static Dictionary<string, string> GetUnlockUiData(TieredBuildingData buildingData, int tier)
    {
        var tieredData = buildingData.GetTier(tier);
        return DkUtil.ParseUiData(
            buildingData.unlock_ui_data,
            tieredData.unlock_ui_data,
            StringTables.Building);
    }

    private static Dictionary<string, string> GetUnlockUiData(TieredSpellData spellData, int tier)
    {
        var tieredData = spellData.GetTier(tier);
        return DkUtil.ParseUiData(
            spellData.unlock_ui_data,
            tieredData.unlock_ui_data,
            StringTables.Spell);
    }

    /// <summary>
    /// Removes portal increases in place from the given list, which in QueueCapacityIncreases is
    /// the caller's own list.
    /// </summary>
    private void FilterCapacityIncreaseList(List<UnlockWindow.CapacityIncreaseData> capIncreases)
    {
        capIncreases.RemoveAll(item => item is UnlockWindow.PortalCapacityIncrease);
    }

    #endregion
}
