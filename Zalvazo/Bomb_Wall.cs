/*
 * Lets the player place delayed bombs on raised terrain or bombable buildings during the spell, up
 * to bomb_max_drops of them. The touch handlers aim a marker object at the tile under the finger.
 * DropBomb queues a Bomb, consumes mana and plays the tap effect at once. UpkeepUpdate advances
 * every queued bomb's timer, and Kaboom detonates each bomb once bomb_delay_ms has passed; it
 * damages buildings, flattens listed tile types and makes creatures re-plan. The spell is marked
 * finished only when the queue is empty and either time has run out or no drops remain, so a bomb
 * dropped late still explodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class Bomb_Wall : SpellBehavior
{
		/// <summary>
		/// Path weight given to each cube that Kaboom flattens.
		/// </summary>
		private const int c_bombedTileWeight = 5;
		
		// Old properties, we can probably just factor the info from these sitting around
		public uint bomb_radius = 1;
		public uint bomb_delay_ms;
		public int damage;
		
		// New spell properties
		public int 				damage_type = 42;
		/// <summary>
		/// Tile types, compared as uint against a cube's TileType, that a blast flattens when the
		/// cube is raised and holds no building.
		/// </summary>
		public List<uint>		bomb_tiles = new List<uint>();
		public int				bomb_max_drops = 1;


		private bool m_elapsed;
		private readonly List<Bomb> m_bombs = new List<Bomb>();
		/// <summary>
		/// The tile currently aimed at; IntVector2.NegOne means there is no valid target, and both
		/// DropBomb and OnTap check for it before dropping.
		/// </summary>
		private IntVector2 m_bombTile = IntVector2.NegOne;
		private SpellsController m_spellsController;
		private Transform m_bombTagObjectTransform;
		/// <summary>
		/// Counts down from bomb_max_drops as bombs are dropped; at zero, holds and taps are
		/// ignored and CheckAndMarkFinished may finish the spell.
		/// </summary>
		private int	m_dropsRemaining;
		/// <summary>
		/// The touch that started a hold, or -1 when no hold is in progress; only this touch can
		/// move the marker or drop a bomb on release.
		/// </summary>
		private int m_currentTouchId = -1;
		/// <summary>
		/// Damaged bombable buildings whose health bars were shown at start, kept so TimeElapsed
		/// can hide exactly those bars again.
		/// </summary>
		private readonly List<Building> m_bombableBuildings = new List<Building>();

		#region copy constructor

		public Bomb_Wall()
		{
		}
		
		public Bomb_Wall( Bomb_Wall other ): base( other )
		{
			this.bomb_radius 	= other.bomb_radius;
			this.bomb_delay_ms 	= other.bomb_delay_ms;
			this.damage 		= other.damage;
			this.damage_type	= other.damage_type;
			// A new list is made so the clone cannot share, and change, the source's tile list;
			// runtime fields such as the queued bombs start empty.
			this.bomb_tiles		= new List<uint>(other.bomb_tiles);
			this.bomb_max_drops = other.bomb_max_drops;
		}

		#endregion
		
		#region overrides
		
		public override void SpellStarted(Spell owner)
		{
			m_spellsController = SpellsController.Instance;
			m_dropsRemaining = bomb_max_drops;
			UpdateUsageText(m_dropsRemaining, UsageTextFormat.PLAIN);
			ShowBombableHealthbars();
		}

		public override BehaviorBase Clone() { return new Bomb_Wall(this); }

		public override void TimeElapsed()
		{
			// This is needed in case a conch magnet got rid of a player's held bomb
			if( m_bombTagObjectTransform != null ) {
				m_bombTagObjectTransform.gameObject.SetActive( false );
			}
			ResetBuidlings();
			
			// Finishing is not forced here: if bombs are still queued, the last Kaboom calls
			// CheckAndMarkFinished again once the queue is empty.
			m_elapsed = true;
			CheckAndMarkFinished();
		}
		public override uint UIDamageStat()
		{
			return (uint)damage;
		}

		public override int UIUsesStat()
		{
			return bomb_max_drops;
		}

		public override string UIDamageFormat()
		{
			return "GENERIC_NUMBER_FORMAT";			
		}

		public override UpdateResult UpkeepUpdate(Spell owner, int turnDeltaMS)
		{

			for (int i = 0; i < m_bombs.Count; i++)
				m_bombs[i].m_timer += turnDeltaMS;

			// Every bomb has the same delay and is appended in drop order, so the front bomb
			// always expires first and the loop stops at the first one still ticking. Example:
			// with bomb_delay_ms 1000 and two bombs dropped 400 ms apart, the tick that takes the
			// first to 1000 leaves the second at 600.
			while (m_bombs.Count > 0 && m_bombs[0].m_timer >= bomb_delay_ms)
			{
				Bomb bomb = m_bombs[0];
				// The bomb is removed before Kaboom because Kaboom ends with CheckAndMarkFinished,
				// which must see the shortened queue.
				m_bombs.RemoveAt(0);
				Kaboom(bomb.m_tile);
			}
			return UpdateResult.NoOp;
		}

		/// <summary>
		/// Only records the touch and aims; the bomb drops in OnTouchEnded when this same touch
		/// lifts, on the last valid tile it passed over.
		/// </summary>
		public override bool OnHold(int touchId, Vector2 screenPos) {
			if(m_dropsRemaining == 0) {
				return false;
			}
			
			m_currentTouchId = touchId;
			UpdateTargetTileFromScreenPos( screenPos );
			return false;
		}

		public override bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove) {
			if(touchId == m_currentTouchId) {
				UpdateTargetTileFromScreenPos( screenPos );
				return true;
			}
			return false;
		}

		public override void OnTouchEnded(int touchId) {
			if(m_currentTouchId == touchId) {
				DropBomb();
				m_currentTouchId = -1;
			}
		}
		
		public override bool OnTap(int touchId, Vector2 screenPos)
		{
			if(m_dropsRemaining == 0) {
				return false;
			}
			// If we already swiped a target, don't do a tap as well
			if(m_currentTouchId != -1) {
				return false;
			}
			
			// A tap aims and drops in one step, but only when the tapped cube is a valid target.
			UpdateTargetTileFromScreenPos( screenPos );

			if( m_bombTile != IntVector2.NegOne )
			{
				DropBomb();
				return true;
			}
			
			return false;
		}
		#endregion

		/// <summary>
		/// Static, so it can run without a spell instance. Besides playing the blast effect on the
		/// tile, it records the tile for replay when a recorder exists.
		/// </summary>
		public static void TriggerVisuals(IntVector2 tile)
		{
			if(SpellsController.Instance == null) {
				return;
			}
			EffectController.Play( SpellsController.Instance.BombWall.BombEffectPrefab, tile, EffectController.EffectPriority.DEFAULT );
			if(ReplayRecorder.Instance != null) {
				ReplayRecorder.Instance.RecordBombWallVisuals(tile);
			}
		}

		/// <summary>
		/// The marker object is created once, on the first aim, and parented under the dungeon
		/// layout. If no layout controller or marker instance exists, the call returns without
		/// touching m_bombTile.
		/// </summary>
		private void UpdateTargetTileFromScreenPos(Vector2 screenPos)
		{
			if(m_bombTagObjectTransform == null ) {
				DungeonLayoutController layoutCont = (DungeonLayoutController)GameObject.FindObjectOfType( typeof(DungeonLayoutController) );
				if( layoutCont == null )  { return; }
				
				GameObject bombTag = GameObject.Instantiate( m_spellsController.BombWall.BombDigTag.gameObject ) as GameObject;
				if( bombTag == null ) { return; }
				
				m_bombTagObjectTransform = bombTag.transform;
				
				m_bombTagObjectTransform.parent = layoutCont.transform;
			}
			DungeonCube cubeFromScreenPos = InputController.GetCubeFromScreenPos( screenPos );
			if( cubeFromScreenPos != null ) {
				// A cube is a target when it is raised, mutable and empty, or when it holds a
				// building flagged as bombable, whatever the cube's own flags.
				bool validTarget = cubeFromScreenPos.IsRaised && cubeFromScreenPos.IsMutable && !cubeFromScreenPos.ContainsBuilding;
				if( cubeFromScreenPos.ContainsBuilding) {
					Building building = GameManager.Layout.GetBuildingOn( cubeFromScreenPos.Position );
					if(building != null && building.IsBombable) {
						validTarget = true;
					}
				}
				if( validTarget )
				{
					m_bombTile = cubeFromScreenPos.Position;
					m_bombTagObjectTransform.gameObject.SetActive(true);
					// Puts the marker at the horizontal centre of the tile, just above its top.
					m_bombTagObjectTransform.position = cubeFromScreenPos.Position.ToVector3() + new Vector3(0.5f,1.05f,0.5f);
					return;
				}
			}
			// Any miss, whether off the grid or on an invalid cube, hides the marker and clears
			// the target so that a release or tap will not drop a bomb.
			m_bombTagObjectTransform.gameObject.SetActive(false);
			m_bombTile = IntVector2.NegOne;
		}
		
		private void ShowBombableHealthbars()
		{
			if (GameManager.Layout == null || GameManager.Layout.Buildings == null)
				return;

			for (int i = 0; i < GameManager.Layout.Buildings.Count; ++i) {
				Building bldg = GameManager.Layout.Buildings [i];
				// A bar is shown only for bombable buildings already below full health, and those
				// buildings are remembered for ResetBuidlings.
				if (bldg != null && bldg.IsBombable && bldg.HitPoints != bldg.MaxHitPoints && bldg.BuildingController != null && bldg.BuildingController.HealthBar != null) {
					bldg.BuildingController.HealthBar.ShowHealthBar ();
					m_bombableBuildings.Add (bldg);
				}
			}
		}

		private void ResetBuidlings()
		{
			for (int i = 0; i < m_bombableBuildings.Count; ++i) {
				if( m_bombableBuildings[i].BuildingController != null && m_bombableBuildings[i].BuildingController.HealthBar != null ) {
					m_bombableBuildings [i].BuildingController.HealthBar.HideHealthBar ();
				}
			}
			m_bombableBuildings.Clear ();
		}
		
		private void DropBomb()
		{
			// Called from both OnTouchEnded and OnTap; with no aimed tile or no drops left it does
			// nothing, so no mana is spent.
			if( ( m_bombTile == IntVector2.NegOne ) || ( m_dropsRemaining == 0 ) ) {
				return;
			}
			
			if( GameManager.Spellbook != null )
			{
				GameManager.Spellbook.ConsumeManaForActiveSpell();
			}
			
			// Sound and effect play at the drop, but the damage waits until UpkeepUpdate has
			// counted down the delay.
			AudioController.PostEvent(m_spellsController.BombWall.TapAudio, m_bombTile);
			TriggerVisuals(m_bombTile);
			
			Bomb bomb = new Bomb();
			bomb.m_tile = m_bombTile;
			m_bombs.Add(bomb);

			// Clearing the target means each further bomb needs a new aim.
			m_bombTile = IntVector2.NegOne;
			m_dropsRemaining--;
			UpdateUsageText(m_dropsRemaining, UsageTextFormat.PLAIN);
			if( m_bombTagObjectTransform != null ) {
				m_bombTagObjectTransform.gameObject.SetActive(false);
			}
		}

		
		private void Kaboom(IntVector2 tile)
		{
			AudioController.PostEvent( AudioController.Voice.CastSpell, 0 );
			if( tile == IntVector2.NegOne ) return;

			// The blast covers a square of side 2*radius-1 centred on the tile. Radius 1 gives dim
			// 1 and hits only the tile; radius 2 gives dim 3 and offset tile-(1,1), a 3x3 square.
			int dim = (int)bomb_radius * 2 - 1;
			IntVector2 offset = tile - new IntVector2(dim / 2, dim / 2);
			IntVector2 size = new IntVector2(dim, dim);

			List<IntVector2> bombedTiles = new List<IntVector2>();

			foreach (var cube in GameManager.Layout.Area(offset, size))
			{
				Building building = GameManager.Layout.GetBuildingAt( cube.Position );
				if (building != null)
				{
					// Every building in the blast is revealed, but only bombable ones are damaged,
					// and those are removed from the layout once their hit points reach zero.
					building.IsRevealed = true;
					if( building.IsBombable ) {
						building.ReceiveDamage( (uint) damage, null, (DamageType) this.damage_type, "bomb_wall" );
						if(building.HitPoints <= 0) {
							GameManager.Layout.RemoveBuilding(building);
						}
					}
				}
				else if(bomb_tiles.Contains((uint)cube.TileType) && cube.IsRaised)
				{
					// Raised cubes of a listed tile type that hold no building are flattened and
					// given the bombed weight; their positions are kept for the creature check
					// below.
					GameManager.Layout.SetCubeWeight( cube, c_bombedTileWeight );
					GameManager.Layout.FlattenCube( cube.Position );
					bombedTiles.Add(cube.Position);
				}
			}

			// Cached paths are dropped because the flattened cubes change where creatures can
			// walk.
			GameManager.Layout.ClearCachedPaths();

			// For each burrowing creature cancel their attack if this bomb was targeting them
			// or re-pathfind if needed.
			foreach (var creature in GameManager.CreatureManager.Creatures)
			{
				// A digger whose burrow target was just flattened has nothing left to dig, so it
				// is stopped.
				if( creature.CreatureState == CreatureState.Dig && bombedTiles.Contains(creature.BurrowTarget.Position) )
				{
					creature.StopMoving(0);
				}
				if( creature.Target != null && creature.Target is Building && creature.CreatureState != CreatureState.Attack )
				{
					// Creatures heading for a building but not yet attacking it are flagged and
					// queued to choose their closest building again on the changed layout.
					creature.TargetPending = true;
					GameManager.Layout.QueueClosestBuildingBasedOnPath( creature, creature.TieredCreatureData.priority_targets, creature.TieredCreatureData.secondary_priority_targets, DungeonLayout.PathMode.AttackObstacles );
				}
			}
			
			CheckAndMarkFinished();
		}

		
		private void CheckAndMarkFinished()
		{
			if( m_bombs.Count > 0 )
			{
				return;
			}
			
			// No more bombs on the battlefield and we're unable to drop any more.
			if( m_elapsed || m_dropsRemaining == 0 ) {
				m_finished = true;
			}
		}
		
		/// <summary>
		/// A queued bomb: the tile it was dropped on and the milliseconds it has waited.
		/// </summary>
		class Bomb
		{
			public IntVector2 m_tile;
			public int m_timer;
		}
}
