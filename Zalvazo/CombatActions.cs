//---------------------------------------------
public enum CombatActions
{
	// turn 0..1 Actions used in the replay
	COMBAT_ACTION_NONE,						// NONEs are used to check for replay actions from server that are OOB
	/// <summary>
	/// Values count up from NONE = 0, so SPAWN is 1 and CAPTURE_IMMORTAL is 9.
	/// </summary>
	COMBAT_ACTION_SPAWN,					// x y
	COMBAT_ACTION_WANDER,					// x y
	
	COMBAT_ACTION_PLAYER_CAST_SPELL,		// t x y			t = Type of spell cast
											// dk::combat::Action::PlayerCastSpellData
	COMBAT_ACTION_PLAYER_SPELL_HIT,			// d x y			d = Source of the spell cast turn#
	COMBAT_ACTION_PLAYER_END_SPELL,			// t				t = Type of spell to expire
	COMBAT_ACTION_PLAYER_END_RAID,			// NO DATA
	COMBAT_ACTION_COMMANDED_TARGET,			// id x y			 id = ID of the Creature Commanded
	COMBAT_ACTION_REVIVE_IMMORTAL,			// t				t = Type of Immortal Revived
	COMBAT_ACTION_CAPTURE_IMMORTAL,			// t				t = Type of Immortal Captured
	/// <summary>
	/// An alias with the same value as CAPTURE_IMMORTAL, 9, so the replay-required actions are
	/// exactly values 0 to 9.
	/// </summary>
	COMBAT_ACTION_LAST_REQUIRED_FOR_REPLAY = COMBAT_ACTION_CAPTURE_IMMORTAL,	// do not insert anything between last required one here

    //-------------------------------------------------------------
    // turn 1 and beyond update / skip actions, TIMELAPSE should be using these actions as well so the server can robo-replay
    //-------------------------------------------------------------
	
	COMBAT_ACTION_ENTITY_DAMAGE,			// id d				// This is a summary action (use CreaturePosUpdate seperately)
	COMBAT_ACTION_ENTITY_HEAL,				// id d				// This is a summary action (use CreaturePosUpdate seperately)
	COMBAT_ACTION_CREATURE_POS_UPDATE,		// id x y
	COMBAT_ACTION_ENTITY_DEATH,				// id				// This is a summary action (use CreaturePosUpdate seperately)
	COMBAT_ACTION_REMOVE_BUILDING,			// id				// This is a summary action (you should remove all buildings in the replay that way)
	COMBAT_ACTION_REFILL_MANA,				// p d				// The player has regained d mana
	COMBAT_ACTION_WAVE_COMPLETE,			// wn gt gr s d		// A wave has been completed
	/// <summary>
	/// Equals 17, one past WAVE_COMPLETE, bounding every real action value.
	/// </summary>
	COMBAT_ACTION_MAX
}
