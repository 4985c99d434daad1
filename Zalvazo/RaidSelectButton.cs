/*
 * Base for raid-select buttons: it holds the primary and info views that an info click swaps
 * between, plus the bonus background scales and raid icon path shared by subclasses.
 */
using UnityEngine;

public abstract class RaidSelectButton : MonoBehaviour
{
    [SerializeField] private GameObject PrimaryView = null;
    [SerializeField] private GameObject InfoView = null;

    protected static readonly Vector3 c_DOUBLE_BONUS_BACKGROUND = new Vector3(0, 106, 1);
    protected static readonly Vector3 c_SINGLE_BONUS_BACKGROUND = new Vector3(0, 59, 1);
    protected const string c_RAID_ICON_PATH = "UI/raid/";

    private void OnInfoClick()
    {
        // InfoView always takes the opposite of PrimaryView's new state, so exactly one view is
        // shown.
        PrimaryView.SetActive(!PrimaryView.activeSelf);
        InfoView.SetActive(!PrimaryView.activeSelf);
        if (!PrimaryView.activeSelf)
        {
            AudioController.PostEvent(AudioController.UiPanels.InfoOpen, 0f);
        }
        else
        {
            AudioController.PostEvent(AudioController.UiPanels.InfoClose, 0f);
        }
    }
}
