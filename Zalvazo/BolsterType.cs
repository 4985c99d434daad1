/// <summary>
/// Bolster effect kinds, numbered implicitly from 0 in declaration order to match the trailing
/// comments; BOLSTER_NONE means no effect.
/// </summary>
public enum BolsterType
{
	BOLSTER_NONE,                               //0
	BOLSTER_MINION_TRAINING,                    //1
	BOLSTER_MINION_SUMMONING,                   //2
	BOLSTER_IMMORTAL_RECOVERY,                  //3
	BOLSTER_MINION_DONATION_WITHDRAW_COOLDOWN,  //4
	BOLSTER_RESOURCE_DRIP,                      //5
	BOLSTER_ROOM_HP,                            //6
	BOLSTER_TRAP_DAMAGE,                        //7
	BOLSTER_OPPONENT_SPELL_COST_INCREASE,       //8
	BOLSTER_SELF_SPELL_COST_DECREASE,           //9
	BOLSTER_MINION_DAMAGE,                      //10
	BOLSTER_MINION_HP,                          //11
	BOLSTER_IMMORTAL_HP,                        //12
	BOLSTER_COMBAT_POINTS_GAINED,               //13
	BOLSTER_LOWER_GOLD_STOLEN,                  //14
	BOLSTER_LOWER_STONE_STOLEN,                 //15
	/// <summary>
	/// The highest value, 16; the trailing numbers are kept in step by hand, so appending is what
	/// keeps them valid.
	/// </summary>
	BOLSTER_MINION_MOVEMENT_SPEED,              //16
}
