/*
 * One trap type in the rearm-all window: its icon and how many of it will be rearmed.
 */
using UnityEngine;

public class RearmIcon : MonoBehaviour
{
    public UISprite Icon;
    public UILabel CountLabel;

    public void SetBuilding(string buildingType)
    {
        if (Icon != null)
        {
            Icon.spriteName = DkUtil.GetBuildingSpriteName(buildingType);
        }
    }

    public void SetCount(int count)
    {
        if (CountLabel != null)
        {
            CountLabel.text = string.Format("x{0}", count);
        }
    }
}
