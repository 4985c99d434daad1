/*
 * Forwards a click on this object to BuildUIController.OpenAvailableUpgradesClicked.
 */
using UnityEngine;

public class UpgradesButton : MonoBehaviour
{
    void OnClick()
    {
        BuildUIController.OpenAvailableUpgradesClicked();
    }
}
