/*
 * Guidance view holding a header tween and the items that the guidance window animates in.
 */
using UnityEngine;

public class UserGuidanceWindowView : MonoBehaviour
{
    public TweenPosition HeaderIn;
    public UserGuidanceWindowItem[] Items;

    private const int c_OFFSCREEN_POSITION = 1500;

    internal void InitViews()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            UserGuidanceWindowItem item = Items[i];
            // Only x is set to 1500. Each item keeps its y and z, so all items sit in the same
            // offscreen column until their intro tweens play.
            item.transform.localPosition = new Vector3(c_OFFSCREEN_POSITION, item.transform.localPosition.y, item.transform.localPosition.z);
        }
    }
}
