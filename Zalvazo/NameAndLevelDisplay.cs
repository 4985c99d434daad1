using UnityEngine;

public class NameAndLevelDisplay : MonoBehaviour
{
    public UILabel UnitName;
    public UILabel UnitLevel;

    public GameObject NameGroup;
    public GameObject LevelGroup;

    public void UpdateLabel(Building unit)
    {
        // Level 0 hides the level group entirely.
        int level = DkUtil.NumericTier(unit.Type, unit.Tier);
        UnitName.text = DkUtil.GetBuildingName(unit.Type, unit.Tier, "TITLE_UNCLAIMED");
        UnitLevel.text = level.ToString();
        LevelGroup.SetActive(level > 0);
        Refresh();
    }

    // The level_placeholder indicates where the level will be placed, but the level needs to match the text
    // Move the level to the end of the name
    public void Refresh()
    {
        // Places the level just after the name's right edge so it follows the text width.
        Bounds nameBounds = NGUIMath.CalculateRelativeWidgetBounds(NameGroup.transform);
        Vector3 newPosition = LevelGroup.transform.localPosition;
        newPosition.x = nameBounds.max.x;
        LevelGroup.transform.localPosition = newPosition;

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
        newPosition = this.transform.localPosition;
        // Shifts this object left by half its total width, centring name plus level on the parent,
        // e.g. width 200 puts x at -100.
        newPosition.x = -bounds.extents.x;
        this.transform.localPosition = newPosition;
    }
}
