/*
 * A delayed hit that locks onto one creature: each combat update places the projectile on the
 * target and counts the delay down. When the delay reaches zero, it applies damage and any status
 * effect directly to the target and then removes itself from the turn manager.
 */
using UnityEngine;

public class AntiAirProjectile : Projectile
{
	private Creature m_target;
	private int m_countdownMS;

	public AntiAirProjectile( IDungeonObject owner, Creature target, uint damage, DamageType damageType, int delayMS, Creature.TeamType team ) :
		base( owner.Position, IntVector3.Zero, 0, team, owner, damage, damageType )
	{
		m_target = target;
		m_countdownMS = delayMS;
	}


	public override void CombatUpdate( int turnDeltaMS )
	{
		m_countdownMS -= turnDeltaMS;
		Position = m_target.Position;

		if( m_countdownMS <= 0 )
		{
			m_countdownMS = 0;

			m_target.ReceiveDamage( Damage, Owner, DamageType, string.Empty );

			if( HasStatusEffect && m_target is IStatusObject )
				( m_target as IStatusObject ).AddStatusEffect( StatusFlag, StatusDuration );

			GameManager.TurnManager.Remove( this );
			OnProjectileDestroyed();
		}
	}


	public static new Projectile FireProjectile( IDungeonObject owner, Creature target, uint projectileDamage, DamageType damageType, int delayMS, int turnDeltaMS, Creature.TeamType team = Creature.TeamType.Defensive )
	{
		AntiAirProjectile projectile = new AntiAirProjectile( owner, target, projectileDamage, damageType, delayMS, team );
		GameManager.TurnManager.Add( projectile );
		owner.FireProjectile( projectile );

		// The firing tick counts at once. A delayMS of 500 with a turnDeltaMS of 200 leaves 300
		// ms. A delay at or below the tick hits inside this call.
		projectile.CombatUpdate( turnDeltaMS );
		return projectile;
	}
}
