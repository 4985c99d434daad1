/*
 * Fills the guild label once in Start: the current player's guild when visiting, the PvP
 * opponent's guild during a raid or replay, and empty text otherwise.
 */
using UnityEngine;

public class GuildName : MonoBehaviour
{
	public UILabel nameLabel;
	
	// Use this for initialization
	void Start()
	{
		if (nameLabel != null)
		{
			if (DkUtil.IsCurrentGameState<VisitDungeonState>())
			{
				nameLabel.text = GameManager.CurrentPlayer.guild_name;
			}
			else if (DkUtil.IsCurrentGameState<PvpRaidState>() || DkUtil.IsCurrentGameState<PvpReplayState>())
			{
				nameLabel.text = GameManager.PvpPlayer.guild_name;
			}
			else
			{
				nameLabel.text = string.Empty;
			}
		}
	}
}
