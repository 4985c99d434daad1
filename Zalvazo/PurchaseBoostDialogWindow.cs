/*
 * Modal window for buying a boost with gems, which Show opens only while in build mode. Show looks
 * up the boost and sends players who cannot afford it to the gem prompt instead. Otherwise it
 * fills the window and pushes Close as the back-key action, and HandleClose pops that action
 * before closing. Buying deducts gems locally before sending the purchase message. The shop button
 * leaves for the boost shop and pushes a back-key action that returns to whichever raid-related
 * screen was last recorded.
 */
using dkprotocol;
using UnityEngine;

public class PurchaseBoostDialogWindow : MonoBehaviour
{
  public GameObject Window;
  public UILabel BoostTitleLabel;
  public UILabel BoostDescriptionLabel;
  public UIResourceDisplay PurchaseGemDisplay;
  public UILabel ShopButtonLabel;
  public UISprite BoostIcon;

  private Boost m_boost = null;

  private void Start ()
  {
    BoostTitleLabel.text = StringTables.Ui.GetValue( "PURCHASE_BOOST_DIALOG" );
    ShopButtonLabel.text = StringTables.Ui.GetValue( "DIALOG_OPEN_SHOP_BUTTON" );
  }

  private void OnCloseButtonClicked() {
    HandleClose();
  }

  private void OnPurchaseClicked()
  {
    if( m_boost != null )
    {
      // Gems are deducted on the client right away, before the server receives the request.
      GameManager.CurrentPlayer.DeductResource( ResourceMeter.Resource.Gems, m_boost.gem_cost, m_boost.name );

      AudioController.PostEvent(AudioController.Ui.SpendGems, 0.0f);

      var packet = new PurchaseBoost();
      packet.boost_id = m_boost.id;
      ClientNet.SendMessageToUEP(MessageType.MsgType_PurchaseBoost, packet, ClientNet.Compression.None);
    }

    // Runs even when no boost is set, so the window always closes and its back-key entry is
    // removed.
    HandleClose();
  }

  private void OnShopClicked() {
    BuildUIController.OpenBoostShopClicked();

    Close();

    // Pressing back from the shop returns to the screen recorded in LastRaidState.
    BackKeyController.PushNavigationCallback(() => {
      BackToRaid();
    }, BackKeyController.BackKeyCallbackKey.NONE);
  }

  /// <summary>
  /// Clears every back-key callback before opening the target screen. The default case sets the
  /// skip flag before opening the raid screen so that raid selection is bypassed. Resetting
  /// LastRaidState to NONE afterwards keeps a later call from repeating the jump.
  /// </summary>
  private void BackToRaid() {
    BackKeyController.ClearCallbacks();

    switch (BuildUIController.LastRaidState) {
    case BuildUIController.RaidState.NONE:
      break;
    case BuildUIController.RaidState.GUILD:
      BuildUIController.OpenGuildClicked();
      break;
    case BuildUIController.RaidState.LEADERBOARD:
      BuildUIController.OpenLeaderboardClicked();
      BuildUIController.ShowFriendsView();
      break;
    case BuildUIController.RaidState.REPLAY:
      MenuUIController.ShowReplayWindow();
      break;
    default:
      RaidSelectScreen.s_skipRaidSelect = true;
      BuildUIController.OpenRaidClicked();
      break;
    }

    BuildUIController.LastRaidState = BuildUIController.RaidState.NONE;
  }

  public void Show( uint boostId )
  {
    if( !DkUtil.IsCurrentGameState<BuildModeState>() ) {
      return;
    }

    m_boost = GameManager.CoreData.GetBoost( boostId );
    if( m_boost != null )
    {
      // If the player cannot afford the boost, the gem prompt opens and this window stays hidden.
      if( GameManager.CurrentPlayer.gems < m_boost.gem_cost ) {
        DialogWindow.ShowGemsPrompt();
        return;
      }

      BoostDescriptionLabel.text = DkUtil.GetBoostDisplayName( m_boost );
      PurchaseGemDisplay.SetResource( ResourceMeter.Resource.Gems, ( int )( m_boost.gem_cost ), 0 );
      BoostIcon.spriteName = m_boost.icon;
      Window.SetActive( true );

      // Setup back button.
      BackKeyController.PushNavigationCallback(Close, BackKeyController.BackKeyCallbackKey.NONE);
    }
  }

  public void HandleClose() {
    BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);

    Close();
  }

  public void Close() {
    Window.SetActive(false);
  }
}
