/*
 * Forwards a click on this object to BuildUIController.OpenSummonClicked.
 */
using UnityEngine;

public class SummonButton : MonoBehaviour
{
    void OnClick()
    {
        BuildUIController.OpenSummonClicked();
    }
}
