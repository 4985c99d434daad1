/*
 * Drives one capacity-increase entry in the unlock window. It sets the icon from a sprite name or
 * from a building type, writes a formatted amount into the label, and can gray out the icon and
 * label background together.
 */
using UnityEngine;

public class UnlockWindowCapacityIncrease : MonoBehaviour
{
    public UIImage Icon = null;
    public UILabel Label = null;
    public UISprite LabelBackground = null;

    public UITweenGroup AnimateIn = null;
    public UITweenGroup AnimateOut = null;

    public void SetSprite(string spriteName)
    {
        Icon.ImageName = spriteName;
    }

    public void SetBuilding(string building)
    {
        SetSprite(DkUtil.GetBuildingSpriteName(building));
    }

    public void SetAmount(int count)
    {
        Label.text = DkUtil.FormatAmountText(count, true);
    }

    public void SetGrayscale(bool isGrayscale)
    {
        Icon.Grayscale = isGrayscale;
        LabelBackground.grayscale = isGrayscale;
    }
}
