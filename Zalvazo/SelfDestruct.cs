/*
 * Destroys its GameObject once SyncClock.Current reaches DestructTime, or when a supplied
 * predicate returns true, raising OnSelfDestruct first. A DestructTime of zero or less turns the
 * timer off.
 */
using System;
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
	public long DestructTime = 0;
	
    public event Action OnSelfDestruct;
    private Func<bool> DetonateLogic;
	
	#region UNITYMETHOD
	private void LateUpdate()
	{
		// The time check comes first; the predicate is evaluated only while the timer has not
		// fired.
		if( SyncClock.Current >= DestructTime && DestructTime > 0 )
		{
			//test time driven self destruct
			Destruct();	
		}
		else if( DetonateLogic != null && DetonateLogic() == true )
        {
            //determine if our logic has triggered the event
			Destruct();
		}	
	}
	#endregion
	
	#region PROPERTIES
    public void SetDetonateLogic(Func<bool> logic)
    {
        DetonateLogic = logic;
    }
    public void ClearDetonateLogic()
    {
        DetonateLogic = null;
    }
    public void AddRemoteDetonator(ref System.Action trigger)
    {
        trigger += Destruct;
    }
    public void RemoveRemoteDetonator(ref System.Action trigger)
    {
        trigger -= Destruct;
    }
	
	private void Destruct()
	{
		if(OnSelfDestruct != null)
        {
            OnSelfDestruct();
        }

        Destroy(this.gameObject);
	}
	#endregion
}
