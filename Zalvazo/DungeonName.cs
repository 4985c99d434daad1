/*
 * Sets the dungeon title label once in Start, using the first source that applies in this order:
 * the challenge title plus a shared challenge suffix, the defense raid name, the current player's
 * dungeon when visiting, then the PvP opponent's dungeon name. PVE attack raids look the
 * opponent's name up in the player string table instead. If none applies, the label keeps its
 * existing text.
 */
using System;
using UnityEngine;

public class DungeonName : MonoBehaviour
{
	public UILabel nameLabel;
	
	// Use this for initialization
	void Start()
	{
		if (nameLabel != null)
		{
			if (GameManager.ChallengeData != null)
			{
				nameLabel.text = StringTables.Challenges.GetValue(GameManager.ChallengeData.challenge_name + "_TITLE") +
                    " " + StringTables.Challenges.GetValue("CHAL_TITLE");
			}
			else if (GameManager.DefenseRaid != null)
			{
				nameLabel.text = StringTables.Raids.GetValue("DEFENSE_" + GameManager.DefenseRaid.raid_name.ToUpper());
			}
			else if (DkUtil.IsCurrentGameState<VisitDungeonState>())
			{
				nameLabel.text = GameManager.CurrentPlayer.dungeon_name;
			}
			else if (GameManager.PvpPlayer != null)
			{
				if (GameManager.PvpPlayer.IsPVEAttackRaidPlayer)
				{
					// Use the Player.xls string table for PVE Raids
					nameLabel.text = StringTables.Player.GetValue(GameManager.PvpPlayer.dungeon_name.ToUpper());
				}
				else
				{
					nameLabel.text = GameManager.PvpPlayer.dungeon_name;
				}
			}
		}
	}
}
