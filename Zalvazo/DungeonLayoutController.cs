/*
 * Root of a dungeon scene's dungeon: makes GameManager.Layout from the dungeon the scene shows when
 * it wakes, before anything reads it in Start. In a raid or a replay that is the opponent's dungeon
 * (GameManager.PvpPlayer); otherwise it is the current player's (their own, or the one being
 * visited). In a fight the combat manager is made first if it does not exist yet, as the layout
 * depends on it. Objects made for the dungeon, such as a bomb spell's dig tag, are parented here.
 */
using UnityEngine;

public class DungeonLayoutController : MonoBehaviour
{
    private void Awake()
    {
        BuildLayout();
    }

    /// <summary>
    /// Replaces GameManager.Layout with a fresh layout of the shown dungeon.
    /// </summary>
    public void BuildLayout()
    {
        DungeonData dungeon = GameManager.DungeonData;
        if (DkUtil.IsCurrentGameState<PvpRaidState>() || DkUtil.IsCurrentGameState<PvpReplayState>() || DkUtil.IsCurrentGameState<PvpScoreboardState>())
        {
            if (GameManager.PvpDungeonData != null)
            {
                dungeon = GameManager.PvpDungeonData;
            }
            // The layout of a fight leaves out what a fight does not use, so the fight's combat
            // manager must exist before it, whichever of the scene's objects wakes first.
            if (GameManager.CombatManager == null)
            {
                GameManager.CombatManager = new CombatManager();
            }
        }

        GameManager.Layout = dungeon != null ? new DungeonLayout(dungeon) : null;
    }
}
