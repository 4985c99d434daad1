/*
 * Popup for one shop item that shows either the building panel or the boost panel by item type and
 * forwards a close click from either to its own CloseClicked callback. Data given before Start is
 * only stored. Start refreshes layout and then applies it.
 */
using System;
using UnityEngine;

public class ShopInfoOverlay : MonoBehaviour
{
  public BuildingInfoDisplay  BuildingInfo;
  public BoostInfoDisplay     BoostInfo;
  public System.Action        CloseClicked;
  public UIPanel              Panel;
  public Transform            WindowBounds;

  private ShopItemData        m_itemData;
  /// <summary>
  /// Until Start sets this, SetData only stores the item.
  /// </summary>
  private bool                m_initialized;

  private void Start()
  {
    // SendMessage runs the Update methods on these objects right away, so bounds and panel are
    // current before the clip range is recomputed.
    WindowBounds.SendMessage("Update");
    Panel.SendMessage("Update");
    UIPanelStretch uiPanelStretch = Panel.GetComponent<UIPanelStretch>();
    if (uiPanelStretch != null)
      uiPanelStretch.UpdateClipRange();
    m_initialized = true;
    // Applies an item stored by a call that came before Start.
    if (m_itemData != null)
      SetData(m_itemData);
  }

  public void SetData(ShopItemData itemData)
  {
    m_itemData = itemData;

    if (!m_initialized)
      return;

    // An item of neither type hides both panels.
    bool isBuilding = itemData is ShopBuildingItemData;
    bool isBoost = itemData is ShopBoostData;

    if (BuildingInfo != null)
    {
      BuildingInfo.gameObject.SetActive(isBuilding);
      if (isBuilding)
      {
        ShopBuildingItemData building = (ShopBuildingItemData)itemData;
        BuildingInfo.SetBuilding(building.Data.building_name, building.Tier);
        // OnCloseClicked reads CloseClicked at click time, so a callback assigned later still
        // fires.
        BuildingInfo.CloseClicked = OnCloseClicked;
      }
    }
    
    if (BoostInfo != null)
    {
      BoostInfo.gameObject.SetActive(isBoost);
      if (isBoost)
      {
        ShopBoostData boost = (ShopBoostData)itemData;
        BoostInfo.SetBoost(boost);
        BoostInfo.CloseClicked = OnCloseClicked;
      }
    }

  }

  private void OnCloseClicked()
  {
    // With no listener set, the click is ignored.
    if (CloseClicked != null)
      CloseClicked();
  }
}
