/*
 * Start checks the player once: the current player, or the PvP player if usePvPPlayer is set. If
 * that player has boostType active, boostObject is shown and the player and guild name objects are
 * shifted by adjustment; otherwise boostObject is hidden. A null player leaves everything
 * unchanged.
 */
using UnityEngine;

public class BoostIcon : MonoBehaviour
{
	public GameObject boostObject;

	public BoostType boostType;

	public GameObject playerName;

	public GameObject guildName;

	public bool usePvPPlayer;

	public Vector3 adjustment = Vector3.zero;

	private void DoStart(PlayerData player)
	{
		if (player != null)
		{
			if (player.IsBoostActive(this.boostType))
			{
				this.boostObject.SetActive(true);
				if (this.playerName != null)
				{
					this.playerName.transform.localPosition += this.adjustment;
				}
				if (this.guildName != null)
				{
					this.guildName.transform.localPosition += this.adjustment;
				}
			}
			else
			{
				this.boostObject.SetActive(false);
			}
		}
	}

	private void Start()
	{
		this.DoStart((!this.usePvPPlayer) ? GameManager.CurrentPlayer : GameManager.PvpPlayer);
	}
}
