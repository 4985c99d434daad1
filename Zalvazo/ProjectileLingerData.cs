/*
 * A damage-over-time area left on a tile. Each upkeep update adds the elapsed time, and each time
 * it reaches tick_time every creature on the tile, of any team, takes the configured damage. After
 * num_ticks ticks have run, the effect removes itself.
 */
using UnityEngine;

public class LingerEffect : ITurnObject
{
    IDungeonObject m_owner;
    ProjectileLingerData m_data;
    int m_ticksComplete,   //The number  of ticks already applied
        m_timer;
    IntVector2 m_tile;

    public LingerEffect(ProjectileLingerData data, IntVector2 tile, IDungeonObject owner)
    {
        m_data = data;
        m_tile = tile;
        m_owner = owner;
        m_timer = 0;
        m_ticksComplete = 0;
    }


	public void UpkeepUpdate( int turnDeltaMS )
	{
        m_timer+=turnDeltaMS;
        if (m_timer >= m_data.tick_time)
        {
            // Resetting to 0 drops the excess time: with tick_time 500 and 200 ms updates, a tick
            // lands at 600 ms, which is every third update.
            m_timer = 0;
            m_ticksComplete++;
            var creatures = GameManager.Layout.CreatureGrid.GetCreaturesAt(m_tile);
            foreach (var creature in creatures)
            {
                creature.ReceiveDamage((uint)m_data.damage, m_owner, (DamageType)m_data.damage_type, string.Empty);
            }
        }
        if(m_ticksComplete >= m_data.num_ticks)
        {
            GameManager.TurnManager.Remove(this);
        }
    }

	    

	public void MovementUpdate( int turnDeltaMS )
	{
	}
	
	public void CombatUpdate( int turnDeltaMS )
	{
	}
	
	public void ReplayUpdate( int turnDeltaMS )
	{
	}

}

public class ProjectileLingerData
{
    public uint tick_time;
    public uint num_ticks;
    public int damage;
    public uint damage_type;

    public ProjectileLingerData()
    {

    }


}
