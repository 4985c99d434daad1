/*
 * Moves and resizes this object to enclose the NGUI widgets under content, along the axes chosen
 * by style, in edit mode as well as in play. Update calls Reposition only while content's
 * transform reports hasChanged. In play mode, runOnlyOnce removes the component after the first
 * such pass. Position values are rounded to whole units and scale values are rounded up.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFitToContent : MonoBehaviour
{
	public Transform content;
	public Style style;
	public bool runOnlyOnce = false;
	public Vector2 padding = Vector2.zero;
	public Vector2 offset = Vector2.zero;

	public enum Style
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		/// <summary>
		/// Both is the bitwise OR of the other two, value 3, and each axis check compares against
		/// it directly.
		/// </summary>
		Both = Horizontal | Vertical
	}

	private void Start()
	{
		Update();
	}

	private void Update()
	{
		if ( style == Style.None ) return;

		if ( content.hasChanged )
		{
			Reposition();

			if ( runOnlyOnce && Application.isPlaying )
			{
				Destroy( this );
				return;
			}
		}
	}

	public void Reposition()
	{
		// Calculate local bounds
		var bounds = NGUIMath.CalculateRelativeWidgetBounds( transform, content );

		// transform positions
		var pos = transform.localPosition;

		if ( style == Style.Horizontal || style == Style.Both )
		{
			// Bounds are measured relative to this transform, so their center times their size and
			// the local scale gives the shift in parent space.
			pos.x += bounds.size.x * bounds.center.x * transform.localScale.x;
			pos.x += offset.x;
			pos.x = Mathf.Round( pos.x );
		}

		if ( style == Style.Vertical || style == Style.Both )
		{
			pos.y += bounds.size.y * bounds.center.y * transform.localScale.y;
			pos.y += offset.y;
			pos.y = Mathf.Round( pos.y );
		}

		// Writes the transform only when the value actually changed.
		if ( transform.localPosition != pos ) transform.localPosition = pos;

		// transform scale
		var scale = transform.localScale;

		if ( style == Style.Horizontal || style == Style.Both )
		{
			// A near-zero size leaves the scale as it was. Padding is then added and the result
			// rounded up: 1 × 37.2 + 10 = 47.2 becomes 48.
			if ( !Mathf.Approximately(bounds.size.x, 0) )
			{
				scale.x *= bounds.size.x;
			}
			scale.x += padding.x;
			scale.x = Mathf.Ceil( scale.x );
		}

		if ( style == Style.Vertical || style == Style.Both )
		{
			if ( !Mathf.Approximately(bounds.size.y, 0) )
			{
				scale.y *= bounds.size.y;
			}
			scale.y += padding.y;
			scale.y = Mathf.Ceil( scale.y );
		}

		if ( transform.localScale != scale ) transform.localScale = scale;
	}
}
