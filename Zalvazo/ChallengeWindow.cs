/*
 * Window listing challenges in two tabs, incomplete and completed. SetData splits the challenges
 * into completed and available (enabled and not complete; disabled incomplete ones are dropped)
 * and opens the Incomplete tab. Each tab switch rebuilds the grid through SetContent. SetContent
 * detaches old items, fills the grid through DkUtil.PopulateGrid with InitListItem called per
 * challenge, sorts by OrderValue and selects the first item. The selection drives the info panel
 * and the select button, and selecting sends one challenge request until the window is enabled
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeWindow : MonoBehaviour
{
    public enum ChallengeTypes { Incomplete = 0, Completed }

    public ChallengeInfoPanel InfoPanel;
    public UIGrid ItemGrid;
    public UIDraggablePanel DragPanel;

    public ChallengeListItem ChallengePrefab;

    public GameObject SelectButton;
    public GameObject CompletedTab;

    public UISprite CompleteUnselected;
    public UISprite AvailableUnselected;

    public GameObject QAUnlockButton;

    private ChallengeTypes m_currentTab;
    private ChallengeListItem m_selectedItem;
    private List<ChallengeListItem> m_displayedItems = new List<ChallengeListItem>();

    private List<ChallengeData> m_completed = new List<ChallengeData>();
    private List<ChallengeData> m_available = new List<ChallengeData>();

    /// <summary>
    /// Set when a challenge request is sent, blocking further requests until OnEnable clears it.
    /// </summary>
    private bool m_challengePending = false;
    /// <summary>
    /// OnEnable runs before Start on the first activation, so this flag keeps the first load in
    /// Start and later loads in OnEnable, with no double load.
    /// </summary>
    private bool m_hasStarted = false;

    void Awake()
    {
        // The grid sorts with the same OrderValue comparison used on m_displayedItems, so the item
        // selected first is also shown first.
        ItemGrid.SortFunction = SortByOrderValue;
        BadgeController.DisableBadge("challenge_button");
    }

    void Start()
    {
        QAUnlockButton.SetActive(false);

        if(!m_hasStarted)
        {
            SetData(GameManager.CoreData.Challenges.challenges);
            m_hasStarted = true;
        }
    }

    void OnEnable()
    {
        m_challengePending = false;
        if(m_hasStarted)
        {
            SetData(GameManager.CoreData.Challenges.challenges);
        }

        MonoSingleton<TutorialController>.Instance.StartOpenChallengeWindowHintSequence();
    }

    void OnDisable()
    {
        BadgeController.DisableBadge("challenge_button");
    }

    void Update()
    {
    }

    public void SetData(List<ChallengeData> challenges)
    {
        m_completed.Clear();
        m_available.Clear();
        foreach(ChallengeData data in challenges)
        {
            if(DkUtil.IsChallengeComplete(data))
            {
                m_completed.Add(data);
            }
            else if(data.enabled)
            {
                m_available.Add(data);
            }
        }

        SetCurrentTab(ChallengeTypes.Incomplete);

        // The completed tab is only shown while there are completed challenges.
        CompletedTab.SetActive(m_completed.Count > 0);
    }

    public void SetContent()
    {
        // Handlers are removed before the grid is refilled, so earlier items no longer call back
        // into this window.
        foreach(var child in m_displayedItems)
        {
            child.OnItemClicked -= ChallengeListItem_onClicked;
        }

        m_displayedItems.Clear();

        // Clears the old selection before the items are replaced, so Unselect is not called on a
        // stale item later.
        SetSelectedItem(null);

        DkUtil.PopulateGrid(ItemGrid.transform, ChallengePrefab, GetDisplayList(), InitListItem);

        ItemGrid.Reposition();
        DragPanel.ResetPosition();

        // Sorting here makes index 0 the lowest OrderValue, matching the grid's visual order.
        m_displayedItems.Sort(CompareChallengeItems);

        if(m_displayedItems.Count > 0)
        {
            SetSelectedItem(m_displayedItems[0]);
        }
        else
        {
            // Selecting null hides the info panel and the select button.
            SetSelectedItem(null);
        }
    }

    public void SetSelectedItem(ChallengeListItem selected)
    {
        // Reselecting the same item does nothing, but null always passes so the panel and button
        // are refreshed.
        if(selected != null && m_selectedItem == selected)
        {
            return;
        }

        if(m_selectedItem != null)
        {
            m_selectedItem.Unselect();
        }

        m_selectedItem = selected;

        if(m_selectedItem != null)
        {
            m_selectedItem.Select();
        }

        InfoPanel.SetData(m_selectedItem);
        // Starting a challenge is only offered for unlocked items on the Incomplete tab.
        SelectButton.SetActive(m_selectedItem != null && !m_selectedItem.Locked && m_currentTab == ChallengeTypes.Incomplete);
    }

    public void OnCompleteTabClicked()
    {
        SetCurrentTab(ChallengeTypes.Completed);
    }

    public void OnIncompleteTabClicked()
    {
        SetCurrentTab(ChallengeTypes.Incomplete);
    }

    public void OnSelectClicked()
    {
        // Only one request is sent per opening of the window, and only for an item with data.
        if(!m_challengePending && m_selectedItem != null && m_selectedItem.Data != null)
        {
            m_challengePending = true;
            DkUtil.RequestChallenge(m_selectedItem.Data.challenge_name);
        }
    }

    public void OnBackButtonClicked()
    {
        BackKeyController.GoBack();
    }

    // === PRIVATE FUNCTIONS ==============================

    public void ChallengeListItem_onClicked(ChallengeListItem listItem)
    {
        SetSelectedItem(listItem);
    }

    private void SetCurrentTab(ChallengeTypes type)
    {
        // Each call rebuilds the content, even when the tab does not change.
        m_currentTab = type;

        switch(m_currentTab)
        {
            case ChallengeTypes.Incomplete:
                // The other tab's "unselected" sprite is shown, while the active tab's is hidden.
                AvailableUnselected.gameObject.SetActive(false);
                CompleteUnselected.gameObject.SetActive(true);
                break;
            case ChallengeTypes.Completed:
                AvailableUnselected.gameObject.SetActive(true);
                CompleteUnselected.gameObject.SetActive(false);
                break;
        }

        SetContent();
    }

    private List<ChallengeData> GetDisplayList()
    {
        if(m_currentTab == ChallengeTypes.Completed)
        {
            return m_completed;
        }
        return m_available;
    }

    private void InitListItem(ChallengeListItem listItem, ChallengeData data, int index)
    {
        // Items on the Completed tab are built as completed, so they count as Enabled and get an
        // empty subtitle.
        listItem.SetData(data, m_currentTab == ChallengeTypes.Completed);
        listItem.OnItemClicked += ChallengeListItem_onClicked;
        AddObjectToDraggablePanel(listItem.gameObject);
        m_displayedItems.Add(listItem);
    }

    private void AddObjectToDraggablePanel(GameObject go)
    {
        // Adding drag contents lets dragging on an item scroll the panel.
        UIDragPanelContents contents = go.gameObject.AddComponent<UIDragPanelContents>();
        contents.draggablePanel = DragPanel;
    }

    private static int CompareChallengeItems(ChallengeListItem a, ChallengeListItem b)
    {
        return a.OrderValue.CompareTo(b.OrderValue);
    }

    public static int SortByOrderValue(Transform a, Transform b)
    {
        // Both transforms are expected to carry a ChallengeListItem.
        ChallengeListItem itemA = a.GetComponent<ChallengeListItem>();
        ChallengeListItem itemB = b.GetComponent<ChallengeListItem>();

        return CompareChallengeItems(itemA, itemB);
    }
}
