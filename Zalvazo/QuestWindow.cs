/*
 * Shows the player's quests as a grid of QuestItem cards and handles claiming and abandoning them.
 * SetQuests rebuilds the grid and wires each card's callbacks. Refresh derives a window state that
 * sets the footer, the no-quests countdown and which cards can be pressed. Claiming hides the
 * window behind the reward window; once the reward is claimed, it sends the claim, drops the card
 * and shows the window again unless TriggerReset was called in between. Abandoning asks for
 * confirmation first, and QuestController events are handled only while the window is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class QuestWindow : MonoBehaviour
{
  [SerializeField]
  GameObject Parent;

  [SerializeField]
  UIGrid Items;

  [SerializeField]
  QuestItem ItemPrefab;

  [SerializeField]
  UILabel FooterLabel;


  [SerializeField]
  public RewardWindow RewardWindow;


  /// <summary>
  /// Countdown panel shown when no quests are left, displaying the time until the next daily quest.
  /// </summary>
  [Serializable]
  class NoQuestView
  {
    [SerializeField]
    GameObject Parent;

    [SerializeField]
    UILabel Label;

    public void SetActive( bool active )
    {
      Parent.SetActive( active );
    }

    public void Refresh()
    {
      // Clamped at zero so that a next-quest time already in the past never gives a negative
      // timer. At zero, the panel hides itself.
      long seconds = Math.Max( 0, QuestUtils.NextDailyQuestTime( SyncClock.Current ) - SyncClock.Current );
      Label.text = StringTables.Ui[ "QUEST_WINDOW_NO_QUESTS", DkUtil.FormatTimerTextMS( seconds, true ) ];

      SetActive( seconds > 0 );
    }

    /// <summary>
    /// Called every frame from the window's Update while the state is NoQuests, so the countdown
    /// ticks and the panel hides when the time runs out.
    /// </summary>
    public void Update()
    {
      Refresh();
    }
  }

  [SerializeField]
  NoQuestView NoQuests;


  [SerializeField]
  UITweenGroup InAnimation;

  [SerializeField]
  UITweenGroup OutAnimation;

  [SerializeField]
  float ItemAnimationDelay;

  [SerializeField]
  float TitleAnimationDelay;

  /// <summary>
  /// Cards currently shown, in grid order. RemoveItem takes claimed and abandoned cards out, so the
  /// count and the claimability checks ignore them.
  /// </summary>
  List<QuestItem> m_items = new List<QuestItem>();

  enum QuestWindowState
  {
    None,
    Abandon,
    PromptClaim,
    Claim,
    NoQuests
  }

  QuestWindowState m_state;

  /// <summary>
  /// Set by TriggerReset. When it is true at the moment a reward is claimed, the claim callback
  /// does not show or animate the window again.
  /// </summary>
  bool m_isResetting = false;

  private void OnDestroy()
  {
    QuestController.ClearPending();
  }

  private void OnEnable()
  {
    // The state starts at None so that the footer and card pressability are reset each time the
    // window opens.
    State = QuestWindowState.None;

    RegisterForEvents( true );

    InAnimation.Reset();
    OutAnimation.Reset();
  }

  private void OnDisable()
  {
    RegisterForEvents( false );

    // Quests are marked as viewed on close only when none is waiting to be claimed.
    if (!HasClaimable()) {
      QuestController.MarkAllViewed();
    }
  }

  private void Update()
  {
    if( State == QuestWindowState.NoQuests )
    {
      NoQuests.Update();
    }
  }

  #region Events
  private void OnBackButtonClicked()
  {
    // Back presses are ignored while the out animation is running, so Close is not queued twice.
    if( OutAnimation.IsRunning)
    {
      return;
    }

    AnimateOut();
  }

  private void QuestItem_OnAbandonQuest( QuestItem item )
  {
    State = QuestWindowState.Abandon;

    ShowAbandonPrompt( item );
  }

  private void QuestItem_OnClaimQuest( QuestItem item )
  {
    // Cleared here so that only a TriggerReset arriving while the reward window is open suppresses
    // reopening.
    m_isResetting = false;
    State = QuestWindowState.Claim;

    // For example, a quest with key daily and rank 2 gives the event name quest_daily_2.
    string eventName = string.Format( "quest_{0}_{1}", item.Data.Key, item.Data.Rank );

    Action callback = null;
    // Runs when the reward window reports a claim. It sends the claim, removes the card and,
    // unless a reset was triggered, shows the window again with a recomputed state and the entry
    // animation.
    callback = () => {
      QuestController.SendClaimQuest( item.Data.Key, item.Data.Rank );

      RemoveItem( item );

      if( !m_isResetting )
      {
        Parent.SetActive( true );
        Refresh();
        AnimateIn();
      }
    };

    // The window stays hidden while the reward window is shown.
    Parent.SetActive( false );
    RewardWindow.OnClaim += callback;

    RewardWindow.SetData( item.Data.Reward, eventName );
    RewardWindow.Show();
  }

  private void QuestController_OnNewQuestReceived( PlayerData.QuestInfo newQuest, List<PlayerData.QuestInfo> quests )
  {
    State = QuestWindowState.None;

    // A new quest rebuilds the whole grid from the full list and plays the entry animation again.
    SetQuests( quests );
  }

  private void QuestController_OnQuestCompleted( PlayerData.QuestInfo quest )
  {
    // Cards are matched by key and rank. A completion for a quest that is not on screen is
    // ignored.
    QuestItem item = GetItem( quest.quest_key, quest.rank );
    if( item == null )
    {
      return;
    }

    RefreshItem( item, quest );

    // The window is refreshed after the card so that a newly completed quest can switch the window
    // to PromptClaim.
    Refresh();
  }
  #endregion

  #region Public Methods
  public void SetQuests( List<PlayerData.QuestInfo> quests )
  {
    m_items.Clear();

    // PopulateGrid calls PopulateQuestListItem with a card for each quest, and that call adds the
    // card back into m_items.
    DkUtil.PopulateGrid( Items.transform, ItemPrefab, quests, PopulateQuestListItem );
    Items.Reposition();

    Refresh();
    AnimateIn();
  }

  public void TriggerReset() {
    m_isResetting = true;
  }
  #endregion

  #region Private Methods
  private void RegisterForEvents( bool register )
  {
    if( register )
    {
      QuestController.OnNewQuestReceived += QuestController_OnNewQuestReceived;
      QuestController.OnQuestCompleted += QuestController_OnQuestCompleted;
    }
    else
    {
      QuestController.OnQuestCompleted -= QuestController_OnQuestCompleted;
      QuestController.OnNewQuestReceived -= QuestController_OnNewQuestReceived;
    }
  }

  /// <summary>
  /// Recomputes the window state, then centres the grid for the number of cards that remain.
  /// </summary>
  private void Refresh()
  {
    State = CalculateState();
    DkUtil.CenterGridHorizontally( Items, m_items.Count );
  }

  private void RefreshItem( QuestItem item, PlayerData.QuestInfo data )
  {
    item.SetData( CreateItemViewData( data ) );
  }

  private void PopulateQuestListItem( QuestItem item, PlayerData.QuestInfo data, int index )
  {
    item.OnAbandonQuestPressed = QuestItem_OnAbandonQuest;
    item.OnClaimQuestPressed = QuestItem_OnClaimQuest;

    m_items.Add( item );

    RefreshItem( item, data );
  }

  private void RemoveItem( QuestItem item )
  {
    // The card is deactivated, not destroyed. It only leaves m_items.
    item.gameObject.SetActive( false );

    m_items.Remove( item );
  }

  private QuestItem GetItem( string key, uint rank )
  {
    return m_items.Find( ( QuestItem item ) => {
      return item.Data.Key == key && item.Data.Rank == rank;
    } );
  }

  private bool HasClaimable()
  {
    return m_items.Exists( ( QuestItem item ) => {
      return item.IsClaimable;
    } );
  }

  private bool HasActive()
  {
    return m_items.Count > 0;
  }

  private void AnimateIn()
  {
    int count = m_items.Count;

    // The title tween waits for all the cards. With 3 cards, TitleAnimationDelay 0.1 and
    // ItemAnimationDelay 0.15, the cards start at 0, 0.15 and 0.3 seconds, and the title starts at
    // 0.3.
    float rootDelay = count * TitleAnimationDelay;

    InAnimation.Play( rootDelay );

    for( int i = 0; i < count; i++ )
    {
      QuestItem item = m_items[ i ];

      float delay = i * ItemAnimationDelay;

      item.AnimateIn( delay );
    }
  }

  private void AnimateOut()
  {
    // Close runs when the out tween finishes and navigates back through BackKeyController.
    OutAnimation.Finished = Close;
    OutAnimation.Play( 0.0f );
  }

  private void Close()
  {
    BackKeyController.GoBack( BackKeyController.BackKeyCallbackKey.NONE );
  }

  private void ShowAbandonPrompt( QuestItem item )
  {
    // Yes sends the abandon, removes the card and refreshes the window.
    Action positiveAction = () => {
      QuestController.SendAbandonQuest( item.Data.Key, item.Data.Rank );

      RemoveItem( item );

      Refresh();
    };

    // No returns the card from Abandon to its computed state and reapplies the window state, which
    // restores pressability.
    Action negativeAction = () => {
      item.Refresh();
      Refresh();
    };

    DialogWindow.DialogButtonParams yesButton = new DialogWindow.DialogButtonParams(
      StringTables.Ui[ "DIALOG_YES" ],
      positiveAction,
      DialogWindow.YesButtonColor,
      string.Empty
    );

    DialogWindow.DialogButtonParams noButton = new DialogWindow.DialogButtonParams(
      StringTables.Ui[ "DIALOG_NO" ],
      negativeAction,
      DialogWindow.NoButtonColor,
      string.Empty
    );

    // The prompt shows the same clamped time until the next daily quest as the no-quests panel.
    long seconds = Math.Max( 0, QuestUtils.NextDailyQuestTime( SyncClock.Current ) - SyncClock.Current );

    DialogWindow.ShowModal(
        StringTables.Ui[ "DIALOG_QUEST_ABANDON_TITLE" ],
        StringTables.Ui[ "DIALOG_QUEST_ABANDON_TEXT", DkUtil.FormatTimerTextMS( seconds, false ) ],
        yesButton,
        noButton,
        false,
        null
    );

  }

  private void EnableItems( QuestWindowState state )
  {
    // Disable non-claimable items on PromptClaim.
    foreach( var item in m_items )
    {
      // In PromptClaim, only claimable cards stay pressable. In every other state, all cards are
      // pressable.
      item.Pressable = state != QuestWindowState.PromptClaim || item.IsClaimable;
    }
  }

  /// <summary>
  /// Any claimable card takes priority, an empty list gives NoQuests, and everything else gives
  /// None.
  /// </summary>
  private QuestWindowState CalculateState()
  {
    if( HasClaimable() )
    {
      return QuestWindowState.PromptClaim;
    }
    else if( m_items.Count == 0 )
    {
      return QuestWindowState.NoQuests;
    }

    return QuestWindowState.None;
  }

  private QuestWindowState State
  {
    get
    {
      return m_state;
    }
    set
    {
      m_state = value;
      OnStateChanged( m_state );
    }
  }

  private void OnStateChanged( QuestWindowState to )
  {
    switch( to )
    {
      case QuestWindowState.PromptClaim:
        FooterLabel.text = StringTables.Ui[ "QUEST_WINDOW_PROMPT_EXIT" ];

        NoQuests.SetActive( false );
        break;

      case QuestWindowState.NoQuests:
        // The panel is activated before Refresh, which hides it again if the countdown is already
        // at zero. The footer text is left as it was.
        NoQuests.SetActive( true );
        NoQuests.Refresh();
        break;

      case QuestWindowState.None:
      default:
        FooterLabel.text = StringTables.Ui[ "QUEST_WINDOW_PROMPT_EXIT" ];

        NoQuests.SetActive( false );
        break;
    }

    EnableItems( to );
  }
  #endregion

  /// <summary>
  /// Builds a card's view data from the player's quest info and the core quest data. An empty key
  /// or unknown quest returns empty data. A missing achievement or achievement rank returns data
  /// with only the header filled. In both cases Threshold stays 0, which QuestItem treats as an
  /// empty slot.
  /// </summary>
  private static QuestItem.ViewData CreateItemViewData( PlayerData.QuestInfo data )
  {
    QuestItem.ViewData result = new QuestItem.ViewData();

    if( string.IsNullOrEmpty( data.quest_key ) )
    {
      return result;
    }

    QuestData.QuestBase quest = GameManager.CoreData.Quests.GetQuest( data.quest_key );
    if( quest == null )
    {
      return result;
    }

    // Header stuff
    result.Key = data.quest_key;
    result.Rank = data.rank;
    result.Title = QuestUtils.GetQuestTitle( quest );
    result.CategoryIconName = quest.icon;

    // Meter and description.
    if( quest is QuestData.NonRepeatableQuest )
    {
      QuestData.NonRepeatableQuest nonRepeatableQuest = (QuestData.NonRepeatableQuest)quest;

      QuestData.NonRepeatableQuest.Rank rank = nonRepeatableQuest.GetRank( data.rank );

      AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievement( rank.completion_key );
      if( achievement == null )
      {
        return result;
      }

      AchievementsData.Rank achievementRank = achievement.GetRank( data.rank );
      if( achievementRank == null )
      {
        return result;
      }

      // Non-repeatable quests take their current and target values from their achievement.
      // Repeatable quests compare the player's stored progress with the rank's total.
      int current, max;
      DkUtil.GetAchievementProgress( achievement, achievementRank, 0, out current, out max );

      result.Threshold = ( uint )max;
      result.Progress = ( uint )current;
      result.Description = DkUtil.GetAchievementText( achievement, max );

      RewardData reward = new RewardData();
      reward.gems = rank.gem_reward;

      result.Reward = reward;
    }
    else if( quest is QuestData.RepeatableQuest )
    {
      QuestData.RepeatableQuest repeatableQuest = (QuestData.RepeatableQuest)quest;

      QuestData.RepeatableQuest.Rank rank = repeatableQuest.GetRank( data.rank );

      result.Threshold = rank.total_progress_needed;
      result.Progress = data.progress;

      RewardData reward = new RewardData();
      reward.gems = rank.gem_reward;

      result.Reward = reward;

      result.Description = QuestUtils.GetRepeatableQuestDescription( repeatableQuest, rank.total_progress_needed );
    }

    // If the quest is claimable, set progress to full.
    if( data.status == PlayerData.QuestInfo.Status.Complete )
    {
      // Filling the meter makes QuestItem compute Complete. For example, 7 of 10 becomes 10 of 10.
      result.Progress = result.Threshold;
    }

    return result;
  }
}
