/*
 * One selectable minion entry. It forwards touch down and up to listeners as events carrying
 * itself. UpdateLabels shows the count as "x{count}" and enables the button and the enabled
 * container only when the count is above zero.
 */
using UnityEngine;
using Object=UnityEngine.Object;

public class AddMinionItem : MonoBehaviour {

  public UILabel totalCountLabel;
  public UISprite icon;
  public ArmyData.ArmyCreature armyCreature;

  public GameObject enabledContainer;
  public GameObject disabledContainer;
  
  public delegate void TouchDelegate(AddMinionItem item);

  public event TouchDelegate OnTouchUp, OnTouchDown;

  private void TouchDown(GameObject btn) {
  OnTouchDown(this);
  }

  private void TouchUp(GameObject btn) {
  OnTouchUp(this);
  }

  public void UpdateLabels(int totalCount) {
    totalCountLabel.text = string.Format("x{0}", totalCount);

    SetEnabled(totalCount > 0);
  }

  private void SetEnabled(bool enabled)	{
    UIButton button = this.gameObject.GetComponent<UIButton>();
    button.isEnabled = enabled;

    enabledContainer.SetActive(enabled);
    disabledContainer.SetActive(!enabled);
  }
}
