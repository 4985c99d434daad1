using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One scrolling list of the shop: a button (copied from ButtonPrefab under Grid) for each item of
/// its data that passes the filter. The info overlay focuses one button: the others are hidden,
/// the focused one tweens from its place in the grid, and a reset tweens it back and restores the
/// scroll position saved before focusing. Subclasses narrow the data through the filter hooks and
/// choose the order in SortButtons (the base puts available items first).
/// </summary>
public class ShopView : MonoBehaviour
{
    public ShopItemButton ButtonPrefab;
    public UIGrid_Shop Grid;

    [HideInInspector]
    public ShopWindow Parent;
    public Action<ShopItemData> ItemPressed;
    public Action<ShopItemData> ItemClicked;
    public Action<ShopItemButton> ItemInfoClicked;

    protected List<ShopItemButton> m_buttons = new List<ShopItemButton>();

    private List<ShopItemData> m_data;
    private ShopItemButton m_focusedButton;
    private Vector3 m_savedPanelPosition;
    private Vector4 m_savedPanelClip;
    private bool m_hasSavedPosition;

    public List<ShopItemButton> Buttons
    {
        get { return m_buttons; }
    }

    /// <summary>
    /// The size of the laid-out buttons, in the view's own space.
    /// </summary>
    public Vector2 Size
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            return new Vector2(bounds.size.x, bounds.size.y);
        }
    }

    public virtual void SetFilterValue(int filterValue)
    {
    }

    public virtual void ClearFilterValue()
    {
    }

    protected virtual void PrepareFilter()
    {
    }

    protected virtual bool IsAllowedByFilter(ShopItemData data)
    {
        return true;
    }

    protected virtual void HandleAllowedData(ShopItemData data)
    {
    }

    protected virtual void ViewDataHandler()
    {
    }

    /// <summary>
    /// Available items first, then those the player can't buy yet, then those built to the limit;
    /// the data order is kept inside each group.
    /// </summary>
    protected virtual void SortButtons()
    {
        List<ShopItemButton> ordered = new List<ShopItemButton>(m_buttons);
        m_buttons.Sort((a, b) =>
        {
            int rank = SortRank(a).CompareTo(SortRank(b));
            return rank != 0 ? rank : ordered.IndexOf(a).CompareTo(ordered.IndexOf(b));
        });
    }

    private static int SortRank(ShopItemButton button)
    {
        if (button.IsMaxBuilt)
        {
            return 2;
        }
        return button.IsEnabled ? 0 : 1;
    }

    /// <summary>
    /// Builds one button per item that passes the filter, reusing the buttons already made and
    /// destroying the ones left over.
    /// </summary>
    public void SetData(List<ShopItemData> data)
    {
        m_data = data;
        m_focusedButton = null;

        PrepareFilter();
        int count = 0;
        if (m_data != null)
        {
            foreach (ShopItemData item in m_data)
            {
                if (!IsAllowedByFilter(item))
                {
                    continue;
                }
                HandleAllowedData(item);

                ShopItemButton button = (count < m_buttons.Count) ? m_buttons[count] : CreateButton();
                button.gameObject.SetActive(true);
                button.ItemData = item;
                ++count;
            }
        }

        while (m_buttons.Count > count)
        {
            ShopItemButton extra = m_buttons[m_buttons.Count - 1];
            m_buttons.RemoveAt(m_buttons.Count - 1);
            Destroy(extra.gameObject);
        }

        Refresh();
    }

    /// <summary>
    /// Re-reads every button against the player's current state, then re-sorts and lays them out.
    /// </summary>
    public void Refresh()
    {
        foreach (ShopItemButton button in m_buttons)
        {
            button.Refresh();
        }

        SortButtons();
        // The grid orders its children by name, so the names carry the sorted order.
        for (int i = 0; i < m_buttons.Count; ++i)
        {
            m_buttons[i].name = string.Format("{0:000}_{1}", i, m_buttons[i].ItemData.Name);
        }
        if (Grid != null)
        {
            Grid.sorted = true;
            Grid.Reposition();
        }

        ViewDataHandler();
    }

    private ShopItemButton CreateButton()
    {
        ShopItemButton button = (ShopItemButton)Instantiate(ButtonPrefab);
        Transform trans = button.transform;
        trans.parent = (Grid != null) ? Grid.transform : transform;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;

        button.Pressed = delegate(ShopItemData data) { if (ItemPressed != null) ItemPressed(data); };
        button.Clicked = delegate(ShopItemData data) { if (ItemClicked != null) ItemClicked(data); };
        button.InfoClicked = delegate(ShopItemButton b) { if (ItemInfoClicked != null) ItemInfoClicked(b); };

        m_buttons.Add(button);
        return button;
    }

    /// <summary>
    /// Hides every button except the one showing data.
    /// </summary>
    public void HideButtons(ShopItemData data)
    {
        foreach (ShopItemButton button in m_buttons)
        {
            if (button.ItemData != data)
            {
                button.gameObject.SetActive(false);
            }
        }
    }

    public void RevealButtons()
    {
        foreach (ShopItemButton button in m_buttons)
        {
            button.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Remembers where the list is scrolled to, so a reset of the focused button can return there.
    /// </summary>
    public void SavePreviousGridPosition()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null)
        {
            m_savedPanelPosition = panel.transform.localPosition;
            m_savedPanelClip = panel.clipRange;
            m_hasSavedPosition = true;
        }
    }

    public void FocusOnButton(ShopItemButton button)
    {
        m_focusedButton = button;
        button.HideInfoButton();
        button.HideRequirementsIfVisible();

        if (button.InfoPosTween != null)
        {
            // The tween starts from wherever the grid put this button.
            button.InfoPosTween.from = button.transform.localPosition;
            button.InfoPosTween.Play(true);
        }
        if (button.InfoScaleTween != null)
        {
            button.InfoScaleTween.Play(true);
        }
    }

    /// <summary>
    /// Tweens the focused button back into the grid.
    /// </summary>
    public void ResetFocusedButton()
    {
        if (m_focusedButton == null)
        {
            return;
        }

        if (m_focusedButton.InfoPosTween != null)
        {
            m_focusedButton.InfoPosTween.Play(false);
        }
        if (m_focusedButton.InfoScaleTween != null)
        {
            m_focusedButton.InfoScaleTween.Play(false);
        }
        EndFocus();
    }

    /// <summary>
    /// Puts the focused button back into the grid at once, with no tween.
    /// </summary>
    public void InstantResetFocusedButton()
    {
        if (m_focusedButton == null)
        {
            return;
        }

        if (m_focusedButton.InfoPosTween != null)
        {
            m_focusedButton.InfoPosTween.Sample(0f, true);
            m_focusedButton.InfoPosTween.enabled = false;
        }
        if (m_focusedButton.InfoScaleTween != null)
        {
            m_focusedButton.InfoScaleTween.Sample(0f, true);
            m_focusedButton.InfoScaleTween.enabled = false;
        }
        EndFocus();
    }

    private void EndFocus()
    {
        m_focusedButton.ShowInfoButton();
        m_focusedButton.ResetRequirementsVisibility();
        m_focusedButton = null;

        if (m_hasSavedPosition)
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel != null)
            {
                panel.transform.localPosition = m_savedPanelPosition;
                panel.clipRange = m_savedPanelClip;
            }
            m_hasSavedPosition = false;
        }
    }
}
