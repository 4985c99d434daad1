/*
 * Shows one quest as a card that can flip, whose look follows a state derived from its view data:
 * empty slot, in progress, or complete. SetData stores the data and Refresh recomputes the state.
 * Assigning State runs OnStateChanged, which toggles the nested sub-views, colours and scale.
 * Button callbacks move the card to Abandon or Claim and notify the owner through the two Action
 * fields, while Pressable greys the card out through the disabled view. AnimateIn shows the back
 * face and plays the entry tween, and the card flips to its front when the tween ends.
 */
using System;
using UnityEngine;


public class QuestItem : MonoBehaviour
{
  #region Sub Structures
  /// <summary>
  /// Data the owner builds for each quest. Key and Rank identify the quest, and Progress against
  /// Threshold decides the card's state.
  /// </summary>
  public class ViewData
  {
    public string Key;
    public uint Rank;
    public string Title;
    public string Description;
    public string CategoryIconName;
    public uint Progress;
    public uint Threshold;

    public RewardData Reward;
  }

  [Serializable]
  private class NoneView
  {
    [SerializeField]
    public Vector3 Scale;

    public void SetActive( bool active )
    {
    }

    public void Refresh( ViewData data )
    {
    }
  }

  [Serializable]
  private class InProgressView
  {
    [SerializeField]
    GameObject Parent;

    [SerializeField]
    UILabel Progress;

    [SerializeField]
    GameObject AbandonParent;


    [SerializeField]
    public Color Border;
    [SerializeField]
    public Color Background;
    [SerializeField]
    public Vector3 Scale;

    public void SetActive( bool active )
    {
      Parent.SetActive( active );
    }

    /// <summary>
    /// Shows or hides the abandon control. Update calls this every frame while the card is in
    /// progress.
    /// </summary>
    public void SetAbandonable( bool value )
    {
      AbandonParent.SetActive( value );
    }

    public void Refresh( ViewData data )
    {
      // For example, progress 3 and threshold 5 are passed to the meter format string.
      Progress.text = StringTables.Ui[ "GENERIC_METER_FORMAT", data.Progress, data.Threshold ];
    }
  }

  [Serializable]
  private class DisabledView
  {
    [SerializeField]
    GameObject Parent;

    [SerializeField]
    Collider Collider;

    [SerializeField]
    public Vector3 Scale;

    /// <summary>
    /// While the disabled overlay is shown, the collider is off, so the card stops receiving
    /// presses.
    /// </summary>
    public void SetActive( bool active )
    {
      Parent.SetActive( active );
      Collider.enabled = !active;
    }

    public bool IsActive()
    {
      return Parent.activeSelf;
    }
  }

  [Serializable]
  private class CompleteView
  {
    [SerializeField]
    GameObject Parent;

    [SerializeField]
    public Color Border;

    [SerializeField]
    public Color Background;

    [SerializeField]
    public Vector3 Scale;

    public void SetActive( bool active )
    {
      Parent.SetActive( active );
    }
  }

  [Serializable]
  private class PayoutView
  {
    [SerializeField]
    GameObject Parent;

    [SerializeField]
    public UILabel Label;

    public void SetActive( bool active )
    {
      Parent.SetActive( active );
    }

    /// <summary>
    /// Shows the gem amount from the reward. OnStateChanged calls this only for the InProgress and
    /// Complete states.
    /// </summary>
    public void Refresh( ViewData data )
    {
      Label.text = DkUtil.FormatAmountText( data.Reward.gems );
    }
  }
  #endregion

  #region Private Serialized Fields
  [SerializeField]
  CardFlip CardFlip;

  [SerializeField]
  UITweenGroup InAnimation;

  [SerializeField]
  GameObject Parent;

  [SerializeField]
  UILabel Title;

  [SerializeField]
  UILabel Description;

  [SerializeField]
  UISprite Border;

  [SerializeField]
  UISprite Background;

  [SerializeField]
  UIImage CategoryIcon;

  [SerializeField]
  PayoutView Payout;

  [SerializeField]
  NoneView None;

  [SerializeField]
  InProgressView InProgress;

  [SerializeField]
  CompleteView Complete;

  [SerializeField]
  DisabledView Disabled;

  [SerializeField]
  GameObject DebugHackParent;
  #endregion

  #region Private Members
  /// <summary>
  /// Abandon and Claim are set only by the button callbacks and have no case in OnStateChanged, so
  /// the card keeps its previous look until the next Refresh.
  /// </summary>
  enum QuestItemState
  {
    None,
    InProgress,
    Complete,
    Abandon,
    Claim
  }

  ViewData m_data = new ViewData();
  QuestItemState m_state;
  #endregion

  #region Delegates
  public Action<QuestItem> OnAbandonQuestPressed;
  public Action<QuestItem> OnClaimQuestPressed;
  #endregion

  #region Unity Messages
  private void OnEnable()
  {
    InAnimation.Reset();
    // The callback is assigned rather than added, so enabling the card again does not stack
    // callbacks.
    InAnimation.Finished = OnInAnimationFinished;

    DebugHackParent.SetActive( false );
  }

  private void OnDisable()
  {

  }

