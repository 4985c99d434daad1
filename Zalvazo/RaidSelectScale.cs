/*
 * Scales this object uniformly so its widgets fit inside the x and y scale of the Bounds
 * transform. It checks every frame, in edit mode too, until the scale already matches, and then
 * the component removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RaidSelectScale : MonoBehaviour
{
    public Transform Bounds;

    // Use this for initialization
    void Start()
    {
        Shrink();
    }
    public void Update()
    {
        Shrink();
    }
    private void Shrink()
    {
        if (Bounds != null)
        {
            Vector2 target = new Vector2(Bounds.localScale.x, Bounds.localScale.y);
            Vector2 child = NGUIMath.CalculateRelativeWidgetBounds(transform).size;
            // The tighter axis wins; for example, a target of 200 by 100 with content 400 by 100
            // gives min(0.5, 1) = 0.5.
            float shrinkFactor = Mathf.Min(target.x / child.x, target.y / child.y);
            Vector3 newScale = new Vector3(shrinkFactor, shrinkFactor, shrinkFactor);
            if (transform.localScale != newScale)
            {
                transform.localScale = newScale;
            }
            else
            {
                Destroy(this);
            }
        }
    }
}
