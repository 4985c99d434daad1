/*
 * Offers one boost for purchase during a PvP raid and shows its price, duration and whether the
 * player can afford it. Start decides whether the button is visible, subscribes to combat-start
 * and gem-change events, then InitData resolves the boost from BoostType and InitDisplay fills the
 * labels. Clicking asks for confirmation, and BuyBoost sends the purchase request and sets a
 * waiting flag. The next gem change is taken as the result of that request: the gem handler
 * unsubscribes, reveals traps for the scout boost and reports the boost data with an expiry time.
 */
using UnityEngine;

public class BoostImpulsePurchaseButton : MonoBehaviour
{
  public GameObject PurchaseButton;

  public UILabel BoostText;
  public UILabel PriceText;
  public BoostType BoostType;

  public UIResourceDisplay ResourceDisplay;

  public UILabel BoostTimeText;

  public UISprite BoostIcon;

  private uint m_gemCost = 0;
  private uint m_boostId = 0;
  private Boost m_boost = null;
  /// <summary>
  /// Set by BuyBoost. While true, the next GemsChanged event is handled as the completion of the
  /// purchase.
  /// </summary>
  private bool m_waitingForPurchaseConfirmation = false;

  /// <summary>
  /// Maps BoostType to a boost id from core data. Any other type returns early, which leaves the id
  /// at 0, the boost null and the cost at 0, so InitDisplay then shows nothing.
  /// </summary>
  private void InitData()
  {
    switch( BoostType )
    {
      case BoostType.BT_FIRST_STRIKE:
        m_boostId = GameManager.CoreData.pre_combat_first_strike_boost_id;
        break;
      case BoostType.BT_SCOUT:
        m_boostId = GameManager.CoreData.pre_combat_scouting_boost_id;
        break;
      default:
        return;
    }

    m_boost = GameManager.CoreData.Boosts.boosts.Find( b => b.id == m_boostId );
    if( m_boost != null )
    {
      m_gemCost = m_boost.gem_cost;
    }
    else
    {
      // Fixed cost used when no boost entry matches the id.
      m_gemCost = 6666;
    }
  }

  private void InitDisplay()
  {
    if( m_boost == null )
    {
      return;
    }

    if( BoostTimeText != null )
    {
      BoostTimeText.text = StringTables.Ui[ "TIMER_FORMAT_HOURS", m_boost.duration_hours ];
    }
    if( BoostText != null )
    {
      BoostText.text = StringTables.Boost[ m_boost.name ];
    }
    if( BoostIcon != null )
    {
      BoostIcon.spriteName = m_boost.icon;
    }

    ResourceDisplay.SetResource( ResourceMeter.Resource.Gems, ( int )m_boost.gem_cost, 0 );
    ResourceDisplay.SetResource( ResourceMeter.Resource.Gold, 0, 0 );
    // The gem price is drawn in the unaffordable colour when the player has fewer gems than the
    // cost, for example 40 gems against a 50-gem boost.
    ResourceDisplay.SetResourceTextColor( ResourceMeter.Resource.Gems, GameManager.CurrentPlayer.gems < m_boost.gem_cost ?
                                          UIResourceDisplay.UnaffordableColor : UIResourceDisplay.AffordableColor );
  }

  private void Start()
  {
    if( GameManager.CurrentPlayer.IsBoostActive( BoostType ) )
    {
      PurchaseButton.SetActive( false );
    }
    else
    {
      PurchaseButton.SetActive( true );
    }

    // Overrides the choice made above: outside a PvP raid, or while a PvP replay is playing, the
    // button stays hidden even when no boost is active.
    if( GameManager.CombatType != dkprotocol.CombatType.PVP_RAID || DkUtil.IsCurrentGameState<PvpReplayState>() )
    {
      PurchaseButton.SetActive( false );
    }

    if( BoostTimeText != null )
    {
      // Default one-hour text. InitDisplay overwrites it with the boost's real duration once the
      // boost is found.
      BoostTimeText.text = StringTables.Ui[ "TIMER_FORMAT_HOURS", 1 ];
    }

    // Both subscriptions are removed in CombatManager_OnCombatStart, so the offer lasts only until
    // combat begins.
    GameManager.CombatManager.OnCombatStart += CombatManager_OnCombatStart;
    GameManager.CurrentPlayer.GemsChanged += CombatManager_OnGemsChanged;

    InitData();
    InitDisplay();

    m_waitingForPurchaseConfirmation = false;
  }

