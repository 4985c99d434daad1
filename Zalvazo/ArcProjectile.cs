/*
 * Lobbed projectiles fly from the owner's spawn point toward a target over a fixed air time and
 * resolve when they land. Each combat or replay update counts the air time down and places the
 * projectile on the straight line to TargetPosition. When the time runs out, combat updates call
 * the subclass's OnImpact, while replay updates only move and remove it. The nested
 * TargetArcProjectile follows an object and TileArcProjectile aims at a tile centre; both can use
 * the shared square splash search.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ArcProjectile : Projectile
{
	public int AirTime { get; set; }
	public float MaxHeight { get; set; }
	public abstract IntVector3 TargetPosition { get; }
	public abstract float TargetHeight { get; }

	/// <summary>
	/// Gives the percent of the path covered, running 250 ms ahead. With AirTime 1000 and 600 ms
	/// left it gives (1000-600+250)*100/1000 = 65, and it reaches 100 when 250 ms remain.
	/// </summary>
	int PercentTraveled
	{
		get { return ( AirTime - m_countdownMS + 250 ) * 100 / AirTime; }
		
	}

	int m_countdownMS;
	int m_splashRadius;
	/// <summary>
	/// Start of the interpolation, fixed at construction, while TargetPosition may move.
	/// </summary>
	IntVector3 m_initialPosition;

	protected ArcProjectile( IDungeonObject owner, uint damage, DamageType damageType, int airTime, float maxHeight, int splashRadius, Creature.TeamType team ) :
		base( owner.Position, IntVector3.Zero, 0, team, owner, damage, damageType )
	{
		AirTime = airTime;
		m_countdownMS = airTime;
		MaxHeight = maxHeight;
		m_splashRadius = splashRadius;
		m_initialPosition = owner.Position;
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
		m_countdownMS -= turnDeltaMS;
		
		// Multiplying by the percentage before dividing by 100 keeps integer precision.
		Position = m_initialPosition + (TargetPosition - m_initialPosition) * PercentTraveled / 100;

		if( m_countdownMS <= 0 )
		{
			m_countdownMS = 0;

			if( updateType == UpdateType.Combat )
				OnImpact();

			GameManager.TurnManager.Remove( this );
			// Arcs of 250 ms or less pass 125 to the destroyed event; longer arcs pass 0.
			OnProjectileDestroyed(AirTime <= 250 ? 125 : 0);
		}
	}


	protected abstract void OnImpact();


	protected void DamageTargetsInSplashRadius( IntVector2 targetTile )
	{
		// Builds a square of half-width m_splashRadius tiles: radius 1 around (5,5) gives corners
		// (4,4) and (6,6).
		IntVector2 diff = new IntVector2( m_splashRadius, m_splashRadius );
		
		var creatures = GameManager.Layout.CreatureGrid.GetCreaturesInArea( targetTile - diff, targetTile + diff, DkUtil.GetOppositeTeam( Team ) );
		if( creatures != null )
		{
			for( int creatureI = 0; creatureI < creatures.Count; creatureI++ )
			{
				Creature creature = creatures[creatureI];

				// Hits only creatures whose flying flag equals AirAttack, so one shell hits either
				// ground units or air units.
				if (creature.TieredCreatureData.flying == AirAttack)
					DamageTarget( creature );
			}
		}

		//If this is an offensive (dungeon hearts) projectile, also check for buildings in the area
		if( Team == Creature.TeamType.Offensive )
		{
			List<Building> buildings = GameManager.Layout.GetBuildingsInArea( targetTile - diff, targetTile + diff, true );
			if( buildings != null )
			{
				for( int buildingI = 0; buildingI < buildings.Count; buildingI++ )
				{
					Building building = buildings[buildingI];

					if( !building.Dead )
						DamageTarget( building );
				}
			}
		}
	}


	public static new Projectile FireProjectile(
		IDungeonObject owner, IDungeonObject target, uint projectileDamage,
		DamageType damageType, int lifetime, float maxHeight, int splashRadius, int turnDeltaMS,
		Creature.TeamType team = Creature.TeamType.Defensive )
	{
		// Object-target overload: lifetime becomes the air time, and the immediate CombatUpdate
		// spends the firing tick.
		ArcProjectile projectile = new TargetArcProjectile( owner, target, projectileDamage, damageType, lifetime, maxHeight, splashRadius, team );
		GameManager.TurnManager.Add( projectile );
		owner.FireProjectile( projectile );

		projectile.CombatUpdate( turnDeltaMS );
		return projectile;
	}


	public static new Projectile FireProjectile(
		IDungeonObject owner, IntVector2 target, uint projectileDamage, DamageType damageType,
		int lifetime, float maxHeight, int splashRadius, int turnDeltaMS, Creature.TeamType team = Creature.TeamType.Defensive )
	{
		// Tile-target overload; otherwise it works like the one above.
		ArcProjectile projectile = new TileArcProjectile( owner, target, projectileDamage, damageType, lifetime, maxHeight, splashRadius, team );
		GameManager.TurnManager.Add( projectile );
		owner.FireProjectile( projectile );

		projectile.CombatUpdate( turnDeltaMS );
		return projectile;
	}


	// Made for arcs that target an object
	class TargetArcProjectile : ArcProjectile
	{
		IDungeonObject m_target;

		public TargetArcProjectile( IDungeonObject owner, IDungeonObject target, uint damage, DamageType damageType, int delayMS, float maxHeight, int splashRadius, Creature.TeamType team ) :
			base( owner, damage, damageType, delayMS, maxHeight, splashRadius, team )
		{
			m_target = target;
		}

		public override IntVector3 TargetPosition
		{
			// Read on every update, so a moving target pulls the arc after it.
			get { return m_target.Position; }
		}

		public override float TargetHeight
		{
			get
			{
				// Flying creatures that have a controller are aimed at by their height offset plus
				// 0.5; everything else gets 0.5.
				Creature creature = m_target as Creature;

				if( creature != null
					&& creature.TieredCreatureData.flying
					&& creature.CreatureController != null )
				{
					return creature.CreatureController.heightOffset + 0.5f;
				}

				return 0.5f;
			}
		}


		protected override void OnImpact()
		{
			// Radius 0 damages only the tracked object through DamageTarget; otherwise the splash
			// is centred on the target's tile at landing.
			if( m_splashRadius == 0 )
				DamageTarget( m_target );
			else
			{
				DamageTargetsInSplashRadius( m_target.Tile );
			}
		}
	}

	// Made for arcs that are aimed at a tile
	class TileArcProjectile : ArcProjectile
	{
		IntVector2 m_targetTile;
		IntVector3 m_targetPosition;

		public TileArcProjectile( IDungeonObject owner, IntVector2 target, uint damage, DamageType damageType, int delayMS, float maxHeight, int splashRadius, Creature.TeamType team ) :
			base( owner, damage, damageType, delayMS, maxHeight, splashRadius, team )
		{
			m_targetTile = target;
			// Centre of the tile at ground level: tile x times TILE_SIZE plus half a tile, and the
			// same for y into z.
			m_targetPosition = new IntVector3( target.x * DkUtil.TILE_SIZE + DkUtil.TILE_SIZE / 2,
												0,
												target.y * DkUtil.TILE_SIZE + DkUtil.TILE_SIZE / 2 );
		}

		public override IntVector3 TargetPosition
		{
			get { return m_targetPosition; }
		}

		public override float TargetHeight
		{
			get { return 0f; }
		}


		protected override void OnImpact()
		{
			// Spawns a lingering effect on the tile whenever linger data is set, before and apart
			// from the damage branch.
			if( LingerData != null )
			{
				LingerEffect  lingering = new LingerEffect( LingerData, m_targetTile, Owner );
				GameManager.TurnManager.Add( lingering );
			}

			if( m_splashRadius == 0 )
			{
				List<Creature> creatures = GameManager.Layout.CreatureGrid.GetCreaturesAt( m_targetTile );
				if( creatures != null )
				{
					Creature.TeamType team = DkUtil.GetOppositeTeam( Team );

					for( int creatureI = 0; creatureI < creatures.Count; creatureI++ )
					{
						Creature creature = creatures[creatureI];
						// Hits the first live opposite-team creature that matches AirAttack and
						// returns, so hitting a creature also skips the building check.
						if( creature.Team == team
						   && !creature.Dead
						   && creature.TieredCreatureData.flying == AirAttack )
						{
							DamageTarget( creature );
							return;
						}
					}
				}

				// If this is an offensive (dungeon hearts) projectile, also check for a building
				if( Team == Creature.TeamType.Offensive )
				{
					Building building = GameManager.Layout.GetBuildingOn( m_targetTile );
					if( building != null && !building.Dead && building.IsAttackable )
						DamageTarget( building );
				}
			}
			else
			{
				DamageTargetsInSplashRadius( m_targetTile );
			}
		}
	}
}
