/*
 * Builds a row of boost buttons with one per boost type in the shop, picking for each type the
 * shop boost with the smallest duration_hours, and stretches a background to fit. Each
 * BoostBarButton looks up its boost when Id is set and listens to the player's BoostGranted event
 * while it exists. It greys out and disables itself while a matching boost is active, and shows a
 * countdown once the time left is within ShowTimerMS. Clicks go to the bar's handler chosen by
 * m_showCaveIn: opening the boost shop, or the purchase dialog for that boost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoostBar : MonoBehaviour
{
	public BoostBarButton m_buttonTemplate;
	public UIGrid m_grid;
	public UISprite m_background;
	public bool m_showCaveIn = true;

	public Vector3 m_backgroundPadding = Vector3.zero;
	public float m_buttonScale = 1.0f;

	public void Start()
	{
		List<uint> boostList = GetBoostList();
		
		// The list is reversed when the grid's cell width is negative; GetWidth takes the absolute
		// value for that case.
		if( m_grid.cellWidth < 0.0f )
		{
			boostList.Reverse();
		}

		foreach( uint boostId in boostList )
		{
			BoostBarButton button = (BoostBarButton)Instantiate( m_buttonTemplate );
			button.transform.parent = m_grid.transform;
			button.transform.localPosition = Vector3.zero;
			button.transform.transform.localScale = new Vector3( m_buttonScale, m_buttonScale, m_buttonScale );
			button.Id = boostId;
			
			if( m_showCaveIn )
			{
				// With cave-ins shown, a click opens the boost shop; otherwise it opens the
				// purchase dialog for that boost.
				button.Clicked = OnBoostBarButtonClicked;
			}
			else
			{
				button.Clicked = OnRaidBoostBarButtonClicked;
			}
		}
		
		m_grid.repositionNow = true;
		
		if( m_background != null )
		{
			Vector3 bgScale = m_background.transform.localScale;
			// Width is the cell width times the grid's child count, so 4 children at 60 give 240,
			// before the padding is added.
			bgScale.x = GetWidth();

			m_background.transform.localScale = bgScale + m_backgroundPadding;
		}
	}
	
	public float GetWidth()
	{
		return Mathf.Abs( m_grid.cellWidth * m_grid.transform.childCount );
	}
	
	private void OnBoostBarButtonClicked( uint boostId )
	{
		BuildUIController.OpenBoostShopClicked();
	}
	
	private void OnRaidBoostBarButtonClicked( uint boostId )
	{
		BuildUIController.OpenPurchaseBoostDialogClicked( boostId );
	}
	
	private List< uint > GetBoostList()
	{
		Dictionary< uint, Boost > bestBoosts = new Dictionary< uint, Boost >();
		List< uint > orderedBoosts = new List< uint >();

		// Get the best boosts for each type
		foreach( uint boostId in GameManager.CoreData.boosts_in_shop )
		{
			Boost boost = GameManager.CoreData.GetBoost( boostId );

			// Cave-ins are only shown when m_showCaveIn is set
			if( !m_showCaveIn && boost.IsTypeOf( BoostType.BT_CAVE_IN ) )
			{
				continue;
			}

			uint type = boost.type;
			
			// Within a type, a boost replaces the stored one only if its duration_hours is
			// smaller; on a tie the earlier one stays.
			if( ( !bestBoosts.ContainsKey( type ) ) || ( bestBoosts[ type ].duration_hours > boost.duration_hours ) )
			{
				bestBoosts[ type ] = boost;
			}
			
			// Keep track of what order the boosts appear in
			if( !orderedBoosts.Contains( type ) )
			{
				orderedBoosts.Add( type );
			}
		}
		
		// Return the best boost for each type, in the order they appear in the shop
		List< uint > boostList = new List< uint >();

		foreach( uint type in orderedBoosts )
		{
			uint boostId = bestBoosts[ type ].id;
			boostList.Add( boostId );
		}
		
		return boostList;
	}
}

public class BoostBarButton : MonoBehaviour
{
	/// <summary>
	/// Bundle boosts are matched against active records of this type instead of their own type.
	/// </summary>
	private const uint c_PVE_WARD_BUNDLE_TYPE = 32;

	public System.Action< uint > Clicked;
	
	public UISprite m_icon;
	public UIButton m_button;
	public GameObject m_addBoostButton;
	public UISprite Border;

	public UILabel TimerLabel;
	public GameObject TimerParent;
	public int ShowTimerMS = 300000;		// 5 minutes

	public Color ActiveColor;
	public Color InactiveColor;

	private uint m_boostId;
	/// <summary>
	/// -1 means no active boost is being tracked; Update uses it to run the expiry check only while
	/// a boost is tracked.
	/// </summary>
	private long m_boostExpires = -1;

	public uint Id
	{
		get
		{
			return m_boostId;
		}
		set
		{
			m_boostId = value;
			
			Boost boost = GameManager.CoreData.GetBoost( m_boostId );

			// Setting Id also sets the icon. It should be set before Start runs, since Start skips
			// the active-boost check while the id is 0.
			m_icon.spriteName = boost.icon;
		}
	}

	private void Start()
	{
		RegisterForEvents( true );

		if( GameManager.CurrentPlayer != null && m_boostId != 0 )
		{
			Boost boost = GameManager.CoreData.GetBoost( m_boostId );

			PlayerData.ActiveBoostRecord record;

			if( boost.IsBundle )
			{
				// Only records that have not yet expired count as active.
				record = GameManager.CurrentPlayer.active_boosts.Find( delegate( PlayerData.ActiveBoostRecord r ) { return r.type == c_PVE_WARD_BUNDLE_TYPE && r.expires > SyncClock.Current; } );
			}
			else
			{
				record = GameManager.CurrentPlayer.active_boosts.Find( delegate( PlayerData.ActiveBoostRecord r ) { return r.type == boost.type && r.expires > SyncClock.Current; } );
			}

			// Not really necessary since the boost bar isn't live
			UpdateButton( record != null );

			if( record != null )
			{
				m_boostExpires = record.expires;
				CancelInvoke( "UpdateTimeLabel" );
				// CancelInvoke comes first so that only one repeating timer runs; the label then
				// refreshes each second.
				InvokeRepeating( "UpdateTimeLabel", 0.0f, 1.0f );
			}
		}
	}

	private void Update()
	{
		// Once the tracked expiry has passed, the button returns to its inactive look and the
		// timer stops.
		if( m_boostExpires != -1 && m_boostExpires < SyncClock.Current )
		{
			UpdateButton( false );
			m_boostExpires = -1;
			CancelInvoke( "UpdateTimeLabel" );
		}
	}

	private void OnDestroy()
	{
		RegisterForEvents( false );
	}

	// "endTime" reflects the active boost end time, not the boost end time; they are kept in sync
	private void CurrentPlayer_BoostGranted( uint boostId, ulong endTime, long coolDown )
	{
		Boost boost = GameManager.CoreData.GetBoost( boostId );
		Boost mybo = GameManager.CoreData.GetBoost( m_boostId );

		// A grant of any boost with the same type as this button's boost marks the button active.
		if( boost != null && boost.type == mybo.type )
		{
			UpdateButton( true );
			m_boostExpires = (long)endTime;
			CancelInvoke( "UpdateTimeLabel" );
			InvokeRepeating( "UpdateTimeLabel", 0.0f, 1.0f );
		}
	}

	private void OnInactiveBoostClicked()
	{
		Boost boost = GameManager.CoreData.GetBoost( m_boostId );
		
		// The cooldown check applies only to boosts with a nonzero cooldown. The record is found
		// whatever its expiry, and the remaining time is computed only if it has not expired.
		if( boost != null && boost.cooldown_hours != 0 )
		{
			long timeLeft = 0;

			PlayerData.ActiveBoostRecord record;

			if( boost.IsBundle )
			{
				record = GameManager.CurrentPlayer.active_boosts.Find( delegate( PlayerData.ActiveBoostRecord b ) { return b.type == c_PVE_WARD_BUNDLE_TYPE; } );
			}
			else
			{
				record = GameManager.CurrentPlayer.active_boosts.Find( delegate( PlayerData.ActiveBoostRecord b ) { return b.type == boost.type; } );
			}
			
			if( record != null && record.expires > SyncClock.Current )
			{
				timeLeft = record.expires - SyncClock.Current;
			}
				
			if( timeLeft > 0 )
			{
				DialogWindow.ShowModal(
					StringTables.Store[ "STORE_BOOST_LOCKED" ],
					StringTables.Store[ "STORE_AVAILABLE_IN",
					                   DkUtil.FormatTimerTextMS( timeLeft, false )],
					new DialogWindow.DialogButtonParams( StringTables.Ui[ "DIALOG_YES" ], DialogWindow.Close ) );

				return;
			}
		}

		// Clicks are forwarded only while in BuildModeState.
		if( DkUtil.IsCurrentGameState< BuildModeState >() && Clicked != null )
		{
			Clicked( m_boostId );
		}
	}

	private void RegisterForEvents( bool register )
	{
		if( register )
		{
			if( GameManager.CurrentPlayer != null )
			{
				GameManager.CurrentPlayer.BoostGranted += CurrentPlayer_BoostGranted;
			}
		}
		else
		{
			if( GameManager.CurrentPlayer != null )
			{
				GameManager.CurrentPlayer.BoostGranted -= CurrentPlayer_BoostGranted;
			}
		}
	}

	private void UpdateButton( bool boostActive )
	{
		if( m_icon != null && m_button != null && m_addBoostButton != null )
		{
			m_icon.grayscale = !boostActive;
			// The button is disabled while its boost is active or during a PvP raid, and the add
			// button follows its enabled state.
			m_button.isEnabled = !boostActive && !DkUtil.IsCurrentGameState< PvpRaidState >();

			m_addBoostButton.SetActive( m_button.isEnabled );
		}

		// Changing the border color
		Border.color = ( boostActive ) ? ActiveColor : InactiveColor;
	}

	private void UpdateTimeLabel()
	{
		long timeLeft = m_boostExpires - SyncClock.Current;
		// Times are in milliseconds, so 240000 left shows the timer and 400000 hides it.
		bool showTimeOn = timeLeft <= ShowTimerMS;

		if( showTimeOn )
		{
			TimerParent.SetActive( true );
			TimerLabel.text = DkUtil.FormatShortTimerTextMS( timeLeft, 1 ); 
		}
		else
		{
			TimerParent.SetActive( false );
		}
	}
}