  /// <summary>
  /// When combat starts, the offer is withdrawn and both subscriptions made in Start are dropped.
  /// </summary>
  void CombatManager_OnCombatStart()
  {
    PurchaseButton.SetActive( false );
    GameManager.CombatManager.OnCombatStart -= CombatManager_OnCombatStart;

    GameManager.CurrentPlayer.GemsChanged -= CombatManager_OnGemsChanged;
  }

  void CombatManager_OnGemsChanged( uint gems )
  {
    ResourceDisplay.SetResourceTextColor( ResourceMeter.Resource.Gems, GameManager.CurrentPlayer.gems < m_boost.gem_cost ?
                                          UIResourceDisplay.UnaffordableColor : UIResourceDisplay.AffordableColor );
    // Only the first gem change after BuyBoost counts. The handler unsubscribes itself so that
    // later changes are not treated as further purchases.
    if( m_waitingForPurchaseConfirmation == true )
    {
      GameManager.CurrentPlayer.GemsChanged -= CombatManager_OnGemsChanged;

      if( BoostType == BoostType.BT_SCOUT )
      {
        // The scout boost reveals every trap that is not yet revealed and runs each one's
        // selection handler.
        foreach( var building in GameManager.Layout.Buildings )
        {
          if( building.IsTrap &&
              building.IsRevealed == false )
          {
            building.IsRevealed = true;
            building.OnBuildingSelected( true );
          }
        }
      }

      // Expiry is now plus duration_hours × 3,600,000, which converts hours to milliseconds. For
      // example, a 2-hour boost adds 7,200,000.
      GameManager.CurrentPlayer.BoostDataChanged( true, m_boostId,
        ( ulong )( SyncClock.Current + ( m_boost.duration_hours * 3600 * 1000 ) ), 0 );
    }
  }

  /// <summary>
  /// The Yes/No dialog opens only when the player can pay. Yes runs BuyBoost, and No has no action,
  /// so declining just closes the dialog. Otherwise a centre-screen message is queued.
  /// </summary>
  private void OnPurchaseClicked()
  {
    if( GameManager.CurrentPlayer.gems >= m_gemCost )
    {
      var yes = new DialogWindow.DialogButtonParams( StringTables.Ui["DIALOG_YES"], BuyBoost, DialogWindow.YesButtonColor, string.Empty );
      var no = new DialogWindow.DialogButtonParams( StringTables.Ui["DIALOG_NO"], null, DialogWindow.NoButtonColor, string.Empty );
      DialogWindow.ShowModal( StringTables.Boost["WISH_TO_PURCHASE_BOOST_TITLE"],
                              StringTables.Boost["WISH_TO_PURCHASE_BOOST"],
                              yes, no, false, null );
    }
    else
    {
      CenterScreenMessage.QueueCenterMessage( StringTables.Ui.GetValue( "CANT_BUY_GEMS_IN_RAID" ), false );
    }
  }

  /// <summary>
  /// Only the combat-start handler is removed here. GemsChanged stays subscribed, so the gem change
  /// that follows the request can still complete the purchase after combat begins.
  /// </summary>
  private void BuyBoost()
  {
    PurchaseButton.SetActive( false );
    GameManager.CombatManager.OnCombatStart -= CombatManager_OnCombatStart;
    m_waitingForPurchaseConfirmation = true;

    // Send buy boost packet.
    var packet = new dkprotocol.CombatPurchaseBoost();
    packet.boost_id = m_boost.id;
    ClientNet.SendMessageToUEP( dkprotocol.MessageType.MsgType_CombatPurchaseBoost, packet, ClientNet.Compression.None );
  }

  private void Update()
  {

  }
}
