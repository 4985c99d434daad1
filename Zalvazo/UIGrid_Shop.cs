/*
 * Lays out this object's children in a grid inside an NGUI clipped panel, resizes its BoxCollider
 * to the content, and tells a parent UIDraggablePanel to update its scrollbars. Positions are
 * local, computed from a running column index x and row index y. Layout starts at the panel's left
 * clip edge plus one spacing, and maxPerLine wraps x into a new y. A maxPerLine of 1 doubles every
 * cell and spacing term. Reposition waits for Start, and after ClearItems it runs again once the
 * current frame ends and the destroyed children are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns the gameObject into an auto-arranging grid. Use UIDraggablePanel for scrolling.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu( "NGUI/Interaction/UIGrid_Shop" )]
public class UIGrid_Shop : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public float itemSpacing = 0f;
	public bool hideInactive = true;
	/// <summary>
	/// Setting this, in the inspector or before Start, makes the next Update call Reposition.
	/// </summary>
	public bool repositionNow = false;
	public bool sorted = false;
	public Arrangement arrangement = Arrangement.Horizontal;
	public UIPanel panel;

	bool mStarted = false;
	private bool m_cleaningUp = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if ( repositionNow )
		{
			repositionNow = false;
			Reposition();
		}
	}

	public static int SortByName( Transform a, Transform b ) { return string.Compare( a.name, b.name ); }

	public void Reposition()
	{
		if ( !mStarted )
		{
			// Deferred: Update runs the layout once Start has set mStarted.
			repositionNow = true;
			return;
		}

		if ( m_cleaningUp )
		{
			// The layout still runs now. WaitForCleanupToFinish repeats it after the frame ends,
			// when Destroy has taken effect.
			StartCoroutine( WaitForCleanupToFinish() );
		}

		Transform myTrans = transform;
		int x = 0;
		int y = 0;

		float scale = maxPerLine == 1 ? 2 : 1;

		if ( sorted )
		{
			List<Transform> list = new List<Transform>();

			for ( int i = 0; i < myTrans.childCount; ++i )
			{
				Transform t = myTrans.GetChild( i );
				if ( t )
					if ( !hideInactive || NGUITools.GetActive( t.gameObject ) )
						list.Add( t );
			}

			list.Sort( SortByName );

			for ( int i = 0, imax = list.Count; i < imax; ++i )
			{
				Transform t = list[i];

				if ( !NGUITools.GetActive( t.gameObject ) && hideInactive ) continue;

				Vector3 pos = t.position;
				pos.z -= 1.0f;	// don't want them to interfere with the clipping planes/locations
				if ( arrangement == Arrangement.Horizontal )
				{
                    // With cellWidth 200, itemSpacing 10, scale 1 and a clip width of 600: x=0
                    // gives -300+10 = -290, and x=1 gives 200-300+10+10 = -80.
                    t.localPosition = new Vector3(cellWidth * x * scale - (int)panel.clipRange.z / 2 + itemSpacing * x * scale + (itemSpacing * scale), -cellHeight * y - itemSpacing * y * scale, pos.z);
				}
				else
				{
                    // Vertical swaps the roles: x walks down a column and y picks the column.
                    t.localPosition = new Vector3(cellWidth * y * scale - (int)panel.clipRange.z / 2 + itemSpacing * y * scale + (itemSpacing * scale), -cellHeight * x - itemSpacing * x * scale, pos.z);
				}

				// A maxPerLine of 0 never wraps, so every item stays in one line.
				if ( ++x >= maxPerLine && maxPerLine > 0 )
				{
					x = 0;
					++y;
				}
			}
		}
		else
		{
			for ( int i = 0; i < myTrans.childCount; ++i )
			{
				Transform t = myTrans.GetChild( i );

				if ( !NGUITools.GetActive( t.gameObject ) && hideInactive ) continue;

				Vector3 pos = t.position;
				pos.z -= 1.0f;	// don't want them to interfere with the clipping planes/locations
				if ( arrangement == Arrangement.Horizontal )
				{
                    t.localPosition = new Vector3(cellWidth * x * scale - (int)panel.clipRange.z / 2 + itemSpacing * x * scale + (itemSpacing * scale), -cellHeight * y - itemSpacing * y * scale, pos.z);
				}
				else
				{
                    t.localPosition = new Vector3(cellWidth * y * scale - (int)panel.clipRange.z / 2 + itemSpacing * y * scale + (itemSpacing * scale), -cellHeight * x - itemSpacing * x * scale, pos.z);
				}

				if ( ++x >= maxPerLine && maxPerLine > 0 )
				{
					x = 0;
					++y;
				}
			}
		}

		// Wrap all the items within the panel's bounds
		BoxCollider collider = GetComponent<BoxCollider>();
		if ( collider != null )
		{
			Vector3 colliderSize = collider.size;

			// maxPerLine 0 means a single line; count includes inactive children.
			float count = maxPerLine > 0 ? (float)myTrans.childCount / (float)maxPerLine : 1f;

			if ( arrangement == Arrangement.Horizontal )
			{
				// The height uses the row count, with a partly filled last row counted as a row.
				colliderSize.y = ( cellHeight + itemSpacing ) * ( x > 0 ? y + 1 : Mathf.Max( y, 1 ) ) * scale;
				colliderSize.x = panel.clipRange.z;
			}
			else
			{
				// Seven children with maxPerLine 3 give a count of 2.33, rounded up to 3 columns.
				colliderSize.x = ( cellWidth + itemSpacing ) * Mathf.Ceil( count ) * scale;
				colliderSize.y = panel.clipRange.w;
			}

			collider.size = colliderSize;

			Vector3 center = collider.center;
			if ( arrangement == Arrangement.Horizontal )
			{
				// Shifts the center by half the difference between content and panel height.
				// Content 900 high in a 600 panel gives a center.y of 150.
				center.y = ( colliderSize.y - panel.clipRange.w ) / 2;
			}
			else
			{
				center.x = ( colliderSize.x - panel.clipRange.z ) / 2;
			}
			collider.center = center;
		}

		// Notify the drag panel
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>( gameObject );
		if ( drag != null ) drag.UpdateScrollbars( true );
	}

	public void ClearItems()
	{
		// Read by Reposition. Destroy only takes effect at the end of the frame, so a layout run
		// now would still see these children.
		m_cleaningUp = true;
		foreach ( Transform child in transform )
		{
			Destroy( child.gameObject );
		}
	}

	IEnumerator WaitForCleanupToFinish()
	{
		yield return new WaitForEndOfFrame();
		m_cleaningUp = false;
		Reposition();
	}
}
