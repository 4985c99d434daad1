/*
 * Holds a player's gold, stone and evil amounts plus caps for gold and stone. Each setter of the
 * three amounts stores the value and then raises its event with the stored value, so listeners
 * hear every assignment, including one that repeats the current value. The public On...Changed
 * methods raise the same events without a new assignment. The caps are only stored: nothing here
 * limits gold or stone to maxGold or maxStone.
 */
using UnityEngine;

public class PvpPlayerData
{
	uint m_player_gold      = 0u;
	uint m_player_stone     = 0u;
	uint m_player_evil      = 0u;

	uint m_max_gold 		= 0u;
	uint m_max_stone 		= 0u;

	public uint maxGold { get { return m_max_gold; } set { m_max_gold = value; } }
	public uint maxStone { get { return m_max_stone; } set { m_max_stone = value; } }

	public event System.Action<uint> GoldChanged;
	public event System.Action<uint> StoneChanged;
	public event System.Action<uint> EvilChanged;

	public uint gold 
	{
		get
		{
			return m_player_gold;
		}
		set
		{
			m_player_gold = value;
			OnGoldChanged();
		}
	}

	public void OnGoldChanged()
	{
		// Raising is skipped when no handler is subscribed, so an assignment with no listeners
		// only stores the value.
		if(GoldChanged != null)
		{
			GoldChanged(m_player_gold);
		}
	}

	public uint stone 
	{
		get
		{
			return m_player_stone;
		}
		set
		{
			m_player_stone = value;
			OnStoneChanged();
		}
	}

	public void OnStoneChanged()
	{
		if(StoneChanged != null)
		{
			StoneChanged(m_player_stone);
		}
	}


	public uint evil 
	{
		get
		{
			return m_player_evil;
		}
		set
		{
			m_player_evil = value;
			OnEvilChanged();
		}
	}

	public void OnEvilChanged()
	{
		if(EvilChanged != null)
		{
			EvilChanged(m_player_evil);
		}
	}
}
