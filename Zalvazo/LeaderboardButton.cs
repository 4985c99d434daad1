/*
 * NGUI click handler that asks BuildUIController to open the leaderboard.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour
{
    /* =====================================================================================
     * NGUI callbacks
     * =================================================================================== */
    private void OnClick()
    {
		BuildUIController.OpenLeaderboardClicked ();
    }
}
