/*
 * Shows one server-ranked leaderboard. Enabling the component subscribes to the static leaderboard
 * response event and requests the current leaderboard type, score type and bracket, showing a
 * loading label and hiding the lists until data arrives. ProcessData first normalizes a response:
 * it drops nameless entries, renumbers ranks and fills in own_score. SetData then keeps the
 * response only if it matches the shown board and lays out the rows through PopulateListItem and
 * CreateViewData. Row selection and the visit action come back through callbacks assigned to every
 * row.
 */
using dkprotocol;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaderboardController : MonoBehaviour
{
    // tournament support
    public uint BracketId { get; set; }
    /// <summary>
    /// Per-rank payout amounts for this list and the one below, indexed by rank minus one. A rank
    /// past a list's count gets no payout of that kind, and either list may be null.
    /// </summary>
    public List<uint> GemPayouts { get; set; }
    public List<uint> DreadstonePayouts { get; set; }

    // UI references
    public LeaderboardListItem ListItemPrefab;
    public LeaderboardSelector[] Selectors;
    public LeaderboardType LeaderboardType;
    public ScoreType ScoreType;
    public Color BackgroundColor;
    public Color AlternateBackgroundColor;
    public Color YourBackgroundColor;
    public UILabel LastUpdate;
    public UIPanel YourInfoPanel;
    public GameObject YourInfoParent;
    public UIDraggablePanel Panel;
    public UIStretch Bounds;
    public float Spacing;

    public string IconSpriteFirst;
    public string IconSpriteSecond;
    public string IconSpriteThird;

    /// <summary>
    /// Last accepted response; set only by SetData and cleared in OnDisable.
    /// </summary>
    private LeaderboardData m_data;    
    /// <summary>
    /// Inspector padding of Bounds, captured once in Awake. PopulateList derives the reduced
    /// padding from this value each time, so repeated populates do not shrink it again and again.
    /// </summary>
    private Vector2 m_defaultBoundsPadding;

    private LeaderboardListItem m_selectedItem;

    /// <summary>
    /// Static, so it outlives this component. It is set true only in OnVisitClicked, and the public
    /// setter lets other code clear it.
    /// </summary>
    private static bool m_cameFromLeaderboard = false;
    public static bool CameFromLeaderboard
    {
        get { return m_cameFromLeaderboard; }
        set { m_cameFromLeaderboard = value; }
    }

    // unity events
    private void Awake()
    {
        m_defaultBoundsPadding = Bounds.padding;
    }

    /// <summary>
    /// Subscribing happens before the request, so the response handler is already in place when
    /// SetLeaderboard sends it using the serialized LeaderboardType, ScoreType and BracketId.
    /// </summary>
    private void OnEnable()
    {
        DeselectItems();
        RegisterForEvents(true);
        SetLeaderboard(LeaderboardType, ScoreType, (uint)BracketId);
    }

    /// <summary>
    /// The event is static and holds a reference to this handler, so without unsubscribing a
    /// disabled controller would keep receiving responses.
    /// </summary>
    private void OnDisable()
    {
        RegisterForEvents(false);
        m_data = null;
    }

    // callbacks
    private void OnSelectorListClicked(bool open)
    {
        DeselectItems();
    }

    /// <summary>
    /// Switching to another score type requests a new board; clicking the score type already shown
    /// does nothing, so no duplicate request is sent.
    /// </summary>
    private void OnSelectorClick(GameObject selectorObj)
    {
        LeaderboardSelector selector = selectorObj.GetComponent<LeaderboardSelector>();
        if (selector != null)
        {
            ScoreType type = selector.ScoreType;
            if (type != ScoreType)
            {
                SetLeaderboard(LeaderboardType, type, (uint)BracketId);
            }
        }
    }

    /// <summary>
    /// ProcessData runs before the type check in SetData, so it edits every received response,
    /// including one for another board.
    /// </summary>
    private void ClientNet_OnLeaderboardResponseReceived(LeaderboardData data)
    {
        ProcessData(data);
        SetData(data);
    }

    /// <summary>
    /// Keeps at most one row selected. Clicking a different row deselects the previous one.
    /// Clicking the selected row again, or the player's own row, leaves nothing selected. The row
    /// has already toggled its own action button in its OnClick before this runs.
    /// </summary>
    private void OnItemSelected(LeaderboardListItem item)
    {
        if (m_selectedItem != null && m_selectedItem != item)
        {
            m_selectedItem.Deselect();
        }

        // don't allow YOUR item to be selected
        if (item.PlayerId == ClientNet.PlayerAccountId || item == m_selectedItem)
        {
            m_selectedItem = null;
        }
        else
        {
            m_selectedItem = item;
        }
    }

    /// <summary>
    /// Switches the game state to a dungeon visit for the row's account, then records that the
    /// visit started from the leaderboard.
    /// </summary>
    private void OnVisitClicked(LeaderboardListItem item)
    {
        VisitDungeon(item.PlayerId);
        m_cameFromLeaderboard = true;
    }

    // public methods

    /// <summary>
    /// Deselects the currently selected grid item
    /// </summary>
    public void DeselectItems()
    {
        if (m_selectedItem != null)
        {
            m_selectedItem.Deselect();
            m_selectedItem = null;
        }
    }

    // private methods
    private void RegisterForEvents(bool register)
    {
        if (register)
        {
            ClientNet.OnLeaderboardResponseReceived += ClientNet_OnLeaderboardResponseReceived;
        }
        else
        {
            ClientNet.OnLeaderboardResponseReceived -= ClientNet_OnLeaderboardResponseReceived;
        }
    }

    private void SetData(LeaderboardData data)
    {
        // Responses arrive through a shared static event, so data for another leaderboard type or
        // score type is ignored here.
        if ((data != null) && (data.leaderboard_type == LeaderboardType) && (data.score_type == ScoreType))
        {
            m_data = data;
            PopulateList(m_data);
            LastUpdate.text = StringTables.Ui["LEADERBOARD_LAST_UPDATE", DkUtil.FormatShortTimerTextMS(data.TimeSinceLastUpdateMS, 1)];
        }
    }

    /// <summary>
    /// Rebuilds both grids from processed data. The own-score grid is filled only when
    /// ShouldShowOwnScore allows it, and in that case the list bounds shrink by that row's height.
    /// </summary>
    private void PopulateList(LeaderboardData data)
    {
        if (data != null)
        {
            Panel.ResetPosition();

            bool showOwnScore = ShouldShowOwnScore(LeaderboardType);
            if (showOwnScore)
            {
                List<LeaderboardData.Score> yourScoreList = new List<LeaderboardData.Score>();
                yourScoreList.Add(data.own_score);

                DkUtil.PopulateGrid(YourInfoParent.transform, ListItemPrefab, yourScoreList, PopulateListItem);
            }
                        
            List<LeaderboardData.Score> scoreList = new List<LeaderboardData.Score>();
            scoreList.AddRange(data.top_players);

            DkUtil.PopulateGrid(Panel.transform, ListItemPrefab, scoreList, PopulateListItem);

            SetContentVisible(true, showOwnScore);

            if (showOwnScore)
            {
                Bounds myBounds = NGUIMath.CalculateRelativeWidgetBounds(YourInfoParent.transform);
                // For example, a default padding.y of 100, an own row 64 high and Spacing 4 give
                // 100 - 64 - 8 = 28.
                Bounds.padding.y = m_defaultBoundsPadding.y - myBounds.size.y - (2f * Spacing);
            }

            // Reset again once the rows exist and the bounds padding is final.
            Panel.ResetPosition();

            UIPanelStretch myPanelStretch = Panel.GetComponent<UIPanelStretch>();
            if (myPanelStretch != null)
            {
                myPanelStretch.RepositionPanelNow = true;
            }
        }
    }

    /// <summary>
    /// Places each row at x = Spacing and stacks rows downward by the prefab background height plus
    /// Spacing. With a background height of 60 and Spacing 4, index 2 lands at y = -128. Width is
    /// set after SetData because its setter resizes the row around the payout area that SetData
    /// just showed or hid.
    /// </summary>
    private void PopulateListItem(LeaderboardListItem item, LeaderboardData.Score data, int index)
    {
        LeaderboardListItem.ViewData viewData = CreateViewData(data, index);
        item.SetData(viewData);
        Vector3 pos = item.transform.localPosition;
        pos.x = Spacing;
        pos.y = index * -(ListItemPrefab.Background.transform.localScale.y + Spacing);
        item.transform.localPosition = pos;
        item.DraggablePanel = Panel;
        item.Width = Panel.panel.clipRange.z - (2f * Spacing);
        item.OnSelected = OnItemSelected;
        item.OnActionInvoked = OnVisitClicked;
    }

    /// <summary>
    /// Payout lookups use rank - 1. With GemPayouts [500, 250], rank 1 gets 500 and rank 2 gets
    /// 250. Rank 3, or the fallback rank 0, keeps the default 0, which leaves the payout hidden in
    /// the row.
    /// </summary>
    private LeaderboardListItem.ViewData CreateViewData(LeaderboardData.Score data, int index)
    {
        LeaderboardListItem.ViewData viewData = new LeaderboardListItem.ViewData();

        viewData.Id = data.accountId;
        viewData.Rank = (uint)data.rank;
        if (GemPayouts != null
            && data.rank > 0
            && data.rank <= GemPayouts.Count)
        {
            viewData.GemPayout = GemPayouts[data.rank - 1];
        }
        if (DreadstonePayouts != null
            && data.rank > 0
            && data.rank <= DreadstonePayouts.Count)
        {
            viewData.DreadstonePayout = DreadstonePayouts[data.rank - 1];
        }
        viewData.GuildIconId = data.icon;
        // Guild boards show the member count as info text; other boards show the player's guild
        // name.
        switch (LeaderboardType)
        {
            case LeaderboardType.TOP_GUILDS:
            case LeaderboardType.TOURNAMENT_GUILD:
                viewData.Name = data.name;
                viewData.InfoText = StringTables.Ui["LEADERBOARD_GUILD_MEMBER_COUNT", data.members];
                break;
            default:
                viewData.Name = data.name;
                viewData.InfoText = data.guildName;
                break;
        }
        viewData.Score = (long)data.score;
        viewData.ScoreType = ScoreType;
        viewData.RingCount = (uint)data.wins;
        // Ranks 1 to 3 get an icon sprite and standing text; other ranks leave both empty, so the
        // row shows the numeric rank instead. Only first place on a tournament guild board in a
        // STANDARD bracket gets a ring payout, and lower ranks keep RingPayout at 0.
        switch (data.rank)
        {
            case 1:
                viewData.RankIconName = IconSpriteFirst;
                viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_FIRST"];
                if (LeaderboardType == LeaderboardType.TOURNAMENT_GUILD
                    && TournamentUtil.GetBracketType(BracketId) == GuildTournamentData.BracketType.STANDARD)
                {
                    viewData.RingPayout = 1;
                }
                else
                {
                    viewData.RingPayout = 0;
                }
                break;
            case 2:
                viewData.RankIconName = IconSpriteSecond;
                viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_SECOND"];
                break;
            case 3:
                viewData.RankIconName = IconSpriteThird;
                viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_THIRD"];
                break;
            default:
                viewData.RankIconName = string.Empty;
                viewData.StandingText = string.Empty;
                break;
        }
        // The visit button is offered only on the top players board, only when the visit dungeon
        // system switch is on, and never on the player's own row.
        bool actionEnabled = (LeaderboardType == LeaderboardType.TOP_PLAYERS) &&
            DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.VISIT_DUNGEON) &&
            data.accountId != ClientNet.PlayerAccountId;
        viewData.ActionEnabled = actionEnabled;
        viewData.BackgroundColor = GetItemBackgroundColor(data, index);

        return viewData;
    }

    /// <summary>
    /// The player's own entry always uses YourBackgroundColor. Other rows alternate by index, with
    /// even indices (0, 2, ...) getting BackgroundColor.
    /// </summary>
    private Color GetItemBackgroundColor(LeaderboardData.Score data, int index)
    {
        if (LeaderboardUtil.IsYourScore(LeaderboardType, data))
        {
            return YourBackgroundColor;
        }

        return (index % 2 == 0) ? BackgroundColor : AlternateBackgroundColor;
    }

    /// <summary>
    /// Stores the new board identity, highlights the matching score type selector, shows the
    /// loading text and hides both lists, then sends the request. Rows refill when a matching
    /// response passes SetData.
    /// </summary>
    private void SetLeaderboard(LeaderboardType leaderboardType, ScoreType scoreType, uint bracketId)
    {
        LeaderboardType = leaderboardType;
        ScoreType = scoreType;
        BracketId = bracketId;

        foreach (LeaderboardSelector selector in Selectors)
        {
            if (selector != null)
            {
                if (selector.ScoreType == ScoreType)
                {
                    selector.Select();
                }
                else
                {
                    selector.Deselect();
                }
            }
        }

        LastUpdate.text = StringTables.Ui["LOADING_LOADING"];
        SetContentVisible(false, false);

        SendRequest();
    }

    private void SendRequest()
    {
        LeaderboardRequest req = new LeaderboardRequest();
        req.id = ClientNet.PlayerAccountId;
        req.leaderboard_type = LeaderboardType;
        req.score_type = ScoreType;
        req.bracket_id = BracketId;

        ClientNet.SendMessageToUEP(MessageType.MsgType_LeaderboardRequest, req, ClientNet.Compression.None);
    }

    /// <summary>
    /// Hides and shows the lists through panel alpha rather than deactivating them. The show voice
    /// line plays each time the leaderboard is made visible.
    /// </summary>
    private void SetContentVisible(bool leaderboard, bool ownScore)
    {
        if (Panel != null && Panel.panel != null)
        {
            Panel.panel.alpha = (leaderboard) ? 1f : 0f;
        }

        if (YourInfoPanel != null)
        {
            YourInfoPanel.alpha = (ownScore) ? 1f : 0f;
        }

        if (leaderboard)
        {
            AudioController.PostEvent(AudioController.Voice.LeaderboardShow, 0f);
        }
    }

    /// <summary>
    /// Normalizes a response in place. Entries with no name are removed and the rest are ranked by
    /// position, so [A, unnamed, B] becomes A rank 1 and B rank 2. If the player's entry is not
    /// among them, own_score is built from local data with rank 0, which the row shows as no rank.
    /// </summary>
    private static void ProcessData(LeaderboardData data)
    {
        LeaderboardType type = data.leaderboard_type;
        ScoreType scoreType = data.score_type;

        LeaderboardData.Score yourScore = null;
        data.top_players.RemoveAll((score) => string.IsNullOrEmpty(score.name));

        for (int i = 0; i < data.top_players.Count; i++)
        {
            LeaderboardData.Score score = data.top_players[i];
            score.rank = i + 1;
            // If several entries match, the last one becomes own_score.
            if (LeaderboardUtil.IsYourScore(type, score))
            {
                yourScore = score;
            }
        }

        // use our local data if we couldn't find our entry
        if (yourScore == null)
        {
            yourScore = new LeaderboardData.Score();

            yourScore.rank = 0;
            yourScore.score = (uint)LeaderboardUtil.GetScore(scoreType);

            if (GameManager.GuildData.IsInGuild())
            {
                yourScore.icon = GameManager.GuildData.guildIcon;
                yourScore.members = (uint)GameManager.GuildData.GetGuildSize();
                yourScore.guildName = GameManager.GuildData.guildName;
            }
            else
            {
                yourScore.icon = uint.MaxValue;
                yourScore.members = 0;
                yourScore.guildName = string.Empty;
            }

            // On guild boards the own entry is named after the guild; on player boards it is named
            // after the player's dungeon.
            if (type == LeaderboardType.TOP_GUILDS ||
                type == LeaderboardType.TOURNAMENT_GUILD)
            {
                yourScore.name = yourScore.guildName;
            }
            else
            {
                yourScore.name = GameManager.CurrentPlayer.dungeon_name;
            }

            yourScore.accountId = ClientNet.PlayerAccountId;
        }

        data.own_score = yourScore;        
    }

    /// <summary>
    /// Only the top guilds board hides the own row, and only when the player has no guild; the
    /// tournament guild board still shows it.
    /// </summary>
    private static bool ShouldShowOwnScore(LeaderboardType leaderboardType)
    {
        bool ownScore = true;

        // don't show your score on the guild board if you're not in a guild
        if (leaderboardType == LeaderboardType.TOP_GUILDS && 
            !GameManager.GuildData.IsInGuild())
        {
            ownScore = false;
        }

        return ownScore;
    }

    private static void VisitDungeon(ulong playerId)
    {
        GameStateMachine.GameState = new VisitDungeonState(playerId);
    }
}
