/*
 * Drives the full-screen summoning screen: a grid of creature buttons to buy from, portal slots
 * showing creatures being summoned, a merged queue of waiting creatures, and a total-time and rush
 * area. Creature-manager and player resource events are subscribed in DoStart and dropped in
 * DoDestroy. They trigger the Refresh methods, which rebuild each part from
 * GameManager.CurrentPlayer. m_activePortalCount tracks how many portals hold a creature and gates
 * the once-a-second timer refresh in Update. A rush may go through a countdown in
 * m_rushCancelTimer that spawns the whole queue on reaching zero, unless a cancel, purchase,
 * refund or the window being disabled stops it first.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SummonWindow : FullScreenUIWindow {
    public UILabel Title;
    public UILabel Tagline;
    public UIResourceDisplay RushResourceDisplay;
    public UILabel TotalTime;
    public UILabel TotalTimeText;
    public UILabel IdleText;
    public GameObject RushButton;
    public CreatureGrid CreatureGrid;
    public SummonWindowQueueItem QueuePrefab;
    public UIGrid QueueGrid;
    public SummonWindowPortal[] Portals;
    public UISlider RushCancelSlider;
    public GameObject RushCancelButton;
    public GameObject BolsterButton;

    /// <summary>
    /// Number of portals holding a creature. RefreshPortals recounts it from the portal widgets,
    /// and the start, spawn and refund handlers change it by one, never below zero.
    /// </summary>
    private int m_activePortalCount;
    /// <summary>
    /// Seconds left on the rush confirmation countdown. Any value above zero means the countdown is
    /// showing (see IsRushTimerShowing).
    /// </summary>
    private float m_rushCancelTimer;
    /// <summary>
    /// Limits RefreshTimer to once per second while summoning. The handlers set it to zero so that
    /// the next frame redraws at once.
    /// </summary>
    private float m_updateTimer;

    /// <summary>
    /// Set when a purchase event arrives while a grid button is pressed. A held button that buys
    /// repeatedly then plays the tick sound from its second purchase on, and a purchase without a
    /// pressed button resets the flag.
    /// </summary>
    public static bool isBeingHeld = false;

    /// <summary>
    /// Wires the grid click and portal cancel callbacks once and subscribes to manager and player
    /// events. These stay subscribed until DoDestroy, even while the window is disabled.
    /// </summary>
    protected override void DoStart() {
        RegisterForEvents(true);

        InitializeGrid();
        RefreshGrid();

        InitializePortals();
        RefreshPortals();

        RefreshBolsterStatus();

        IdleText.text = StringTables.Ui["SUMMON_IDLE_TEXT"];
        Tagline.text = StringTables.Ui["SUMMON_TAGLINE_TEXT"];
    }

    /// <summary>
    /// Rebuilds every section from the current player state each time the window is shown, and
    /// turns off the summon_button badge.
    /// </summary>
    protected override void DoEnable() {
        RefreshPortals();
        RefreshTitle();
        RefreshGrid();
        RefreshQueue();
        RefreshTimer();

        RefreshBolsterStatus();

        BadgeController.DisableBadge("summon_button");
    }

    /// <summary>
    /// Clears the badges that RefreshGrid added to the disable cache while the window was open. A
    /// running rush countdown is stopped without spawning, so closing the window abandons the rush.
    /// </summary>
    protected override void DoDisable() {
        BadgeController.ClearDisableCache();

        if (IsRushTimerShowing) {
            // End rush timer
            StopRushCancelTimer();
        }
    }

    protected override void DoDestroy() {
        RegisterForEvents(false);
    }

    private void Update() {
        // Counts down only while something is summoning. Once the timer goes negative, it resets
        // to one second and the total time and rush cost are redrawn.
        if (m_activePortalCount > 0) {
            m_updateTimer -= Time.deltaTime;
            if (m_updateTimer < 0f) {
                m_updateTimer = 1f;
                RefreshTimer();
            }
        }

        // When the countdown reaches zero it is stopped first, then the whole summon queue is
        // spawned. Otherwise the slider shows the fraction left: rush_timer_s of 3 with 1.5
        // seconds left gives 0.5.
        if (IsRushTimerShowing) {
            m_rushCancelTimer -= Time.deltaTime;
            if (m_rushCancelTimer <= 0f) {
                StopRushCancelTimer();

                GameManager.CreatureManager.SpawnSummonQueue();
            }
            else {
                RushCancelSlider.sliderValue = m_rushCancelTimer / GameManager.CoreData.rush_timer_s;
            }
        }
    }

    private void OnBackButtonClicked() {
        // clear all pending touches before going back to the build UI as they can stay
        // in effect via the touch manager.
        foreach (CreatureGridButton button in CreatureGrid.Buttons) {
            button.ClearPendingTouch();
        }

        foreach (SummonWindowPortal portal in Portals) {
            portal.ClearPendingTouch();
        }

        BackKeyController.GoBack();
    }

    /// <summary>
    /// If the player lacks gems and NotifyPurchaseMoreGems reports that it handled the shortfall,
    /// the rush stops here; otherwise it goes on. ShouldShowRushCancelTimer chooses between a
    /// cancellable countdown and spawning the queue at once.
    /// </summary>
    private void OnRushButtonClicked() {
        uint rushCost = GameManager.CreatureManager.GetPendingSummonCost();
        if (rushCost > GameManager.CurrentPlayer.gems && DkUtil.NotifyPurchaseMoreGems(rushCost)) {
            return;
        }
        TelemetryManager.LogRushSummon(rushCost);
        if (DkUtil.ShouldShowRushCancelTimer(rushCost)) {
            StartRushCancelTimer();
        }
        else {
            GameManager.CreatureManager.SpawnSummonQueue();
        }
    }

    private void OnRushCancelClicked() {
        TelemetryManager.LogCancelRushSummon();
        StopRushCancelTimer();
    }

    /// <summary>
    /// The portal reports its creature and summon start time. The time elapsed since that start is
    /// logged, and the refund is looked up by both values.
    /// </summary>
    private void OnPortalCanceled(string creature, long summonStartTime) {
        TelemetryManager.LogCancelSummonMinion(creature, SyncClock.Current - summonStartTime);

        GameManager.CreatureManager.RefundCreatureFromPortal(creature, summonStartTime);
    }

    /// <summary>
    /// Queued creatures have not started summoning, so zero elapsed time is logged.
    /// </summary>
    private void OnQueueCanceled(string creature) {
        TelemetryManager.LogCancelSummonMinion(creature, 0);

        GameManager.CreatureManager.RefundCreatureFromQueue(creature);
    }

    /// <summary>
    /// Any new purchase stops a running rush countdown, so the player has to press rush again. The
    /// held-button flag decides the tick sound, then portals, title, queue and timer are redrawn.
    /// The grid is refreshed by the click path and the resource events instead.
    /// </summary>
    private void CreatureManager_CreaturePurchased(string creature) {
        if (IsRushTimerShowing) {
            StopRushCancelTimer();
        }

        m_updateTimer = 0f;

        if (CreatureGridButton.isPressed) {
            if (isBeingHeld) {
                AudioController.PostEvent(AudioController.Ui.Ticked);
            }

            isBeingHeld = true;
        }
        else {
            isBeingHeld = false;
        }

        RefreshPortals();
        RefreshTitle();

        RefreshQueue();
        RefreshTimer();
    }

    private void OnGoldChanged(uint gold) {
        // Some creatures have zero stone cost, so refreshing for gold change is required
        RefreshGrid();
    }

    private void OnStoneChanged(uint stone) {
        RefreshGrid();
    }

    private void OnGemsChanged(uint gems) {
        RefreshGrid();
    }

    /// <summary>
    /// Refunds also stop the countdown. The decrement is guarded at zero, and RefreshPortals
    /// recounts the active portals afterwards anyway.
    /// </summary>
    private void CreatureManager_CreatureRefunded(string creature) {
        if (IsRushTimerShowing) {
            StopRushCancelTimer();
        }

        if (m_activePortalCount > 0) {
            --m_activePortalCount;
            m_updateTimer = 0f;
        }

        RefreshPortals();
        RefreshTitle();
        RefreshGrid();

        RefreshQueue();
        RefreshTimer();
    }

    /// <summary>
    /// Only the portal that started is redrawn. The counter is raised by one instead of recounted,
    /// and the timer refresh is forced for the next frame.
    /// </summary>
    private void CreatureManager_PortalStarted(string creature, uint portalIndex) {
        ++m_activePortalCount;
        m_updateTimer = 0f;

        RefreshPortal(portalIndex);
        RefreshTitle();
        RefreshGrid();

        RefreshQueue();
        RefreshTimer();
    }

    private void CreatureManager_PortalSpawned(Creature creature, uint portalIndex) {
        // The countdown is stopped only when this spawn emptied the last active portal and nothing
        // is queued, leaving nothing to rush. In every other case it keeps running.
        if (IsRushTimerShowing && m_activePortalCount == 1 && GameManager.CurrentPlayer.summon_queue.Count == 0) {
            StopRushCancelTimer();
        }

        if (m_activePortalCount > 0) {
            --m_activePortalCount;
            m_updateTimer = 0f;
        }

        RefreshPortal(portalIndex);
        RefreshTitle();

        // Grid needs to be refreshed here, because the last creature could have been spawned
        // and the requirements are changed for more summonings to be allowed
        RefreshGrid();

        RefreshQueue();
        RefreshTimer();

        // play the comment if all the minions of this type has been spawned (and all minions are gone)
        uint creatureCount = GameManager.CreatureManager.GetCreaturePendingCount(creature.StrippedType);
        uint pendingCount = GameManager.CreatureManager.GetTotalPendingCount();
        // The spawn line plays when no more creatures of this type are pending while others still
        // are, for example the last of type A spawning with two of type B pending. The line comes
        // from the first CreatureController in the loaded prefab, inactive children included.
        if (creatureCount == 0 && pendingCount != 0) {
            GameObject creaturePrefab = BundleManager.LoadCreature(DkUtil.StripPrefabName(creature.StrippedType));
            if (creaturePrefab != null) {
                CreatureController[] creatureControllers = creaturePrefab.GetComponentsInChildren<CreatureController>(true);
                if (creatureControllers.Length > 0) {
                    AudioController.PostEvent(creatureControllers[0].Audio.SpawnComment);
                }
            }
        }
    }

    /// <summary>
    /// Passed as the retry callback to NotifyPurchaseMoreResources, so that after resources are
    /// bought the whole click path runs again with every check.
    /// </summary>
    private void RetrySummon(string creature) {
        CreatureGrid_CreatureClicked(creature);
    }

    /// <summary>
    /// The checks run in order, and the first failure shows its message and stops: unmet
    /// requirements, summon limit, population cap, resource storage capacity, then affordability.
    /// Only when all of them pass is the creature purchased and its badge cleared.
    /// </summary>
    private void CreatureGrid_CreatureClicked(string creature) {
        if (GameManager.CurrentPlayer == null) {
            return;
        }

        TieredCreatureData tieredData = GameManager.CoreData.GetTieredCreatureData(creature);
        uint tier = GameManager.CurrentPlayer.GetCreatureTier(creature);
        CreatureData data = tieredData.GetTier((int)tier);

        string creatureName = DkUtil.GetCreatureDisplayName(creature);
        if (DkUtil.NotifyRequirementsNotMet(data.requirements, creatureName, true)) {
            return;
        }

        // Check to see if the player has summoned the maximum for this tier
        if (tieredData.summon_limit > 0) {
            uint currentCount = GameManager.CurrentPlayer.GetCreatureCount(creature);
            if (currentCount >= tieredData.summon_limit) {
                if (MonoSingleton<TutorialController>.Instance != null) {
                    MonoSingleton<TutorialController>.Instance.StartCreatureLimitHintSequence(creature);
                }

                CenterScreenMessage.QueueCenterMessage(StringTables.Ui["ERROR_MAX_SUMMONED"], AudioController.VoiceError.CapacityMinion, true);
                return;
            }
        }

        // Check to see if there is available population space
        uint curPop = GameManager.CreatureManager.GetTotalPopulation();
        uint popCap = GameManager.DungeonData.PopCap;
        uint creaturePop = curPop + tieredData.pop_cost;
        uint maxPop = DungeonData.MaxPossiblePopCap;
        // The summon is blocked only when the new creature would exceed the current cap and that
        // cap is still below MaxPossiblePopCap. Example: population 18, cost 3 and cap 20 give 21,
        // so it is blocked unless 20 already equals the maximum, in which case the purchase goes
        // ahead.
        if (popCap < creaturePop && popCap < maxPop) {
            CenterScreenMessage.QueueCenterMessage(StringTables.Ui.GetValue("ERR_ARMY_CAPACITY_EXCEEDED"), AudioController.VoiceError.CapacityMinion, true);
            return;
        }

        // Check to see if there is available resource storage space
        if (DkUtil.NotifyInsufficientResourceCapacity(data.gold_cost, data.stone_cost, true)) {
            return;
        }

        // Check to see if the player has enough resources
        if (DkUtil.NotifyPurchaseMoreResources(data.GetCost(), delegate { this.RetrySummon(creature); })) {
            return;
        }

        // Summon creature
        GameManager.CreatureManager.PurchaseCreature(creature);

        // Clear the badges
        BadgeController.DisableBadge("summon_" + creature);

        RefreshGrid();
    }

    private void InitializeGrid() {
        CreatureGrid.Initialize();
        CreatureGrid.CreatureClicked = this.CreatureGrid_CreatureClicked;
    }

    private void InitializePortals() {
        foreach (SummonWindowPortal portal in Portals) {
            portal.Canceled = this.OnPortalCanceled;
        }
    }

    /// <summary>
    /// During a rush countdown only the cancel button and slider show. Otherwise a summon in
    /// progress shows the total time, its label and the rush button, and the idle text shows when
    /// nothing is summoning. The text is left unchanged during the countdown.
    /// </summary>
    private void RefreshTimer() {
        bool isSummoningCreature = (m_activePortalCount > 0 && GameManager.CurrentPlayer != null);

        TotalTime.gameObject.SetActive(isSummoningCreature && !IsRushTimerShowing);
        TotalTimeText.gameObject.SetActive(isSummoningCreature && !IsRushTimerShowing);
        RushButton.SetActive(isSummoningCreature && !IsRushTimerShowing);

        IdleText.gameObject.SetActive(!isSummoningCreature && !IsRushTimerShowing);

        RushCancelButton.SetActive(IsRushTimerShowing);
        RushCancelSlider.gameObject.SetActive(IsRushTimerShowing);

        if (IsRushTimerShowing) {
            return;
        }

        if (isSummoningCreature) {
            TotalTime.text = DkUtil.FormatShortTimerTextMS(GameManager.CurrentPlayer.GetSummonQueueDurationMS(), 2);

            uint rushCost = GameManager.CreatureManager.GetPendingSummonCost();
            // The pending summon cost is shown as a gem amount beside the rush button.
            RushResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)rushCost);
        }
    }

    private void RefreshQueue() {
        // Merges stacks by creature type and skips empty ones. If two stacks share a type, their
        // counts are added together.
        Dictionary<string, uint> summonQueue = new Dictionary<string, uint>();
        foreach (PlayerData.SummonStack stack in GameManager.CurrentPlayer.summon_queue) {
            if (stack.count > 0) {
                uint existing;
                summonQueue.TryGetValue(stack.creature_type, out existing);
                summonQueue[stack.creature_type] = existing + stack.count;
            }
        }

        // RefreshQueueItem fills one queue item per merged type, then the grid is laid out again.
        DkUtil.PopulateGrid(QueueGrid.transform, QueuePrefab, summonQueue, this.RefreshQueueItem);
        QueueGrid.Reposition();
    }

    private void RefreshQueueItem(SummonWindowQueueItem queueItem, KeyValuePair<string, uint> creatureCount, int index) {
        queueItem.SetCreature(creatureCount.Key);
        queueItem.SetQuantity(creatureCount.Value);
        // The handler is assigned rather than added, so refreshing the same item again and again
        // leaves only one handler.
        queueItem.Canceled = this.OnQueueCanceled;
    }

    /// <summary>
    /// Redraws every portal slot, then resets m_activePortalCount from the widgets. This corrects
    /// any drift left by the per-event increments and decrements.
    /// </summary>
    private void RefreshPortals() {
        for (uint i = 0; i < Portals.Length; ++i) {
            RefreshPortal(i);
        }

        // Set the summon count
        m_activePortalCount = 0;
        foreach (SummonWindowPortal portal in Portals) {
            if (portal.IsPortalActive) {
                ++m_activePortalCount;
            }
        }
    }

    /// <summary>
    /// UI slots past the end of the Portals array are ignored, and slots past the player's portal
    /// list are shown locked. An unlocked slot shows its creature, or the empty portal icon when it
    /// has none. An active slot always shows a quantity of 1.
    /// </summary>
    private void RefreshPortal(uint portalIndex) {
        if (portalIndex >= Portals.Length) {
            return;
        }

        SummonWindowPortal portal = Portals[portalIndex];
        List<PlayerData.Portal> portals = GameManager.CurrentPlayer.portals;

        if (portalIndex >= portals.Count) {
            portal.SetLocked();
        }
        else {
            PlayerData.Portal active = portals[(int)portalIndex];
            portal.SetPortal(active);

            if (portal.IsPortalActive) {
                portal.SetQuantity(1);
            }
        }

    }

    private void RefreshTitle() {
        uint totalPopulation = GameManager.CreatureManager.GetTotalPopulation();
        uint availablePopulation = GameManager.DungeonData.PopCap;
        // The title shows the current population against the dungeon's population cap.
        Title.text = StringTables.Ui["SUMMON_TITLE_FORMAT", totalPopulation, availablePopulation];
    }

    /// <summary>
    /// Returns early until the managers and the player exist. For each button, the tier, count and
    /// cost are updated first, then a requirement message is chosen.
    /// </summary>
    private void RefreshGrid() {
        if (GameManager.CreatureManager == null || GameManager.DungeonData == null ||
                GameManager.CurrentPlayer == null) {
            return;
        }

        uint curPop = GameManager.CreatureManager.GetTotalPopulation();
        uint popCap = GameManager.DungeonData.PopCap;

        foreach (CreatureGridButton creatureButton in CreatureGrid.Buttons) {
            string creatureType = creatureButton.Creature;
            uint tier = GameManager.CurrentPlayer.GetCreatureTier(creatureType);
            uint currentCount = GameManager.CurrentPlayer.GetCreatureCount(creatureType);
            creatureButton.SetTier(tier);
            creatureButton.SetCount(currentCount);

            TieredCreatureData tieredData = GameManager.CoreData.GetTieredCreatureData(creatureType);
            CreatureData data = tieredData.GetTier((int)tier);
            creatureButton.SetCost(data);

            // Check requirement text first
            string requirementText = CreatureGrid.GetRequirementText(creatureType, tier);
            // An unmet requirement wins and also hides the cost and tier. Otherwise full
            // population comes next, then the summon limit. Unlike the click check, this
            // population test does not look at MaxPossiblePopCap.
            if (string.IsNullOrEmpty(requirementText)) {
                // Show population text
                if (curPop + tieredData.pop_cost > popCap) {
                    requirementText = StringTables.Store["STORE_POPULATION_FULL"];
                }

                // Show summon limit text
                else if (tieredData.summon_limit > 0 &&
                         GameManager.CurrentPlayer.GetCreatureCount(creatureType) >= tieredData.summon_limit) {
                    requirementText = StringTables.Ui["ERROR_MAX_SUMMONED"];
                }
            }
            else {
                creatureButton.ShowCost(false);
                creatureButton.ShowTier(false);
            }

            // Set enabled/grayscale/requirement text
            if (!string.IsNullOrEmpty(requirementText)) {
                creatureButton.SetGrayscale(true);
                creatureButton.SetRequirementText(requirementText);
            }
            else {
                creatureButton.SetGrayscale(false);
            }
            // Buttons stay clickable even when grayed out, so a click still reaches
            // CreatureGrid_CreatureClicked, which shows the specific error.
            creatureButton.SetEnabled(true);

            // Show any badges
            string badgeName = new StringBuilder("summon_").Append(creatureButton.Creature).ToString();
            // A badge that is shown is added to the disable cache, which DoDisable clears.
            if (BadgeController.IsBadgeEnabled(badgeName)) {
                creatureButton.Badge.SetActive(true);
                BadgeController.AddToDisableCache(badgeName);
            }
            else {
                creatureButton.Badge.SetActive(false);
            }
        }
    }

    private void RefreshBolsterStatus() {
        // make sure the button is active/inactive depending on if there are any imps bolstered.
        if (null != BolsterButton) {
            // Shown only while at least one imp is bolstered at the dungeon heart. The button may
            // be unassigned, which is why it is null-checked.
            if (GameManager.Layout.GetNumBolsteredImps("dungeon_heart") > 0) {
                BolsterButton.SetActive(true);
            }
            else {
                BolsterButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Subscribing and unsubscribing use the same handlers and the same guard, so the true call in
    /// DoStart and the false call in DoDestroy pair up. Player resource events are only touched
    /// when CreatureManager exists.
    /// </summary>
    private void RegisterForEvents(bool register) {
        if (register) {
            if (GameManager.CreatureManager != null) {
                GameManager.CreatureManager.CreaturePurchased += CreatureManager_CreaturePurchased;
                GameManager.CreatureManager.CreatureRefunded += CreatureManager_CreatureRefunded;
                GameManager.CreatureManager.PortalStartedSpawning += CreatureManager_PortalStarted;
                GameManager.CreatureManager.PortalSpawned += CreatureManager_PortalSpawned;

                GameManager.CurrentPlayer.GoldChanged += OnGoldChanged;
                GameManager.CurrentPlayer.StoneChanged += OnStoneChanged;
                GameManager.CurrentPlayer.GemsChanged += OnGemsChanged;
            }
        }
        else {
            if (GameManager.CreatureManager != null) {
                GameManager.CreatureManager.CreaturePurchased -= CreatureManager_CreaturePurchased;
                GameManager.CreatureManager.CreatureRefunded -= CreatureManager_CreatureRefunded;
                GameManager.CreatureManager.PortalStartedSpawning -= CreatureManager_PortalStarted;
                GameManager.CreatureManager.PortalSpawned -= CreatureManager_PortalSpawned;

                GameManager.CurrentPlayer.GoldChanged -= OnGoldChanged;
                GameManager.CurrentPlayer.StoneChanged -= OnStoneChanged;
                GameManager.CurrentPlayer.GemsChanged -= OnGemsChanged;
            }
        }
    }

    /// <summary>
    /// The timer is set before RefreshTimer runs, so IsRushTimerShowing is already true and the
    /// rush button and idle text get hidden.
    /// </summary>
    private void StartRushCancelTimer() {
        m_rushCancelTimer = GameManager.CoreData.rush_timer_s;
        RushCancelSlider.gameObject.SetActive(true);
        RushCancelSlider.sliderValue = 1f;

        RushCancelButton.gameObject.SetActive(true);

        RefreshTimer();
    }

    /// <summary>
    /// Only hides the countdown and never spawns. Zeroing the timer first makes RefreshTimer
    /// restore the normal summoning or idle view.
    /// </summary>
    private void StopRushCancelTimer() {
        m_rushCancelTimer = 0f;
        RushCancelSlider.gameObject.SetActive(false);

        RushCancelButton.gameObject.SetActive(false);

        RefreshTimer();
    }

    private bool IsRushTimerShowing {
        get { return m_rushCancelTimer > 0f; }
    }
}
