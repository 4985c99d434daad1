/*
 * Lets the player tap up to max_targets buildings during the spell, then strikes all of them at
 * once when its time elapses. SpellStarted gives each eligible building that is not a trap or door
 * a tapping status for the spell's duration. TagTargets moves a tapped building into an
 * awaiting-disable state and spends mana. TimeElapsed runs DamageTargets, which damages each
 * living tagged building and disables it for shock_duration_ms, and then strips the tapping
 * status. Once no targets remain, CombatUpdate zeroes the spell's duration so it ends early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Chain_Lightning : SpellBehavior
{
	public int max_targets;
	public uint damage;
	public int damage_type;
	/// <summary>
	/// How long, in ms, a struck building carries STATUS_DISABLE.
	/// </summary>
	public uint shock_duration_ms;

	//Buildings that can NOT Be Targeted
	public string[] ignore_buildings;

	//List of Buildings Watching For Tapping
	private List<Building> m_taggedBuildings = new List<Building>();
	private int m_targetsRemaining;
	private SpellsController m_spellsController;
	/// <summary>
	/// The spell type recorded at start and passed as the damage source name.
	/// </summary>
	private string m_ownerType;

	#region copy constructor
	public Chain_Lightning() :
		base()
	{
	}
	
	public Chain_Lightning( Chain_Lightning other ) :
		base( other )
	{

		this.max_targets = other.max_targets;
		this.damage = other.damage;
		this.damage_type = other.damage_type;
		this.shock_duration_ms = other.shock_duration_ms;
		// The array is copied so the clone has its own ignore list; a null list stays null and
		// means nothing is ignored.
		if (other.ignore_buildings != null) {
			this.ignore_buildings = new string[other.ignore_buildings.Length];
			other.ignore_buildings.CopyTo (this.ignore_buildings, 0);	
		} 
	}
	#endregion

	public override BehaviorBase Clone ()
	{
		return new Chain_Lightning (this);
	}

	public override void ApplyBoosts(Creature.TeamType team)
    {
        BoostCombat bc = GameManager.CoreData.Boosts.GetActiveCombatBoost(team);
        if (bc == null)
            return;

        if (bc.spell_dmg_bonus != 0)
        {
            // Bonuses are percentages of the current value, and the product is taken in long
            // before the division. Example: damage 200 with spell_dmg_bonus 25 gives 200*25/100 =
            // 50, so damage becomes 250.
            damage += (uint)((long)damage * bc.spell_dmg_bonus) / 100;
        }
        if (bc.spell_dur_bonus != 0)
        {
            shock_duration_ms += (uint)((long)shock_duration_ms * bc.spell_dur_bonus) / 100;
        }

    }

    public override uint UIDamageStat()
	{
		return damage;
	}

	public override int UIUsesStat()
	{
		return max_targets;
	}

	public override void SpellStarted(Spell owner)
	{
		m_spellsController = SpellsController.Instance;
		foreach (Building building in GameManager.Layout.Buildings) {
			// Traps, doors and buildings whose StrippedType is in ignore_buildings never get the
			// tapping status.
			if( !building.IsTrapOrDoor && BuildingAllowed( building.StrippedType ) ) {
				building.AddStatusEffect(StatusFlag.STATUS_TAPPING, owner.Duration);
			}
		}
		m_ownerType = owner.Type;
		m_targetsRemaining = max_targets;
		UpdateUsageText(m_targetsRemaining, UsageTextFormat.PLAIN);
	}

	public override void TimeElapsed()
	{
	    DamageTargets();
		foreach( Building building in GameManager.Layout.Buildings )
		{
			if( !building.IsTrapOrDoor )
			{
				building.RemoveStatusEffect(StatusFlag.STATUS_TAPPING, 1);
			}
		}
		m_finished = true;
	}

	public override BehaviorBase.UpdateResult UpkeepUpdate (Spell owner, int turnDeltaMS)
	{
		return UpdateResult.NoOp;
	}

	public override BehaviorBase.UpdateResult CombatUpdate (Spell owner, int turnDeltaMS)
	{
		if(m_targetsRemaining == 0) 
		{
			// Zeroing the duration ends the spell as soon as the last target is tagged, instead of
			// waiting out the timer.
			owner.Duration = 0;
		}
		return UpdateResult.NoOp;
	}

	public override bool OnTap(int touchId, Vector2 screenPos)
	{
		TagTargets( screenPos );
		return true;
	}
	
	#region private methods

	private bool BuildingAllowed( string type )
	{
		// Matching uses exact string equality against StrippedType.
		if (ignore_buildings == null) {
			return true;
		}
		for (int i = 0; i < ignore_buildings.Length; i++) {
			if (ignore_buildings [i] == type) {
				return false;
			}
		}
		return true;
	}

	private void TagTargets( Vector2 screenPos )
	{
		
		if(m_targetsRemaining == 0) 
		{
			return;
		}

		DungeonCube cubeFromScreenPos = InputController.GetCubeFromScreenPos( screenPos );
		
		// Buildings cannot be selected in PvP
		if ((GameManager.DefenseRaid == null) && (cubeFromScreenPos != null))
		{ 
			Building building = GameManager.Layout.GetBuildingOn(cubeFromScreenPos.Position);
			// Only living buildings with FlaggedForDisableTap can be tagged. Tapping an already
			// tagged building again is ignored, so it never costs a second target or more mana.
			if( building != null && !building.Dead && building.FlaggedForDisableTap )
			{
				BuildingController controller = building.BuildingController;
				if (controller != null)
				{
					//Make sure it does not already exist
					if( !m_taggedBuildings.Contains(building)){

						AudioController.PostEvent(m_spellsController.ChainLightning.TargetTaggedAudio, controller.gameObject);	
						building.RemoveStatusEffect( StatusFlag.STATUS_TAPPING, 1);
						// The awaiting status gets the largest possible duration so that it lasts
						// until DamageTargets removes it.
						building.AddStatusEffect(StatusFlag.STATUS_AWAITING_DISABLE, int.MaxValue);
						m_taggedBuildings.Add(building);
						m_targetsRemaining--;
						UpdateUsageText(m_targetsRemaining, UsageTextFormat.PLAIN);
						if( GameManager.Spellbook != null ) { GameManager.Spellbook.ConsumeManaForActiveSpell(); }

					}	
				}
			}			
		}
	}

	private void DamageTargets()
	{
		AudioController.PostEvent( AudioController.Voice.CastSpell, 0 );
	    if (m_taggedBuildings.Count > 0)
			EffectController.FlashScreen("chain_lightning");

		foreach (Building building in m_taggedBuildings)
		{
			// If we have a 'building'
			// but it's been destroyed
			// skip it		
			if( building != null && !building.Dead )
			{
				if(building.BuildingController != null ) {
					EffectController.ClearObjectTint(building.BuildingController.gameObject);
				}
				AudioController.PostEvent(m_spellsController.ChainLightning.TargetStruckAudio, building.BuildingController.gameObject);				
				// Tagged buildings destroyed before the strike are skipped; each remaining one
				// swaps its awaiting status for a timed disable.
				building.ReceiveDamage(damage, null, (DamageType)damage_type, m_ownerType);
				building.RemoveStatusEffect(StatusFlag.STATUS_AWAITING_DISABLE, 1);
				building.AddStatusEffect(StatusFlag.STATUS_DISABLE, (int)shock_duration_ms);
				if( m_spellsController.ChainLightning.LightningPrefab != null &&
				   building.BuildingController != null ) {
					PlayDamageEffect( building );
				}
			}
		}
		
		// The list is cleared and the spell finished here, so TimeElapsed only has the tapping
		// statuses left to strip.
		m_taggedBuildings.Clear();
		m_finished = true;
	}

	#endregion
	
	public static void PlayDamageEffect(IDungeonObject atObject)
	{
		if( SpellsController.Instance == null ) {
			return;
		}
		// The replay records every call, but the lightning effect plays only when the object is a
		// building with a controller.
		if( ReplayRecorder.Instance != null ) {
			ReplayRecorder.Instance.RecordChainLightningEffect( atObject );
		}
		Building building = atObject as Building;
		if( building != null && building.BuildingController != null ) {
			EffectController.Play( SpellsController.Instance.ChainLightning.LightningPrefab, building.BuildingController.gameObject, EffectController.EffectPriority.DEFAULT);
		}
	}
}
