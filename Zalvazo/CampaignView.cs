/*
 * Builds the scrolling campaign cave list and relays raid choices from its rows. PopulateRaidList
 * creates a first row, any main-tutorial raids, the tier 0 campaign raids (added one per frame by
 * a coroutine), a set of empty dead-end rows and a final row. Each row sits at -Spacing times its
 * order value, and the grid sorts its children by that value, so rows created out of sequence
 * still end up in order. Row brightness fades from 1 toward DarkestLuminance down the list. Raid
 * rows raise selection events that this view re-raises through OnRaidSelected, and StartRaid hands
 * a chosen raid on according to its type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;
using System.Linq;

public class CampaignView : FullScreenUIWindow, IRaidSelectView {
    /// <summary>
    /// Tint used when the scrollbar is near the top; the bottom colour below is used near the other
    /// end.
    /// </summary>
    private static Color s_topBackgroundColor = new Color(68f / 255f, 50f / 255f, 40f / 255f);
    private static Color s_bottomBackgroundColor = new Color(13f / 255f, 15f / 255f, 15f / 255f);

    public UIDraggablePanel RaidListPanel;
    public UIGrid RaidListGrid;
    public PVERaidsListItem RaidListItemPrefab;
    public GenericCaveListItem FirstListItemPrefab;
    public GenericCaveListItem EmptyListItemPrefab;
    public BaseCaveListItem LastListItemPrefab;
    public UIScrollBar Scrollbar;
    public UISprite Background;
    public GameObject StalactitesAndStalagmites;
    public Transform PrefabsRoot;
    /// <summary>
    /// Brightness of the deepest rows. It is clamped into 0..1 on awake, is the far end of the
    /// luminance fade, and is used for every dead-end row.
    /// </summary>
    public float DarkestLuminance;
    /// <summary>
    /// Base count of empty dead-end rows after the raids; one more is added when the row index
    /// after the tutorial raids is odd.
    /// </summary>
    public int NumExtraRows;
    public float Spacing = 160f;

    /// <summary>
    /// Order value of the first raid row. That row is always unlocked, and the luminance fade is
    /// measured from it.
    /// </summary>
    private int m_firstRaidListItemIndex = 1;
    /// <summary>
    /// Most recently added unlocked raid row; the view recenters on it as rows arrive.
    /// </summary>
    private PVERaidsListItem m_lastUnlockedRaid;

    public event RaidSelectEvents.OnRaidSelectedEventHandler OnRaidSelected;

    protected override void DoAwake() {
        DarkestLuminance = Mathf.Clamp(DarkestLuminance, 0, 1);
    }

    protected override void DoStart() {
        // The sort is set before any rows exist, because every grid reposition orders children by
        // BaseCaveListItem.OrderValue.
        RaidListGrid.SortFunction = SortByOrderValue;
        Scrollbar.onChange += OnScrollbarChange;
        PopulateRaidList();
    }

    /// <summary>
    /// StalactitesAndStalagmites is hidden while this window is enabled and shown again when it is
    /// disabled.
    /// </summary>
    protected override void DoEnable() {
        StalactitesAndStalagmites.SetActive(false);
    }

    protected override void DoDisable() {
        StalactitesAndStalagmites.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void StartRaid(SelectedRaid data) {
        // Logging comes before the switch, so a raid of any other type is logged but not started.
        TelemetryManager.LogCampaignRaid(data.m_name, data.m_type.ToString());
        switch (data.m_type) {
            case RaidType.RAID_DEFEND:
                BuildUIController.FindDefenseRaidClicked(data.m_name);
                break;
            case RaidType.RAID_ATTACK:
                RaidSelectUtils.StartRaid(data);
                break;
        }
    }

    private void OnForwardRaidSelectedEvent(SelectedRaid data) {
        if (OnRaidSelected != null) {
            OnRaidSelected(data);
        }
    }

    private void PopulateRaidList()
    {
        // Without a current player the list stays empty; the unlock test further down reads that
        // player's completed raids.
        if (GameManager.CurrentPlayer == null)
        {
            return;
        }

        // Invokes Update on every component under the prefab's parent; DontRequireReceiver stops
        // objects without an Update method from logging errors.
        RaidListItemPrefab.transform.parent.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);

        int tier = 0; //for now
        var raids = GameManager.CoreData.pve_campaigns[tier];
        int totalNumListItems = raids.Count;

        // first onboarding cave (not tutorial prefix)
        AddFirstListItem(0);

        GenericCaveListItem.ResetCount();

        // Raid rows start at order value 1, directly below the first row at 0. The field is reset
        // too, so CalculateLuminanceForItem measures from this row.
        int index = m_firstRaidListItemIndex = 1;

        // first-time tutorial caves
        if (DkUtil.InMainTutorial) {
            TutorialRaidProgression tutorialProgression = TutorialController.GetTutorialRaidProgression();
            // Tutorial raids enlarge the count used both for the fade and for placing the trailing
            // rows.
            totalNumListItems += tutorialProgression.raid_progression.Count;
            foreach (var raid in tutorialProgression.raid_progression) {
                float luminance = CalculateLuminanceForItem(index, totalNumListItems);
                AddRaidListItem(raid, index, true, luminance);
                ++index;
            }
        }

        // StartCoroutine runs the coroutine up to its first yield immediately. The first campaign
        // raid is added now and the rest on later frames, after the dead ends and last row below
        // already exist; their order values still place them before those rows.
        StartCoroutine(AddRaidListItemsSlowly(raids, totalNumListItems, index));

        // add dead ends
        int numDeadEnds = NumExtraRows + (index % 2);
        // Dead ends take order values from totalNumListItems+1 onward, and only the final one is
        // flagged with SetLastItem.
        for (int i = 1; i <= numDeadEnds; ++i) {
            GenericCaveListItem emptyItem = AddEmptyListItem(totalNumListItems + i);
            if (i == numDeadEnds) {
                emptyItem.SetLastItem();
            }
        }

        // last item in the last cave tier
        int planeOrderValue = totalNumListItems + NumExtraRows + 2;
        AddLastListItem(planeOrderValue);

        RaidListPanel.ResetPosition();
        NGUITools.MarkParentAsChanged(RaidListGrid.gameObject);
    }

    private void OnLastUnlockedRaidItemAdded()
    {
        if (m_lastUnlockedRaid != null && !m_lastUnlockedRaid.CompleteLabel.gameObject.activeSelf) {
            // This runs each time an unlocked row is added, so the view ends on the last unlocked
            // row whose CompleteLabel is inactive.
            UICenterOnChild centerOnChild = m_lastUnlockedRaid.GetComponent<UICenterOnChild>();

            if (centerOnChild != null) {
                centerOnChild.Recenter();
            }
        }
    }

    /// <summary>
    /// Needed for performance in web builds because grid.Reposition() is not optimized in UIGRid.cs in NGUI
    /// http://answers.unity3d.com/questions/214326/working-out-speed-lag-spikes-in-a-web-build.html
    /// 
    /// Because of the slow down in web builds, we want to avoid the player from attacking or defending while
    /// the raid list is still populating
    /// </summary>
    private IEnumerator AddRaidListItemsSlowly(List<PVERaid> raids, int totalNumListItems, int i) {
        foreach (var raid in raids) {
            float luminance = CalculateLuminanceForItem(i, totalNumListItems);
            bool addedLastUnlockedItem = AddRaidListItem(raid, i, false, luminance);
            if (addedLastUnlockedItem) {
                OnLastUnlockedRaidItemAdded();
            }
            ++i;
            // The grid re-sorts and repositions on its next update, and the yield spreads row
            // creation at one row per frame.
            RaidListGrid.repositionNow = true;
            yield return null;
        }
    }

    private void AddFirstListItem(int orderIndex) {
        GenericCaveListItem firstItemObj = (GenericCaveListItem)Instantiate(FirstListItemPrefab);
        Transform firstItemTrans = firstItemObj.transform;
        firstItemTrans.parent = RaidListGrid.transform;
        firstItemTrans.name = "first_" + orderIndex;
        firstItemTrans.localScale = Vector3.one;
        // The position comes from the order value: order 0 sits at y 0, and order 3 sits at -3
        // times Spacing.
        firstItemTrans.localPosition = new Vector3(0, -Spacing * orderIndex, 0);
        firstItemObj.gameObject.SetActive(true);
        // The first row is always shown at full brightness.
        firstItemObj.SetGenericItemData(orderIndex, 1);
    }

    private GenericCaveListItem AddEmptyListItem(int orderIndex)
    {
        GenericCaveListItem emptyItemObj = (GenericCaveListItem)Instantiate(EmptyListItemPrefab);
        Transform emptyItemTrans = emptyItemObj.transform;
        emptyItemTrans.parent = RaidListGrid.transform;
        emptyItemTrans.name = "empty_" + orderIndex;
        emptyItemTrans.localScale = Vector3.one;
        emptyItemTrans.localPosition = new Vector3(0, -Spacing * orderIndex, 0);
        emptyItemObj.gameObject.SetActive(true);
        // Dead-end rows always use the darkest luminance, not a faded value.
        emptyItemObj.SetGenericItemData(orderIndex, DarkestLuminance);
        return emptyItemObj;
    }

    private void AddLastListItem(int orderIndex)
    {
        BaseCaveListItem lastItemObj = (BaseCaveListItem)Instantiate(LastListItemPrefab);
        Transform lastItemTrans = lastItemObj.transform;
        lastItemTrans.parent = RaidListGrid.transform;
        lastItemTrans.name = "last_" + orderIndex;
        lastItemTrans.localScale = Vector3.one;
        lastItemTrans.localPosition = new Vector3(0, -Spacing * orderIndex, 0);
        lastItemObj.gameObject.SetActive(true);
        // This row only records its order value and gets no luminance.
        lastItemObj.SetOrderValue(orderIndex);
    }

    /// <summary>
    /// Creates and places one raid row and returns whether it is unlocked; the coroutine uses that
    /// result to trigger recentering.
    /// </summary>
    private bool AddRaidListItem(PVERaid raid, int orderIndex, bool isTutorialRaid, float luminance) {
        PVERaidsListItem raidItemObj = (PVERaidsListItem)Instantiate(RaidListItemPrefab);
        Transform raidItemTrans = raidItemObj.transform;
        raidItemTrans.parent = RaidListGrid.transform;
        raidItemTrans.name = raid.raid_name;
        raidItemTrans.localScale = Vector3.one;
        raidItemTrans.localPosition = new Vector3(0, -Spacing * orderIndex, 0);
        // The row's selection event goes through OnForwardRaidSelectedEvent to this view's
        // OnRaidSelected.
        raidItemObj.OnRaidSelected += OnForwardRaidSelectedEvent;
        // A row is unlocked when it is the first raid row, a tutorial defend raid, any tutorial
        // raid once the tutorial defense raid is completed, or a raid of this type and name the
        // player has completed.
        bool isUnlocked = orderIndex == m_firstRaidListItemIndex
                            || (isTutorialRaid && (raid.type == RaidType.RAID_DEFEND
                                                    || (GameManager.CurrentPlayer != null
                                                        && GameManager.CurrentPlayer.completed_tutorial_defense_raid)))
                            || GameManager.CurrentPlayer.HasCompletedPVERaid(raid.type, raid.raid_name);
        raidItemObj.gameObject.SetActive(true);
        raidItemObj.SetRaidData(raid, isUnlocked, orderIndex, luminance);
        if (isUnlocked) {
            m_lastUnlockedRaid = raidItemObj;
        }
        return isUnlocked;
    }

    private void OnScrollbarChange(UIScrollBar sb)
    {
        // Between 0.05 and 0.95 the colour is left alone, so the background keeps whichever end
        // colour it reached last.
        if (sb.scrollValue < 0.05) {
            Background.color = s_topBackgroundColor;
        } else if (sb.scrollValue > 0.95) {
            Background.color = s_bottomBackgroundColor;
        }
    }

    private void OnCloseButtonClicked()
    {
        BuildUIController.CloseRaidClicked();
    }

    private void DestroyChildren(Transform parent)
    {
        foreach (Transform child in parent) {
            Destroy(child.gameObject);
        }
    }

    private float CalculateLuminanceForItem(int index, int totalItems)
    {
        // An empty list returns full brightness, which also avoids dividing by zero.
        if (totalItems == 0) {
            return 1f;
        }

        // For example, with first raid index 1, 10 items and DarkestLuminance 0.2, index 6 gives
        // 5/10 = 0.5, and Lerp(1, 0.2, 0.5) = 0.6; index 1 gives 1.
        index -= m_firstRaidListItemIndex;
        float percentageComplete = index / (float)totalItems;
        return Mathf.Lerp(1f, DarkestLuminance, percentageComplete);
    }

    public static int SortByOrderValue(Transform a, Transform b)
    {
        // Sorts ascending by order value. Each grid child is expected to carry a BaseCaveListItem;
        // without one GetComponent returns null and OrderValue cannot be read.
        BaseCaveListItem item0 = a.GetComponent<BaseCaveListItem>();
        BaseCaveListItem item1 = b.GetComponent<BaseCaveListItem>();
        return item0.OrderValue.CompareTo(item1.OrderValue);
    }
}