  /// <summary>
  /// Checked every frame because whether the quest can be abandoned depends on the clock and on
  /// Pressable, and both can change without a state change.
  /// </summary>
  private void Update()
  {
    switch( State )
    {
      case QuestItemState.InProgress:
        InProgress.SetAbandonable( IsAbandonable );
        break;
    }
  }
  #endregion

  #region Button Callbacks
  /// <summary>
  /// Only an in-progress card can be abandoned. The state moves to Abandon before the owner is
  /// notified, and the click sound plays only when a listener is set.
  /// </summary>
  void OnAbandon()
  {
    if( State == QuestItemState.InProgress )
    {
      State = QuestItemState.Abandon;

      if( OnAbandonQuestPressed != null )
      {
        OnAbandonQuestPressed( this );

        AudioController.PostEvent( AudioController.Ui.Clicked, 0.0f );
      }
    }
  }

  /// <summary>
  /// Pressing a complete card moves it to Claim before notifying the owner. Presses in any other
  /// state are ignored.
  /// </summary>
  void OnPressed()
  {
    if( State == QuestItemState.Complete )
    {
      State = QuestItemState.Claim;

      if( OnClaimQuestPressed != null )
      {
        OnClaimQuestPressed( this );
      }
    }
  }
  #endregion

  #region Events Callbacks
  private void OnInAnimationFinished()
  {
    CardFlip.FlipTo( global::CardFlip.CardFace.Front );
  }
  #endregion

  #region Public Methods
  public void SetData( ViewData data )
  {
    m_data = data;

    Refresh();
  }

  public void Refresh()
  {
    // The state is reassigned even when it is unchanged, so OnStateChanged always reapplies the
    // visuals for the new data.
    State = CalculateState( m_data );

    CategoryIcon.ImageName = m_data.CategoryIconName;
    Title.text = m_data.Title;
    Description.text = m_data.Description;
  }

  /// <summary>
  /// The card starts on its back face. The tween and the sound both wait for delay, and
  /// OnInAnimationFinished then flips the card to the front.
  /// </summary>
  public void AnimateIn( float delay )
  {
    CardFlip.Face = global::CardFlip.CardFace.Back;

    InAnimation.Play( delay );

    AudioController.PostEvent( AudioController.Ui.ShowIcon, delay );
  }
  #endregion

  #region Public Properties
  public bool Pressable
  {
    get
    {
      return !Disabled.IsActive();
    }
    set
    {
      // Disabling also applies the disabled scale. Enabling leaves the scale as it is until the
      // next state change sets one.
      Disabled.SetActive( !value );

      if( !value )
      {
        SetScale( Disabled.Scale );
      }
    }
  }

  public ViewData Data
  {
    get
    {
      return m_data;
    }
  }

  public bool IsClaimable
  {
    get
    {
      return State == QuestItemState.Complete;
    }
  }

  public bool IsAbandonable
  {
    get
    {
      // Requires the card to be pressable and QuestUtils to allow abandoning at the current synced
      // time.
      return Pressable && QuestUtils.CanAbandon( SyncClock.Current );
    }
  }
  #endregion

  #region State Methods
  private void OnStateChanged( QuestItemState from, QuestItemState to )
  {
    // Each case switches off the other sub-views. The disabled view is not touched here, because
    // Pressable controls it.
    switch( to )
    {
      case QuestItemState.None:
        {
          None.Refresh( Data );
          None.SetActive( true );
          InProgress.SetActive( false );
          Complete.SetActive( false );
          Payout.SetActive( false );

          SetScale( None.Scale );
        }
        break;

      case QuestItemState.InProgress:
        {
          Complete.SetActive( false );
          InProgress.Refresh( Data );
          InProgress.SetActive( true );

          Background.color = InProgress.Background;
          Border.color = InProgress.Border;

          SetScale( InProgress.Scale );

          // The payout label is refreshed but kept hidden while the quest is in progress. It
          // becomes visible in the Complete case.
          Payout.Refresh( Data );
          Payout.SetActive( false );
          None.SetActive( false );
        }
        break;

      case QuestItemState.Complete:
        {
          InProgress.SetActive( false );
          Complete.SetActive( true );

          Background.color = Complete.Background;
          Border.color = Complete.Border;

          SetScale( Complete.Scale );

          Payout.Refresh( Data );
          Payout.SetActive( true );
          None.SetActive( false );
        }
        break;
    }
  }

  private void SetScale( Vector3 scale )
  {
    Parent.transform.localScale = scale;
  }

  private QuestItemState State
  {
    get
    {
      return m_state;
    }
    set
    {
      // Every assignment triggers OnStateChanged, even when the value equals the current state.
      QuestItemState previous = m_state;
      m_state = value;

      OnStateChanged( previous, m_state );
    }
  }

  /// <summary>
  /// No key or a zero threshold means an empty slot. Otherwise, progress below the threshold is in
  /// progress, and progress at or above it is complete. For example, 3/5 gives InProgress, 5/5 or
  /// 6/5 gives Complete, and 0/0 gives None.
  /// </summary>
  private static QuestItemState CalculateState( ViewData data )
  {
    if( string.IsNullOrEmpty( data.Key ) || data.Threshold == 0 )
    {
      return QuestItemState.None;
    }
    else if( data.Progress < data.Threshold )
    {
      return QuestItemState.InProgress;
    }

    return QuestItemState.Complete;
  }
  #endregion
}
