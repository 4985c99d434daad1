/*
 * A rolling projectile that pierces: it moves at constant velocity and damages each creature its
 * swept footprint touches, once per creature. It stops only on a wall, near the layout edge, or
 * past a maximum travel distance. GetCollisions gathers all creature hits and a wall flag for the
 * tiles between the last and current position. ProjectileUpdate applies damage only in combat
 * updates but checks the stop conditions in both combat and replay.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoulderProjectile : Projectile
{
	int m_maxDistanceSqr;
	IntVector3 m_startPosition;
	/// <summary>
	/// Creatures already damaged; checked before each hit so that overlaps over several ticks
	/// damage a creature only once.
	/// </summary>
	List<Creature> m_affectedCreatures = new List<Creature>();


	public BoulderProjectile( IntVector3 position, IntVector3 velocity, int projectileSize, Creature.TeamType team, IDungeonObject owner, uint damage, DamageType damageType, int maxTileDistance ) :
		base( position, velocity, projectileSize, team, owner, damage, damageType )
	{
		m_startPosition = position;
		// Stored squared so it can be compared with sqrMagnitude without a square root: 3 tiles
		// becomes (3*TILE_SIZE)^2.
		m_maxDistanceSqr = maxTileDistance * DkUtil.TILE_SIZE;
		m_maxDistanceSqr *= m_maxDistanceSqr;
	}


	public override void CombatUpdate( int turnDeltaMS )
	{
		ProjectileUpdate( turnDeltaMS, UpdateType.Combat );
	}


	public override void ReplayUpdate( int turnDeltaMS )
	{
		ProjectileUpdate( turnDeltaMS, UpdateType.Replay );
	}


	void ProjectileUpdate( int turnDeltaMS, UpdateType updateType )
	{
		// Move the projectile
		Position += Velocity * turnDeltaMS / DkUtil.MILLISECONDS_IN_A_SECOND;
		
		// Figure out what we collided with
		List<Creature> hitCreatures;
		bool hitWall;
		GetCollisions( out hitCreatures, out hitWall );

		if( updateType == UpdateType.Combat )
		{
			// Damage everything we hit
			for( int creatureI = 0; creatureI < hitCreatures.Count; creatureI++ )
			{
				Creature creature = hitCreatures[creatureI];
				if( !m_affectedCreatures.Contains( creature ) )
				{
					creature.ReceiveDamage( Damage, Owner, DamageType, string.Empty );

					if( HasStatusEffect && creature is IStatusObject )
						( creature as IStatusObject ).AddStatusEffect( StatusFlag, StatusDuration );

					m_affectedCreatures.Add( creature );
				}
			}
		}
		
		// Did we hit a wall or the layout boundary? Did we travel the max distance?
		int layoutBuffer = DkUtil.TILE_SIZE / 2;
		// Stops half a tile inside the outer edge, a stricter limit than the base Projectile's
		// bounds check.
		bool hitLayoutBoundary = m_position.x < layoutBuffer
									|| m_position.x > ( GameManager.Layout.Width - 1 ) * DkUtil.TILE_SIZE - layoutBuffer
									|| m_position.z < layoutBuffer
									|| m_position.z > ( GameManager.Layout.Height - 1 ) * DkUtil.TILE_SIZE - layoutBuffer;

		// Measures distance from the spawn point in all three axes.
		if( hitWall || hitLayoutBoundary || ( Position - m_startPosition ).sqrMagnitude > m_maxDistanceSqr )
		{
			GameManager.TurnManager.Remove( this );
			OnProjectileDestroyed();
		}
	}


	void GetCollisions( out List<Creature> creatures, out bool wall )
	{
		creatures = new List<Creature>();
		wall = false;

		IntVector2 lastTile = DkUtil.GetTileFromMovementGrid( m_lastPosition );
		IntVector2 curTile = DkUtil.GetTileFromMovementGrid( m_position );

		int minX = Mathf.Min( lastTile.x, curTile.x );
		int maxX = Mathf.Max( lastTile.x, curTile.x );
		int minY = Mathf.Min( lastTile.y, curTile.y );
		int maxY = Mathf.Max( lastTile.y, curTile.y );

		// Widens the scanned tile rectangle by one tile where it can, so bodies straddling a tile
		// border are still checked; the widening never goes below 0 or beyond Width-2 and
		// Height-2.
		if( minX > 0 )
			minX--;

		if( maxX < GameManager.Layout.Width - 2 )
			maxX++;

		if( minY > 0 )
			minY--;

		if( maxY < GameManager.Layout.Height - 2 )
			maxY++;

		for( int x = minX; x <= maxX; x++ )
		{
			for( int y = minY; y <= maxY; y++ )
			{
				IntVector2 tile = new IntVector2( x, y );

				List<Creature> tileCreatures = GameManager.Layout.CreatureGrid.GetCreaturesAt( tile );
				if( tileCreatures != null && tileCreatures.Count > 0 )
				{
					for( int tileCreatureI = 0; tileCreatureI < tileCreatures.Count; tileCreatureI++ )
					{
						Creature creature = tileCreatures[tileCreatureI];

						if( creature.Team != Team
						   && !creature.Dead
						   && creature.TieredCreatureData.flying == AirAttack )
						{
							int time;
							if( TryGetCollisionTime( creature.LastTickBounds, creature.PositionDelta.XZ(), out time ) )
								creatures.Add( creature );
						}
					}
				}

				DungeonCube cube = GameManager.Layout[tile];
				// Only impassable cubes without an obstruction count as walls.
				if( cube != null && !cube.IsPassable && !cube.ContainsObstruction )
				{
					IntBounds cubeBounds = new IntBounds( tile * DkUtil.TILE_SIZE, IntVector2.One * DkUtil.TILE_SIZE );
					int time;
					if( TryGetCollisionTime( cubeBounds, out time ) )
					{
						wall = true;
						// This break leaves only the inner y loop; later columns are still scanned
						// for creatures.
						break;
					}
				}
			}
		}
	}


	public static void FireProjectile( IDungeonObject owner, IntVector3 direction, int projectileSpeed, int projectileSize, uint projectileDamage,
										int turnDeltaMS, int maxTileDistance, Creature.TeamType team = Creature.TeamType.Defensive )
	{
		IntVector3 velocity = GetVelocity( direction, projectileSpeed );

		BoulderProjectile projectile = new BoulderProjectile( owner.Position, velocity, projectileSize,
															team, owner, projectileDamage, DamageType.DMG_NORMAL, maxTileDistance );
		GameManager.TurnManager.Add( projectile );
		owner.FireProjectile( projectile );

		// Runs the first step at once, so collisions in the firing tick are resolved here.
		projectile.CombatUpdate( turnDeltaMS );
	}

}
