/*
 * Places four arrows around a footprint's edges and sizes them by footprint. Each arrow sits half
 * the footprint out from the centre and Height back on z; for a 3 by 2 footprint, the right arrow
 * lands at (1.5, 0, -1.25).
 */
using UnityEngine;

public class SelectionArrows : MonoBehaviour
{
    public UISprite UpArrow;
    public UISprite RightArrow;
    public UISprite LeftArrow;
    public UISprite DownArrow;

    public float Height = 1.25f;
    public float BuildingScale = 1f;
    public float TrapScale = 0.75f;

    public void SetBuildingFootprint(IntVector2 footprint)
    {
        UpArrow.transform.localPosition = new Vector3(0, footprint.y / 2f, -Height);
        LeftArrow.transform.localPosition = new Vector3(-footprint.x / 2f, 0, -Height);
        RightArrow.transform.localPosition = new Vector3(footprint.x / 2f, 0, -Height);
        DownArrow.transform.localPosition = new Vector3(0, -footprint.y / 2f, -Height);

        // Only a footprint of 1 or less on both axes counts as a trap; for example, 1 by 1 uses a
        // TrapScale of 0.75.
        var buildingScale = (footprint.x > 1 || footprint.y > 1) ? BuildingScale : TrapScale;

        ModifyScale(UpArrow.transform, buildingScale);
        ModifyScale(RightArrow.transform, buildingScale);
        ModifyScale(LeftArrow.transform, buildingScale);
        ModifyScale(DownArrow.transform, buildingScale);
    }

    private void ModifyScale(Transform transform, float scalar)
    {
        var localScale = transform.localScale;
        // Keeping the sign preserves any mirroring set on an arrow, and z is left unchanged.
        localScale.x = scalar * Mathf.Sign(transform.localScale.x);
        localScale.y = scalar * Mathf.Sign(transform.localScale.y);
        transform.localScale = localScale;
    }
}
