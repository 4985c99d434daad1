/*
 * Scales this object uniformly so its NGUI widget bounds fit inside the x and y local scale of
 * Bounds. The fit is recomputed at Start and every frame.
 */
using UnityEngine;

public class UIFitToBounds : MonoBehaviour
{
    public Transform Bounds;
    public bool DestroyOnFit = false;

	private void Start()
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
            Vector2 maxDimensions = new Vector2(Bounds.localScale.x, Bounds.localScale.y);
            Vector2 dimensions = NGUIMath.CalculateRelativeWidgetBounds(transform).size;
            // Empty or collapsed content would divide by zero, so it is skipped.
            if (dimensions.x <= 0.0f || dimensions.y <= 0.0f)
            {
                return;
            }
            // The smaller ratio wins so both axes fit. Bounds of 200x100 with content of 400x100
            // give min(0.5, 1) = 0.5.
            float scale = Mathf.Min(maxDimensions.x / dimensions.x, maxDimensions.y / dimensions.y);
            Vector3 desiredScale = new Vector3(scale, scale, scale);
            if (transform.localScale != desiredScale)
            {
                transform.localScale = desiredScale;
            }
            else if (DestroyOnFit)
            {
                // With DestroyOnFit, the component removes itself on the first call where the
                // scale already matches.
                Destroy(this);
            }
        }
	}
}
