/*
 * Shop page that lists boost items and sets its header and timer from the first button. With no
 * boost type chosen, an item is rejected if a sub-menu entry of the same boost type has already
 * been recorded since the list was last cleared. With a type chosen, only items of that type pass.
 * PrepareFilter empties the recorded list, HandleAllowedData adds to it, and IsAllowedByFilter
 * reads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBoostView : ShopView
{
  public UILabel ShopHeader;
  public UILabel TimerText;
  /// <summary>
  /// BT_NONE means no type filter is active.
  /// </summary>
  private BoostType m_filterValue;
  /// <summary>
  /// Boost types of accepted sub-menu entries; consulted only while the filter is BT_NONE.
  /// </summary>
  private List<BoostType> m_displayedBoostTypes = new List<BoostType>();

  private void OnDisable()
  {
    if (TimerText != null)
    {
      TimerText.gameObject.SetActive(false);
    }
  }

  protected override void SortButtons()
  {
  }

  public override void SetFilterValue( int filterValue )
  {
    // Any negative value clears the filter, e.g. -1 gives BT_NONE; other values are cast with no
    // range check.
    if( filterValue < 0 )
    {
      m_filterValue = BoostType.BT_NONE;
    }
    else
    {
      m_filterValue = (BoostType)filterValue;
    }
  }

  public override void ClearFilterValue()
  {
    m_filterValue = BoostType.BT_NONE;
  }

  protected override void PrepareFilter()
  {
    m_displayedBoostTypes.Clear();
  }

  protected override void HandleAllowedData( ShopItemData data )
  {
    if (data.IsSubMenu)
    {
      ShopBoostData boostData = data as ShopBoostData;
      m_displayedBoostTypes.Add(boostData.Boost.Type);
    }
  }

  protected override void ViewDataHandler()
  {
    if (m_buttons == null || m_buttons.Count <= 0)
    {
      return;
    }
    ShopItemButton button = m_buttons[0];
    // A sub-menu first entry leaves the header text and timer label unchanged.
    if (!button.ItemData.IsSubMenu)
    {
      ShopHeader.text = button.ItemData.DisplayName;
      button.SetTimerLabel(TimerText);
    }
  }

  protected override bool IsAllowedByFilter( ShopItemData data )
  {
    if( !(data is ShopBoostData) )
    {
      return false;
    }

    ShopBoostData boostData = data as ShopBoostData;

    // With no filter, a type already recorded is rejected, so a second entry of that type after a
    // sub-menu entry is left out.
    if( m_filterValue == BoostType.BT_NONE )
    {
      if( m_displayedBoostTypes.Contains( boostData.Boost.Type ) )
      {
        return false;
      }
    }
    else if( boostData.Boost.Type != m_filterValue )
    {
      return false;
    }

    return true;

  }
}
