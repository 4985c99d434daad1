/*
 * The raid scene's HUD controller: the raid clock label, the start countdown, the "your immortal is
 * recovered" message, and the way out of a raid. Quitting ends the combat (a replay goes straight
 * back to the dungeon); when the combat results arrive the scoreboard opens, and closing it goes
 * back to the player's dungeon, asking the server for the resupply and premium bonus the player
 * chose on the scoreboard. Next (while scouting) asks for another opponent.
 */
using UnityEngine;
using dkprotocol;

public class RaidUIController : MonoSingleton<RaidUIController>
{
    public UILabel TimerLabel;
    public GameObject StartTimer;
    public GameObject ScoreboardWindow;
    public GameObject ResupplyWindow;
    public GameObject PremiumWindow;

    private bool m_immortalRecoveredShown;
    private bool m_returning;

    /// <summary>The player chose to resupply the army on the scoreboard.</summary>
    public bool CachedRequestResupplyForRaidFailure { get; private set; }

    /// <summary>The player bought the premium bonus on the scoreboard.</summary>
    public bool CachedPurchasePremiumForRaidFailure { get; private set; }

    private void Start()
    {
        if (ScoreboardWindow != null)
        {
            ScoreboardWindow.SetActive(false);
        }
        if (GameManager.CombatManager != null)
        {
            GameManager.CombatManager.OnCombatResults += CombatManager_OnCombatResults;
        }
    }

    /// <summary>
    /// The combat ends with its raid scene: the next raid scene makes a fresh CombatManager, and
    /// outside raids there is none.
    /// </summary>
    private void OnDestroy()
    {
        if (GameManager.CombatManager != null)
        {
            GameManager.CombatManager.OnCombatResults -= CombatManager_OnCombatResults;
            GameManager.CombatManager = null;
        }
    }

    /// <summary>
    /// Shows the time left as minutes and seconds, e.g. 95000 ms as "1:35".
    /// </summary>
    public static void UpdateTimerLabel(long remainingMS)
    {
        if (Instance == null || Instance.TimerLabel == null)
        {
            return;
        }
        long seconds = remainingMS < 0 ? 0 : remainingMS / 1000;
        Instance.TimerLabel.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }

    public static void ShowStartTimer()
    {
        if (Instance != null && Instance.StartTimer != null)
        {
            Instance.StartTimer.SetActive(true);
        }
    }

    public static void HideStartTimer()
    {
        if (Instance != null && Instance.StartTimer != null)
        {
            Instance.StartTimer.SetActive(false);
        }
    }

    /// <summary>
    /// Once per raid: when the opponent holds the player's captured immortal, destroying the heart or
    /// half the dungeon wins it back, and the player is told.
    /// </summary>
    public static void TriggerImmortalRecoveredMessage()
    {
        if (Instance == null || Instance.m_immortalRecoveredShown || GameManager.PvpPlayer == null)
        {
            return;
        }
        ArmyData.CapturedImmortal captured = GameManager.PvpPlayer.army.captured_immortal;
        if (captured == null || captured.player_id != ClientNet.PlayerAccountId)
        {
            return;
        }
        Instance.m_immortalRecoveredShown = true;
        CenterScreenMessage.QueueCenterMessage(
            StringTables.CenterScreenMessage["IMMORTAL_RECOVERED", DkUtil.GetCreatureDisplayName(captured.immortal_type)],
            AudioController.Ui.DungeonRecover);
    }

    public static void QuitClicked()
    {
        if (DkUtil.IsCurrentGameState<PvpReplayState>() || GameManager.CombatManager == null)
        {
            ReturnToDungeon();
            return;
        }
        GameManager.CombatManager.EndCombat();
    }

    /// <summary>
    /// Skips the scouted dungeon: another opponent is asked for. A found match loads the new raid;
    /// a failure goes back to the dungeon.
    /// </summary>
    public static void NextRaidClicked()
    {
        RequestPvpMatch request = new RequestPvpMatch();
        request.platform = (uint)DKConsts.Platform;
        request.evil_rating = GameManager.CurrentPlayer.elo_rating;
        request.raid_self = false;
        request.is_scheduled_raid = false;
        request.first_raid = false;
        ClientNet.SendMessageToUEP<RequestPvpMatch>(MessageType.MsgType_RequestPvpMatch, request, ClientNet.Compression.None);
    }

    /// <summary>The HUD's leave button asks first, as the back key does.</summary>
    private void OnQuitClicked()
    {
        DialogWindow.ShowQuitRaidPrompt();
    }

    /// <summary>The scoreboard's resupply button: the offer that came with the combat results.</summary>
    private void OnResupplyClicked()
    {
        if (ResupplyWindow == null || GameManager.CombatManager == null || GameManager.CombatManager.GetResupplyData() == null)
        {
            return;
        }
        ResupplyWindow.SetActive(true);
        ResupplyWindow.GetComponent<ResupplyWindow>().SetResupplyData(GameManager.CombatManager.GetCombatSummary(), GameManager.CombatManager.GetResupplyData());
        BackKeyController.PushNavigationCallback(delegate { ResupplyWindow.SetActive(false); });
    }

    /// <summary>The scoreboard's premium button: the post-combat boost with this raid's bonus.</summary>
    private void OnPremiumClicked()
    {
        if (PremiumWindow != null && GameManager.CombatManager != null && GameManager.CombatManager.GetCombatSummary() != null)
        {
            PremiumWindow.GetComponent<GetDKPremiumWindow>().SetData(GameManager.CombatManager.GetCombatSummary());
        }
    }

    public static void ResupplyAndContinueClicked()
    {
        if (Instance != null)
        {
            Instance.CachedRequestResupplyForRaidFailure = true;
        }
        ReturnToDungeon();
    }

    public static void UserPurchasedDkPremium()
    {
        if (Instance != null)
        {
            Instance.CachedPurchasePremiumForRaidFailure = true;
        }
    }

    private void CombatManager_OnCombatResults()
    {
        if (ScoreboardWindow == null)
        {
            ReturnToDungeon();
            return;
        }
        ScoreboardWindow.SetActive(true);
        BackKeyController.PushNavigationCallback(OnScoreboardClosed);
    }

    private void OnScoreboardClosed()
    {
        if (ScoreboardWindow != null)
        {
            ScoreboardWindow.SetActive(false);
        }
        ReturnToDungeon();
    }

    /// <summary>
    /// Back to the player's dungeon, once.
    /// </summary>
    private static void ReturnToDungeon()
    {
        RaidUIController instance = Instance;
        if (instance != null)
        {
            if (instance.m_returning)
            {
                return;
            }
            instance.m_returning = true;
        }
        // A replay's summary applies to that replay only.
        GameManager.ReplaySummary = null;
        GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode,
            instance != null && instance.CachedRequestResupplyForRaidFailure,
            instance != null && instance.CachedPurchasePremiumForRaidFailure);
    }
}
