/*
 * A straight-flying projectile driven by the turn manager. Each combat or replay update moves it
 * by velocity, sweeps its footprint against creatures, buildings and raised cubes over the tiles
 * it crossed, and destroys it at the earliest hit or when it leaves the layout. Damage is applied
 * only in combat updates and only while the owner is alive. The Position setter keeps
 * m_lastPosition as the start of the sweep, so movement must go through it. FireProjectile builds
 * the projectile, registers it and runs its first update at once; subclasses reuse the collision,
 * damage and velocity helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile : ITurnObject
{
	protected IntVector3 m_position = IntVector3.Zero;
	/// <summary>
	/// Start of the current sweep. After construction it holds the earlier m_position (Zero), and
	/// the first move records the spawn point.
	/// </summary>
	protected IntVector3 m_lastPosition = IntVector3.Zero;

	public uint Damage { get; set; }
	public DamageType DamageType { get; set; }
	public int StatusDuration { get; set; }
	/// <summary>
	/// True only with a real flag and a positive duration.
	/// </summary>
	public bool HasStatusEffect { get { return StatusFlag != StatusFlag.STATUS_NULL && StatusDuration > 0; } }
	public StatusFlag StatusFlag { get; set; }
    /// <summary>
    /// Creatures are hit only when their flying flag equals this.
    /// </summary>
    public bool AirAttack;
	public Creature.TeamType Team { get; set; }
	public IntVector3 Velocity;
    public IDungeonObject Owner;
	public CameraShakeData ImpactCameraShake { get; set; }
    public ProjectileLingerData LingerData { get; set; }

	public IntVector3 Position
	{
		get { return m_position; }
		set
		{
			// Assigning the same value leaves m_lastPosition untouched and raises no event.
			if( m_position != value )
			{
				m_lastPosition = m_position;
				m_position = value;
				OnPositionChanged();
			}
		}
	}
	public virtual IntVector2 Footprint { get; set; }


	protected enum UpdateType { Combat, Replay }


	public event ProjectileMoveUpdateHandler PositionChanged;
	public event ProjectileDestroyedHandler ProjectileDestroyed;
	public event ProjectileDamagedTargetHandler DamagedTarget;


	public Projectile( IntVector3 position, IntVector3 velocity, int size, Creature.TeamType team, IDungeonObject owner, uint damage, DamageType damageType )
	{
		Position = position;
		Velocity = velocity;
		Footprint = IntVector2.One * size;
		Team = team;
		Damage = damage;
		DamageType = damageType;
		Owner = owner;
        LingerData = null;
	}

    /// <summary>
    /// Projectiles do nothing in the upkeep or movement phases; all their work happens in combat
    /// and replay.
    /// </summary>
    public void UpkeepUpdate(int turnDeltaMS) { }

	public void MovementUpdate( int turnDeltaMS ) { }


	public virtual void CombatUpdate( int turnDeltaMS )
	{
		ProjectileUpdate( turnDeltaMS, UpdateType.Combat );
	}


	public virtual void ReplayUpdate( int turnDeltaMS )
	{
		ProjectileUpdate( turnDeltaMS, UpdateType.Replay );
	}


	void ProjectileUpdate( int turnDeltaMS, UpdateType updateType )
	{
		// Move the projectile
		Position += Velocity * turnDeltaMS / DkUtil.MILLISECONDS_IN_A_SECOND;
		
		// See if it hit something
		IDungeonObject nearestCollision;
		int nearestCollisionTime;
		
		if( TryGetNearestCollision( out nearestCollision, out nearestCollisionTime ) )
		{
			// Rescales the sweep's hit time by turnDeltaMS / 1000 for the destroyed event: 500
			// with a 100 ms tick gives 50.
			nearestCollisionTime = nearestCollisionTime * turnDeltaMS / DkUtil.MILLISECONDS_IN_A_SECOND;
			
			// A null collision means a wall, so the projectile is destroyed without damaging
			// anything.
			if( nearestCollision != null && updateType == UpdateType.Combat )
				DamageTarget( nearestCollision );
			
			// Destroy the projectile
			GameManager.TurnManager.Remove( this );

			OnProjectileDestroyed( nearestCollisionTime );
		}

		// Projectile destroys itself when it is out of bounds, to avoid an infinite loop when bolts are shot at the map boundary.
		else if( m_position.x < 0
				|| m_position.x > ( GameManager.Layout.Width - 1 ) * DkUtil.TILE_SIZE
				|| m_position.z < 0
				|| m_position.z > ( GameManager.Layout.Height - 1 ) * DkUtil.TILE_SIZE )
		{
			// Destroy the projectile
			GameManager.TurnManager.Remove( this );

			OnProjectileDestroyed();
		}
	}

	protected void OnPositionChanged()
	{
		if( PositionChanged != null )
			PositionChanged( this );
	}


	protected void OnProjectileDestroyed( int timeInMs = 0 )
	{
		if( ProjectileDestroyed != null )
			ProjectileDestroyed( this, timeInMs );
	}


	protected void DamageTarget( IDungeonObject target )
	{
		// A dead owner deals no damage, applies no status and raises no DamagedTarget event.
		if( !Owner.Dead )
		{
			target.ReceiveDamage( Damage, Owner, DamageType, string.Empty );

			if( HasStatusEffect && target is IStatusObject )
				( target as IStatusObject ).AddStatusEffect( StatusFlag, StatusDuration );
		
			if( DamagedTarget != null )
				DamagedTarget( this, target );
		}
	}
	
	protected bool TryGetNearestCollision( out IDungeonObject nearestCollision, out int nearestCollisionTime )
	{
		// Starts at int.MaxValue so any hit is nearer; the strict less-than checks below keep the
		// first of equal times.
		nearestCollisionTime = int.MaxValue;
		nearestCollision = null;
		bool hitBody = false;

		IntVector2 lastTile = DkUtil.GetTileFromMovementGrid( m_lastPosition );
		IntVector2 curTile = DkUtil.GetTileFromMovementGrid( m_position );
		
		int minX = Mathf.Min( lastTile.x, curTile.x );
		int maxX = Mathf.Max( lastTile.x, curTile.x );
		int minY = Mathf.Min( lastTile.y, curTile.y );
		int maxY = Mathf.Max( lastTile.y, curTile.y );
		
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
					foreach( Creature creature in tileCreatures )
					{
						if( creature.Team != Team && !creature.Dead && creature.TieredCreatureData.flying == AirAttack)
						{
							int time;
							if( TryGetCollisionTime( creature.LastTickBounds, creature.PositionDelta.XZ(), out time ) && time < nearestCollisionTime )
							{
								nearestCollisionTime = time;
								nearestCollision = creature;
								hitBody = true;
							}
						}
					}
				}
				
				// If this is an offensive (dungeon hearts) projectile, also check for a building
				if( Team == Creature.TeamType.Offensive )
				{
					Building building = GameManager.Layout.GetBuildingOn( tile );
					int time;
					if( building != null && !building.Dead && building.IsAttackable && TryGetCollisionTime( building.Bounds, out time ) && time < nearestCollisionTime )
					{
						nearestCollisionTime = time;
						nearestCollision = building;
						hitBody = true;
					}
				}

				DungeonCube cube = GameManager.Layout[tile];
				// Any non-flat cube blocks the shot, except the tile of a building owner, so shots
				// are not stopped where they start.
				if( cube != null && !cube.IsFlat )
				{
					// Don't collide with the building I'm shooting from
					if( Owner is Building && Owner.Tile == tile )
						continue;

					IntBounds cubeBounds = new IntBounds( tile * DkUtil.TILE_SIZE, IntVector2.One * DkUtil.TILE_SIZE );
					int time;
					if( TryGetCollisionTime( cubeBounds, out time ) && time < nearestCollisionTime )
					{
						nearestCollisionTime = time;
						// A nearer wall replaces any creature or building found so far with null.
						nearestCollision = null;

						hitBody = true;
					}
				}
			}
		}
		
		return hitBody;
	}
	
	
	protected bool TryGetCollisionTime( IntBounds bounds, out int collisionTime )
	{
		// Static targets such as cubes and buildings are swept with zero movement.
		return TryGetCollisionTime( bounds, IntVector2.Zero, out collisionTime );
	}
	
	
	protected bool TryGetCollisionTime( IntBounds targetBounds, IntVector2 targetDelta, out int collisionTime )
	{
		// Sweeps this projectile's footprint in the XZ plane, from the last position to the
		// current one, against the target's own movement this tick.
		IntBounds Bounds = IntBounds.FromCenter( m_lastPosition.XZ(), Footprint );
		IntVector2 Delta = m_position.XZ() - m_lastPosition.XZ();

		bool ret = DkUtil.SweptBoundsIntersection( targetBounds, targetDelta, Bounds, Delta, out collisionTime );

		return ret;
	}

	
	public static Projectile FireProjectile( IDungeonObject owner, IDungeonObject target, int projectileSpeed, int projectileSize, uint projectileDamage, DamageType damageType,
											int turnDeltaMS, Creature.TeamType team = Creature.TeamType.Defensive, StatusFlag statusEffect = StatusFlag.STATUS_NULL, int statusDuration = 0 )
	{
		IntVector3 direction = target.Position - owner.Position;
		IntVector3 velocity = GetVelocity( direction, projectileSpeed );

		Projectile projectile = new Projectile( owner.Position, velocity, projectileSize, team, owner, projectileDamage, damageType );
        // Matching the target's flying flag makes a shot at a flyer pass ground creatures, and the
        // reverse.
        projectile.AirAttack = (target is Creature) ? (target as Creature).TieredCreatureData.flying : false;
		projectile.StatusFlag = statusEffect;
		projectile.StatusDuration = statusDuration;
		GameManager.TurnManager.Add( projectile );
		owner.FireProjectile( projectile );
		
		// Runs the first step at once, so a shot can hit or be destroyed inside this call.
		projectile.CombatUpdate( turnDeltaMS );
		return projectile;
	}

	protected static IntVector3 GetVelocity( IntVector3 direction, int projectileSpeed )
	{
		// The distance includes y, but the result keeps only x and z, scaled to a length of about
		// 100. For example, (30,0,40) gives (60,0,80), and speed 200 then gives (120,0,160). A
		// zero direction fires along +x.
		int distance = MathI.Sqrt( direction.sqrMagnitude );
		if( distance != 0 )
		{
			direction.x = direction.x * 100 / distance;
			direction.y = 0;
			direction.z = direction.z * 100 / distance;
		}
		else
			direction = new IntVector3( 100, 0, 0 );

		return direction * projectileSpeed / 100;
	}
}
