/*
 * Shows one modal dialog at a time, along with the ready-made prompts built on it. Static Show*
 * helpers fill in the title, the body text or image, and up to two buttons, then call the
 * instance's HandleShow. HandleShow lays out the window, sizes the background to the content, and
 * stores the click actions. ShowModal variants drop every waiting dialog and show at once, while
 * QueueModal variants wrap the button and close actions so that, after running, each pops the next
 * DialogQueueData. A gems resource button that meets the rush minimum, with gem notifications on,
 * first turns into a countdown with a cancel slider; Update runs it down, and only when it reaches
 * zero does HandleClose run the held purchase action. Back-key entries are pushed on show and on
 * countdown start and removed on close, and the tutorial is paused while the window is up.
 */
using System;
using System.Collections.Generic;
using dkprotocol;
using UnityEngine;

public class DialogWindow : MonoSingleton<DialogWindow> {
  /// <summary>
  /// Action run by the close button. Every show replaces it with the caller's close function or
  /// with Close, and disabling the component puts Close back.
  /// </summary>
  private Action m_closeFunction = Close;
  /// <summary>
  /// Dialogs waiting behind the visible one, oldest first. It is filled only through the QueueModal
  /// paths and drained one entry at a time by CheckQueue. Every ShowModal call empties it, and so
  /// does a disconnect.
  /// </summary>
  private List<DialogQueueData> m_dialogQueue = new List<DialogQueueData>();
  public GameObject Window;
  public UILabel Title;
  public UILabel Text;
  /// <summary>
  /// Space kept free on each side of the title. The title's line width is the background width less
  /// twice this, e.g. 600 - 2 * 20 = 560.
  /// </summary>
  public float TitlePadding = 20;
  /// <summary>
  /// Base background height to which the measured text, image or custom view height is added, e.g.
  /// 300 plus 96 of wrapped text gives 396.
  /// </summary>
  public float MinWindowHeight = 300;
  public GameObject CenterImageObject;
  public UISprite CenterImageSprite;
  public UISprite CenterImageOverlay;
  public DialogButton Button1;
  public DialogButton Button2;
  public DialogImageButton ImageButton1;
  public DialogResourceButton ResourceButton1;
  public GameObject Background;
  public GameObject CloseButton;
  public UISprite WindowBackground;
  public UISprite CloseButtonBackground;
  public UISprite CornerImage;
  // Used to cap the size of the corner icon.
  public Transform CornerImageBounds;
  /// <summary>
  /// Corner icon atlases. HandleShow switches CornerImage to whichever of the two lists the
  /// requested sprite, checking the default one first.
  /// </summary>
  public UIAtlas CornerImageDefaultAtlas;
  public UIAtlas CornerImageAlternateAtlas;
  
  // MOBILE-6673: Insufficient Combat Points
  public InsufficientCombatPointsView InsufficientCombatPointsView;
  
  /// <summary>
  /// Countdown controls shown in the center slot in place of the resource button while a gem spend
  /// can still be cancelled.
  /// </summary>
  public GameObject GemSpendCancelButton;
  public UISlider GemSpendCancelSlider;
  /// <summary>
  /// Sprite names for the gem corner icon and for the two platform game-service connect buttons.
  /// Start overwrites the two service names, so inspector values for those do not last.
  /// </summary>
  public string GemCornerImage = string.Empty;
  public string GameCenterImage = string.Empty;
  public string GameCircleImage = string.Empty;

  /// <summary>
  /// Anchors the buttons are reparented under. Left and right are used when two buttons show;
  /// center takes a lone button and also the gem cancel button.
  /// </summary>
  public Transform LeftButtonSlot;
  public Transform RightButtonSlot;
  public Transform CenterButtonSlot;

  /// <summary>
  /// Title anchors. The left slot is used when a corner image or a forced close button shares the
  /// top of the window.
  /// </summary>
  public Transform LeftTitleSlot;
  public Transform CenterTitleSlot;

  /// <summary>
  /// Optional tween group, replayed from its start every time a dialog is shown.
  /// </summary>
  public UITweenGroup RevealTweenGroup;
  
  /// <summary>
  /// Public button colors. Because they are static and writable, a change here affects every later
  /// prompt that passes them.
  /// </summary>
  public static Color YesButtonColor = new Color (85 / 255f, 156 / 255f, 16 / 255f);
  public static Color NoButtonColor = new Color(192 / 255f, 1 / 255f, 17 / 255f);
  public static Color GemButtonColor = new Color(124 / 255f, 221 / 255f, 0 / 255f);
  public static Color DefaultButtonColor = new Color (100 / 255f, 114 / 255f, 214 / 255f);
  
  /// <summary>
  /// Private copy of the default tint used by DialogButtonParams, so the default stays the same
  /// even if the public DefaultButtonColor is reassigned.
  /// </summary>
  private static Color s_defaultButtonColor = new Color (100 / 255f, 114 / 255f, 214 / 255f);

  /// <summary>
  /// Used both as the resource amount label's local scale when it stands alone and as its line
  /// width when it sits beside text.
  /// </summary>
  private static uint s_defaultFontSize = 30;

  // Flags tracking whether these prompts are currently open.
  private static bool s_cancelConfirmPromptIsShown = false;
  private static bool s_refundExceedsCapacityPromptIsShown = false;
  
  /// <summary>
  /// Actions run by the two buttons, set in HandleShow. For a timed gem spend, button1's action
  /// only starts the countdown.
  /// </summary>
  private Action m_button1Clicked;
  private Action m_button2Clicked;
  /// <summary>
  /// Seconds left on the gem-spend countdown. Any value above zero means the countdown is showing.
  /// </summary>
  private float m_gemSpendCancelTimer = 0;
  /// <summary>
  /// The real button1 action for a timed gem spend, held until the countdown ends. HandleClose
  /// clears it on every close.
  /// </summary>
  private Action m_onGemSpendTimerElapsed = null;
  /// <summary>
  /// Set to true only by Update when the countdown reaches zero, so that HandleClose then runs the
  /// held action. Any other close leaves it false, and the spend is dropped.
  /// </summary>
  private bool m_doGemTimerElapsedOnClose = false;

  /// <summary>
  /// Which parts were visible when the countdown hid them, so that StopGemSpendCancelTimer brings
  /// back only those.
  /// </summary>
  private bool m_button2Used;
  private bool m_textUsed;
  private bool m_imageUsed;

  /// <summary>
  /// Target size for fitting image-button sprites, captured in Start. It stays zero if ImageButton1
  /// or its background is missing.
  /// </summary>
  private Vector2 m_imageButtonBounds = Vector2.zero;

  private void Start () {
    // Paired with the unsubscribe in OnDestroy, so a destroyed window receives no disconnect
    // calls.
    GameStateMachine.Disconnected += OnDisconnected;

    // Set at start, so these names win over whatever the prefab holds.
    GameCenterImage = "icon_google_play";
    GameCircleImage = "icon_gamecircle";

    // Read before any sprite is assigned, because MakePixelPerfect in HandleShow later rescales
    // ButtonImage to its sprite's size.
    if (ImageButton1 != null && ImageButton1.Background != null) {
      m_imageButtonBounds = new Vector2(ImageButton1.ButtonImage.transform.localScale.x,
        ImageButton1.ButtonImage.transform.localScale.y);
    }
  }

  private void OnDestroy() {
    GameStateMachine.Disconnected -= OnDisconnected;
  }

  /*
   * If Close() is hooked up as an OnClick() event handler in the inspector, and the prefab is destroyed,
   * while the dialog is showing, it will call Close() in OnDestroy() which nulls out fields that are serialized,
   * and produces a NRE on the next Close().
   */
  private void OnDisable() {
    m_closeFunction = Close;
  }

  /// <summary>
  /// Inspector references for one button: the root object that HandleShow moves between slots and
  /// toggles, the label, and the tinted background.
  /// </summary>
  [Serializable]
  public class DialogButton {
    public GameObject Parent;
    public UILabel Text;
    public UISprite Background;
  }

  /// <summary>
  /// Button variant whose face is a sprite. HandleShow fits the sprite into m_imageButtonBounds,
  /// keeping its ratio.
  /// </summary>
  [Serializable]
  public class DialogImageButton : DialogButton {
    public UISprite ButtonImage;
  }

  /// <summary>
  /// Button variant that shows a resource icon and amount. The pair goes to CenterResourceTransform
  /// when the button has no text and to LeftResourceTransform beside the text otherwise.
  /// </summary>
  [Serializable]
  public class DialogResourceButton : DialogButton {
    public UIResourceDisplay ResourceDisplay;
    public UILabel ResourceLabel;
    public Transform LeftResourceTransform;
    public Transform CenterResourceTransform;
  }

  /// <summary>
  /// Describes one button: label, click action, tint and optional sprite. A null Clicked is
  /// allowed; the button then only closes the dialog, or in a queued dialog only advances the
  /// queue. QueueModal replaces Clicked on the object passed in, so reusing one instance for two
  /// queued dialogs wraps its action twice.
  /// </summary>
  public class DialogButtonParams {
    public Action Clicked;
    public string Text = string.Empty;
    public String ButtonImageSlice = string.Empty;

    public Color color = s_defaultButtonColor;

    /// <summary>
    /// A null color falls back to the default tint. An empty buttonImageSlice selects the plain
    /// text button rather than the image button.
    /// </summary>
    public DialogButtonParams(string text, Action clicked = null, Color? color = null, string buttonImageSlice = "") {
      Text = text;
      Clicked = clicked;
      this.color = color.HasValue ? color.Value : s_defaultButtonColor;
      ButtonImageSlice = buttonImageSlice;
    }
  }

  /// <summary>
  /// HandleShow checks for this runtime type to draw button1 as ResourceButton1. Only button1
  /// honours it; button2 is always drawn as the plain Button2.
  /// </summary>
  public class DialogResourceButtonParams : DialogButtonParams {
    public ResourceMeter.Resource ResourceType;
    public int Amount;

    /// <summary>
    /// customText goes to the label. Left null, it makes the icon and amount sit centered with no
    /// text.
    /// </summary>
    public DialogResourceButtonParams(ResourceMeter.Resource resourceType, int resourceAmount, 
                                      Action clicked, Color? color = null, string customText = null) : base(customText, clicked, color) {
      ResourceType = resourceType;
      Amount = resourceAmount;
    }
  }

  /// <summary>
  /// Snapshot of a queued dialog. HasCenterImage chooses which HandleShow overload CheckQueue
  /// replays it with: CenterImage and CenterImageOverlay are read only when it is true, and Text
  /// only when it is false. Its button and close actions are already wrapped to advance the queue.
  /// </summary>
  public class DialogQueueData {
    public string Title = string.Empty;
    public string Text = string.Empty;
    public string CenterImage = string.Empty;
    public string CenterImageOverlay = string.Empty;
    public string CornerImageSlice = string.Empty;
    public DialogButtonParams Button1Params;
    public DialogButtonParams Button2Params;
    public Action CloseFunction;
    public bool OverrideShowCloseButton;
    public bool HasCenterImage;
  }

  public static void ShowStonePrompt() {
    // One button opens the resource shop. The other has no action, so clicking it only closes the
    // dialog.
    ShowModal(StringTables.Store["STORE_NOT_ENOUGH_STONE_HEADING"],
                            StringTables.Store["STORE_NOT_ENOUGH_STONE_TEXT"],
                            new DialogButtonParams(StringTables.Ui["DIALOG_OPEN_SHOP_BUTTON"], BuildUIController.OpenResourceShopClicked),
                            new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));

    AudioController.PostEvent(AudioController.VoiceError.LowStone);
  }

  public static void ShowGoldPrompt() {
    // Same layout as the stone prompt, with the gold texts and voice line.
    ShowModal(StringTables.Store["STORE_NOT_ENOUGH_GOLD_HEADING"],
      StringTables.Store["STORE_NOT_ENOUGH_GOLD_TEXT"],
      new DialogButtonParams(StringTables.Ui["DIALOG_OPEN_SHOP_BUTTON"], BuildUIController.OpenResourceShopClicked),
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));

    AudioController.PostEvent(AudioController.VoiceError.LowGold);
  }

  public static void ShowPurchaseStonePrompt(uint stoneAmount, Action continueCallback = null) {
    // The cost is worked out once for the text and button. PurchaseStone recomputes it and
    // rechecks gems at click time, so a balance that fell in the meantime leads to the gems prompt
    // instead of a purchase.
    uint gemCost = GameManager.CoreData.GetResourceCost(stoneAmount);
    
    ShowModal(StringTables.Ui["DIALOG_PURCHASE_STONE_TITLE"],
      StringTables.Ui["DIALOG_PURCHASE_STONE_PROMPT", stoneAmount, gemCost],
      new DialogResourceButtonParams(ResourceMeter.Resource.Gems, (int) gemCost, () => {
        bool purchased = PurchaseStone(stoneAmount);

        if (purchased && continueCallback != null) {
          continueCallback();
        }
      }, GemButtonColor),
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));

    AudioController.PostEvent(AudioController.VoiceError.LowStone);
  }

  public static void ShowInsufficientDreadstonesPrompt(uint dreadstoneAmount) {
    // One-button notice with no close button and a centered title. Clicking only dismisses it.
    ShowModal(StringTables.Ui["DIALOG_INSUFFICIENT_DREADSTONES_TITLE"],
      StringTables.Ui["DIALOG_INSUFFICIENT_DREADSTONES_PROMPT", DkUtil.FormatAmountText(dreadstoneAmount)],
      new DialogButtonParams(StringTables.Ui["DIALOG_INSUFFICIENT_DREADSTONES_BUTTON"], null),
      false, null, false);

    AudioController.PostEvent(AudioController.VoiceError.LowDreadstones);
  }
  
  public static void ShowPurchaseGoldPrompt(uint goldAmount, Action continueCallback = null) {
    // Mirrors the stone prompt. PurchaseGold recomputes the cost shown here, and continueCallback
    // runs only when that call returns true.
    uint gemCost = GameManager.CoreData.GetResourceCost(goldAmount);
    
    ShowModal(StringTables.Ui["DIALOG_PURCHASE_GOLD_TITLE"],
      StringTables.Ui["DIALOG_PURCHASE_GOLD_PROMPT", goldAmount, gemCost],
      new DialogResourceButtonParams(ResourceMeter.Resource.Gems, (int)gemCost, () => {
        bool purchased = PurchaseGold(goldAmount);

        if (purchased && continueCallback != null) {
          continueCallback();
        }
      }, GemButtonColor),
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));

    AudioController.PostEvent(AudioController.VoiceError.LowGold);
  }

  public static void ShowGemsError() {
    // Plain acknowledgement, unlike ShowGemsPrompt, which offers the gem shop.
    ShowModal(StringTables.Store["STORE_NOT_ENOUGH_GEMS_HEADING"], 
      StringTables.Store["STORE_NOT_ENOUGH_GEMS_TEXT"], 
      new DialogButtonParams(StringTables.Ui["DIALOG_YES"], null), false, null, false);

    AudioController.PostEvent(AudioController.VoiceError.LowGems);
  }

  public static void ShowGemsPrompt() {
    ShowModal(StringTables.Store["STORE_NOT_ENOUGH_GEMS_HEADING"],
      StringTables.Store["STORE_NOT_ENOUGH_GEMS_TEXT"],
      new DialogButtonParams(StringTables.Ui["DIALOG_OPEN_SHOP_BUTTON"], BuildUIController.OpenGemShopClicked),
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));

    AudioController.PostEvent(AudioController.VoiceError.LowGems);
  }

  /// <summary>
  /// Reasons ShowFindRaidFailedPrompt picks its message from. Every reason ends with the same sync
  /// back to build mode.
  /// </summary>
  public enum FindMatchFailedReason {
    NoMatch,
    CaveIn,
    Online,
    DailyRaid,
    InMatch,
    ChallengeRaid,
  }

  // MOBILE-6673: Insufficient Combat Points
  public static void ShowInsufficientCombatPointsPrompt(uint pointsNeeded, Action continueCallback = null) {
    // The view is activated and given its data before ShowModalWithCustomView, because the window
    // height is measured from the view's bounds at show time. HandleClose deactivates it again.
    // continueCallback is put straight on the first button.
    string title = StringTables.Ui["DIALOG_INSUFFICIENT_COMBAT_POINTS_TITLE"];
    
    var customView = MonoSingleton<DialogWindow>.Instance.InsufficientCombatPointsView;
    customView.gameObject.SetActive(true);
    customView.SetData(pointsNeeded);
    customView.CorrectUI();
      
    ShowModalWithCustomView(title, customView.gameObject, 
      new DialogButtonParams(StringTables.Ui["DIALOG_GET_DK_PREMIUM_BUTTON"], continueCallback, GemButtonColor), 
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));

    AudioController.PostEvent(AudioController.VoiceError.LowCombat);
  }

  public static void ShowRescueCapturedImmortalPrompt(uint reviveCost, Action reviveCallback, Action revengeCallback = null) {
    // Shows nothing when the player has no last captured immortal.
    ArmyData.OwnedImmortal capturedImmortal = GameManager.CurrentPlayer.LastCapturedImmortal;
    
    if (capturedImmortal == null) {
      return;
    }

    string title = StringTables.Ui["DIALOG_CAPTURED_IMMORTAL_TITLE"];
    string reviveText = StringTables.Ui["DIALOG_CAPTURED_IMMORTAL_RESCUE"];
    string revengeText = StringTables.Ui["DIALOG_CAPTURED_IMMORTAL_REVENGE"];

    // Without a revenge callback, the dialog has only the gem rescue button; with one, revenge
    // becomes the second button. Both calls use the corner-image overloads, with the fourth string
    // as the corner slice, the fifth as the overlay over the creature sprite, and a forced close
    // button.
    if (revengeCallback == null) {
      ShowModalWithImage(title, DkUtil.GetCreatureSpriteName(capturedImmortal.immortal_type),
        new DialogResourceButtonParams(ResourceMeter.Resource.Gems, (int)reviveCost, reviveCallback, GemButtonColor, reviveText),
        "icon_imp_collection", "icon_immortal_cage", true);  
    } else {
      ShowModalWithImage(title, DkUtil.GetCreatureSpriteName(capturedImmortal.immortal_type),
        new DialogResourceButtonParams(ResourceMeter.Resource.Gems, (int)reviveCost, reviveCallback, GemButtonColor, reviveText),
        new DialogButtonParams(revengeText, revengeCallback),
        "icon_imp_collection", "icon_immortal_cage", true);      
    }  
  }

  public static void ShowAllWorkersBusyPrompt(Action continueCallback = null) {
    // Reassign opens the imp shop; the second button only closes.
    ShowModal(StringTables.Ui["BOLSTER_BUSY_TITLE"],
      StringTables.Ui["BOLSTER_BUSY_DESCRIPTION"],
      new DialogButtonParams(StringTables.Ui["BOLSTER_BUSY_REASSIGN_BUTTON"], () => {
        BuildUIController.OpenImpShopClicked();
      }),
      new DialogButtonParams(StringTables.Ui["BOLSTER_BUSY_CANCEL_BUTTON"], null));
  }

  public static void ShowRushJobPrompt(Job job, Action continueCallback = null) {
    uint cost = job.RushGems();
    string message;
    
    // Only dig and build jobs get a prompt; any other job type returns without showing anything. A
    // dig job names the tile type found at the job's position.
    if (job is DigJob) {
      string tileName = StringTables.Ui.GetValue(GameManager.Layout[job.Position].TileType.ToString());
      message = StringTables.Ui["DIALOG_ACCELERATE_DIG_JOB_PROMPT", tileName, cost];
    } else if (job is BuildJob) {
      BuildJob buildJob = (BuildJob)job;
      Building building = buildJob.Building;
      string buildingName = DkUtil.GetBuildingDisplayName(building.Type);

      // A building with tier -1 uses the build text; any other tier uses the upgrade text.
      if (building.Tier == -1) {
        message = StringTables.Ui["DIALOG_ACCELERATE_BUILD_JOB_PROMPT", buildingName, cost];
      } else {
        message = StringTables.Ui["DIALOG_ACCELERATE_UPGRADE_JOB_PROMPT", buildingName, cost];
      }
    } else {
      return;
    }
    
    ShowModal(StringTables.Ui["DIALOG_ACCELERATE_JOB_TITLE"],
      message,
      new DialogResourceButtonParams(ResourceMeter.Resource.Gems, (int) cost, 
          () => {
            // The job may have become invalid while the dialog was up, in which case the click
            // does nothing. RushGems is asked again rather than reusing cost, so a price that rose
            // meanwhile is checked against current gems.
            if (job.Valid) {
              if (job.RushGems() > GameManager.CurrentPlayer.gems) {
                ShowGemsPrompt();
              } else {
                if (continueCallback != null) {
                  // continueCallback is attached to the job's removal delegate rather than called
                  // here, so it runs when the job reports removal, not at the click.
                  job.OnJobRemovedDelegate += continueCallback;
                }
                job.Accelerate();
              }
            }
          }, 
          GemButtonColor),
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));
  }

  public static void ShowPurchaseImpPrompt(Action continueCallback = null) {
    // Shows nothing when there is no current player or the imp count is already at the core-data
    // maximum.
    if (GameManager.CurrentPlayer == null || GameManager.CurrentPlayer.num_imps >= (long) GameManager.CoreData.max_imps)
    {
      return;
    }

    // The price is looked up with the current imp count, e.g. 3 when three are owned. PurchaseImp
    // decides at click time whether the purchase happens, and continueCallback runs only if it
    // did.
    uint impCost = GameManager.CoreData.GetImpGemCost(GameManager.CurrentPlayer.num_imps);

    ShowModal(StringTables.Ui["DIALOG_BUY_IMPS_TITLE"],
      StringTables.Ui["DIALOG_BUY_IMPS_PROMPT"], 
      new DialogResourceButtonParams(ResourceMeter.Resource.Gems, (int)impCost, 
        () => {
          bool purchased = GameManager.CurrentPlayer.PurchaseImp();
          if (purchased && continueCallback != null) {
            continueCallback();
          }
        }, 
        GemButtonColor),
      new DialogButtonParams(StringTables.Ui["DIALOG_NO_BUTTON"], null));
    
    AudioController.PostEvent(AudioController.VoiceError.NoWorkers);
  }
  
  /// <summary>
  /// Lets other code see whether a cancel confirmation is up. The flag is set after that prompt
  /// shows and is cleared by every Close.
  /// </summary>
  public static bool CancelConfirmPromptIsShown {
    get { return s_cancelConfirmPromptIsShown; }
    set { s_cancelConfirmPromptIsShown = value; }
  }
  
  public static void ShowCancelConfirmPrompt(Action confirmCallback, DkUtil.CanceledJobType jobType) {
    // The refund percent comes from core data for each job type, and dreadstone jobs are fixed at
    // 100. An unknown type returns before any sound or dialog.
    uint cancelRefund = 0;
    switch (jobType) {
      case DkUtil.CanceledJobType.BUILDING:
      case DkUtil.CanceledJobType.UPGRADE:
        cancelRefund = GameManager.CoreData.cancel_building_refund_percent;
        break;
      case DkUtil.CanceledJobType.RESEARCH:
        cancelRefund = GameManager.CoreData.research_spell_refund_percent;
        break;
      case DkUtil.CanceledJobType.TRAINING:
        cancelRefund = GameManager.CoreData.train_creature_refund_percent;
        break;
      case DkUtil.CanceledJobType.DREADSTONE:
        cancelRefund = 100;
        break;
      default:
        return;
    }
    
    string title = StringTables.Ui["DIALOG_CONFIRM_CANCEL_TITLE"];
    // The prompt key is built from the enum name, e.g. RESEARCH gives
    // DIALOG_CONFIRM_CANCEL_RESEARCH_PROMPT, formatted with the percent.
    string text = StringTables.Ui["DIALOG_CONFIRM_CANCEL_" + jobType + "_PROMPT", cancelRefund ];
    string ynoButtonText = StringTables.Ui ["DIALOG_CONFIRM_CANCEL_ACCEPT"];
    string nnoButtonText = StringTables.Ui ["DIALOG_CONFIRM_CANCEL_DECLINE"];
    
    AudioController.PostEvent(AudioController.VoiceError.RefundWarn);

    // A 100 percent refund, including every dreadstone job, replaces the percentage text with the
    // short prompt.
    if (cancelRefund == 100) {
      text = StringTables.Ui["DIALOG_CONFIRM_CANCEL_PROMPT_SHORT"];
    }
    
    DialogButtonParams ynoButton = new DialogButtonParams (ynoButtonText, confirmCallback, DefaultButtonColor);
    DialogButtonParams nnoButton = new DialogButtonParams (nnoButtonText, null, NoButtonColor);

    ShowModal(title, text, ynoButton, nnoButton);
    // Set after ShowModal, so the flag becomes true only once the dialog is up; Close clears it on
    // any close path.
    CancelConfirmPromptIsShown = true;
  }
  
  public static bool RefundExceedsCapacityPromptIsShown {
    get { return s_refundExceedsCapacityPromptIsShown; }
    set { s_refundExceedsCapacityPromptIsShown = value; }
  }
  
  /// <summary>
  /// Pluralizes the resource word only for amounts above one: 1 reads singular, 2 plural, and 0
  /// also singular. The uint amount is cast to int for short formatting. Accept runs
  /// confirmCallback; decline only closes.
  /// </summary>
  public static void ShowRefundExceedsCapacityPrompt(Action confirmCallback, uint amountInExcess, ResourceMeter.Resource resourceType) {
    string title = StringTables.Ui["DIALOG_REFUND_EXCEEDS_CAPACITY_TITLE"];
    string resourceKey = DkUtil.GetResourceKey (resourceType);
    if (amountInExcess > 1) {
      DkUtil.PluralizeKey(ref resourceKey);
    }
    string text = StringTables.Ui["DIALOG_REFUND_EXCEEDS_CAPACITY_PROMPT", DkUtil.FormatShortAmountText((int)amountInExcess), StringTables.Ui[resourceKey]];
    string ynoButtonText = StringTables.Ui ["DIALOG_REFUND_EXCEEDS_CAPACITY_ACCEPT"];
    string nnoButtonText = StringTables.Ui ["DIALOG_REFUND_EXCEEDS_CAPACITY_DECLINE"];
    
    AudioController.PostEvent(AudioController.VoiceError.RefundLow);

    DialogButtonParams ynoButton = new DialogButtonParams (ynoButtonText, confirmCallback, DefaultButtonColor);
    DialogButtonParams nnoButton = new DialogButtonParams (nnoButtonText, null, NoButtonColor);
    
    ShowModal(title, text, ynoButton, nnoButton);
    RefundExceedsCapacityPromptIsShown = true;
  }
  
  /// <summary>
  /// Same title, buttons, sound and pluralizing as the refund prompt, with the harvest body. Unlike
  /// that prompt, it does not set RefundExceedsCapacityPromptIsShown.
  /// </summary>
  public static void ShowHarvestExceedsCapacityPrompt(Action continueCallback, uint amountInExcess, ResourceMeter.Resource resourceType) {
    string title = StringTables.Ui["DIALOG_REFUND_EXCEEDS_CAPACITY_TITLE"];    
    string resourceKey = DkUtil.GetResourceKey (resourceType);
    if (amountInExcess > 1) {
      DkUtil.PluralizeKey(ref resourceKey);
    }
    string text = StringTables.Ui["DIALOG_HARVEST_EXCEEDS_CAPACITY_PROMPT", DkUtil.FormatShortAmountText((int)amountInExcess), StringTables.Ui[resourceKey]];
    string ynoButtonText = StringTables.Ui ["DIALOG_REFUND_EXCEEDS_CAPACITY_ACCEPT"];
    string nnoButtonText = StringTables.Ui ["DIALOG_REFUND_EXCEEDS_CAPACITY_DECLINE"];
    
    AudioController.PostEvent(AudioController.VoiceError.RefundLow);

    DialogButtonParams ynoButton = new DialogButtonParams (ynoButtonText, continueCallback, DefaultButtonColor);
    DialogButtonParams nnoButton = new DialogButtonParams (nnoButtonText, null, NoButtonColor);

    ShowModal(title, text, ynoButton, nnoButton);
  }
  
  public static void ShowUnlockWithChallengePrompt(ChallengeData challenge, string unlockable) {
    string title = StringTables.Challenges["CHAL_REQUIREMENT_DIALOG_TITLE"];
    string text = StringTables.Challenges["CHAL_REQUIREMENT_DIALOG_BODY", DkUtil.GetChallengeDisplayName(challenge.challenge_name), unlockable];
    string yesButtonText = StringTables.Ui ["DIALOG_YES"] ;
    string noButtonText = StringTables.Ui ["DIALOG_NO"];
    // Yes requests the challenge by its name; no only closes.
    Action yesAction = () => DkUtil.RequestChallenge (challenge.challenge_name);
  
    DialogButtonParams yesButton = new DialogButtonParams (yesButtonText, yesAction, DefaultButtonColor);
    DialogButtonParams noButton = new DialogButtonParams (noButtonText, null, NoButtonColor);

    ShowModal(title, text, yesButton, noButton);
  }

  public static void ShowQuitAppPrompt() {
    DialogButtonParams yesButtonParams = null;
    DialogButtonParams noButtonParams = null;
    
    // Yes calls PlatformUtils.Quit directly from the click; no only closes.
    yesButtonParams = new DialogButtonParams(StringTables.Ui["DIALOG_YES"], PlatformUtils.Quit, YesButtonColor);
    noButtonParams = new DialogButtonParams(StringTables.Ui["DIALOG_NO"], null, NoButtonColor);
    
    ShowModal(StringTables.Ui["DIALOG_QUIT_APP_HEADING"],
      StringTables.Ui["DIALOG_QUIT_APP_TEXT"],
      yesButtonParams, noButtonParams);

    AudioController.PostEvent(AudioController.Voice.GameQuit);
  }

  public static void ShowQuitRaidPrompt() {
    // In a replay the leave-replay texts are used. Both cases quit through
    // RaidUIController.QuitClicked, and only the raid case plays the voice line.
    if (DkUtil.IsCurrentGameState<PvpReplayState>()) {
      ShowModal(StringTables.Ui["DIALOG_LEAVE_REPLAY_TITLE"],
        StringTables.Ui["DIALOG_LEAVE_REPLAY"], 
        new DialogButtonParams(StringTables.Ui["DIALOG_YES"], RaidUIController.QuitClicked, YesButtonColor),
        new DialogButtonParams(StringTables.Ui["DIALOG_NO"], null, NoButtonColor));
    } else {
      ShowModal(StringTables.Ui["DIALOG_LEAVE_RAID_TITLE"],
        StringTables.Ui["DIALOG_LEAVE_RAID"], 
        new DialogButtonParams(StringTables.Ui["DIALOG_YES"], RaidUIController.QuitClicked, YesButtonColor),
        new DialogButtonParams(StringTables.Ui["DIALOG_NO"], null, NoButtonColor));

        AudioController.PostEvent(AudioController.Voice.RaidQuit);
    }
  }

  public static void ShowGemsSocialWarningPrompt (Action buyItem) {

    // Connect reauthenticates the platform game service, with the icon chosen by device; ignore
    // runs buyItem. The button's color is passed as null, so it gets the default tint.
    ShowModal (StringTables.Store ["STORE_WARNING_HEADING"],
      StringTables.Store[SocialController.isDeviceAmazon() ? "STORE_SOCIAL_GAME_CIRCLE_WARNING_TEXT" : "STORE_SOCIAL_ANDROID_WARNING_TEXT"],
      new DialogButtonParams(StringTables.Ui ["DIALOG_CONNECT_BUTTON"], MonoSingleton<SocialController>.Instance.ReauthenticateAndroidPlatformServices, null,
        SocialController.isDeviceAmazon() ? Instance.GameCircleImage : Instance.GameCenterImage),
      new DialogButtonParams(StringTables.Ui ["DIALOG_IGNORE_BUTTON"], buyItem));

    // Runs right after the dialog is shown, whichever button is later pressed.
    MonoSingleton<SocialController>.Instance.ForceReauthenicateOnResume();
  }

  // Offers the social incentive gems for signing in to the platform's game service; connecting
  // goes through the same reauthentication as the store's social warning.
  public static void ShowSocialIncentiveFreeGemsPrompt() {
    ShowModal(StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_TITLE"],
              StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_TEXT", GameManager.CoreData.social_incentive_gem_rewards],
              new DialogButtonParams(StringTables.Ui["DIALOG_CONNECT_BUTTON"], MonoSingleton<SocialController>.Instance.ReauthenticateAndroidPlatformServices, null,
                SocialController.isDeviceAmazon() ? Instance.GameCircleImage : Instance.GameCenterImage),
              new DialogButtonParams(StringTables.Ui["DIALOG_IGNORE_BUTTON"]));
  }

  public static void ShowSocialIncentiveFreeGemsRewardPrompt() {
    // A single continue button with the gem corner icon. Passing null as button2 selects the
    // corner-image overload, which also left-aligns the title.
    ShowModal(StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_REWARD_TITLE"],
              StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_REWARD_TEXT", GameManager.CoreData.social_incentive_gem_rewards],
              new DialogButtonParams(StringTables.Ui["DIALOG_CONTINUE"]), null,
              Instance.GemCornerImage);

    AudioController.PostEvent(AudioController.Ui.BuyGems);
  }

  public static void ShowPurchaseFulfilledPrompt() {
    // Same corner-image layout as the reward prompt. The UI sound and the voice line are posted
    // together, the voice with an extra argument of 1.75f.
    ShowModal(StringTables.Ui["DIALOG_PURCHASE_COMPLETE_GEMS_TITLE"],
              StringTables.Ui["DIALOG_PURCHASE_COMPLETE_GEMS_TEXT"], 
              new DialogButtonParams(StringTables.Ui["DIALOG_CONTINUE"], null), null,
              Instance.GemCornerImage);

    AudioController.PostEvent(AudioController.Ui.BuyGems);
    AudioController.PostEvent(AudioController.Voice.BuyGems, 1.75f);
  }

  public static void ShowPurchaseCanceledPrompt(uint errorCode, uint causeErrorCode) {
    string message = StringTables.Ui["DIALOG_PURCHASE_CANCELED_TEXT"];

    // The codes are appended unless errorCode is 0 or 20003. For example, errorCode 5 with cause 7
    // gives " (5, 7)", and with cause 0 gives " (5)".
    if (errorCode != 0 && errorCode != 20003) {
      message += string.Format(" ({0}", errorCode);
      if (causeErrorCode != 0) {
        message += string.Format(", {0}", causeErrorCode);
      }
      message += ")";
    }

    ShowModal(StringTables.Ui["DIALOG_PURCHASE_CANCELED_TITLE"],
      message, 
      new DialogButtonParams(StringTables.Ui["DIALOG_YES"], null), false, null, false);
  }

  public static void ShowFindRaidFailedPrompt(FindMatchFailedReason reason = FindMatchFailedReason.NoMatch) {
    // Every case shows a notice with no buttons and no close button, so apart from the back-key
    // entry pushed on show, nothing in this window dismisses it.
    switch (reason) {
      case FindMatchFailedReason.CaveIn:
        ShowModal(StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_CAVE_IN_TITLE"],
          StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_CAVE_IN_TEXT"], null, false, null, false);
        
        AudioController.PostEvent(AudioController.VoiceError.PlayerOnline);
        break;
      case FindMatchFailedReason.Online:
        ShowModal(StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_ONLINE_TITLE"],
          StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_ONLINE_TEXT"], null, false, null, false);

        AudioController.PostEvent(AudioController.VoiceError.PlayerOnline);
        break;
      case FindMatchFailedReason.DailyRaid:
        ShowModal(StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_NOT_READY"],
          StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_NOT_READY_TEXT"], null, false, null, false);
        break;
      case FindMatchFailedReason.NoMatch:
        ShowModal(StringTables.Ui["DIALOG_CANT_RAID_NO_MATCH_TITLE"],
          StringTables.Ui["DIALOG_CANT_RAID_NO_MATCH_TEXT"], null, false, null, false);
        break;
      case FindMatchFailedReason.InMatch:
        ShowModal(StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_IN_MATCH_TITLE"],
          StringTables.Ui["DIALOG_CANT_RAID_EXCLUSIVE_IN_MATCH_TEXT"], null, false, null, false);
        AudioController.PostEvent(AudioController.VoiceError.PlayerOnline);
        break;
      case FindMatchFailedReason.ChallengeRaid:
        ShowModal(StringTables.Ui["DIALOG_CANT_RAID_CHALLENGE_TITLE"],
          StringTables.Ui["DIALOG_CANT_RAID_CHALLENGE_TEXT"], null, false, null, false);
        break;
      default:
        break;
    }

    // Runs for every reason, even one with no matching case and so no dialog. The game state
    // becomes a build-mode sync that carries RaidUIController's cached resupply and premium flags
    // when that controller exists, and false for both otherwise.
    if (MonoSingleton<RaidUIController>.Instance != null) {
      GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode, MonoSingleton<RaidUIController>.Instance.CachedRequestResupplyForRaidFailure, 
        MonoSingleton<RaidUIController>.Instance.CachedPurchasePremiumForRaidFailure);
    } else {
      GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode, false, false);
    }

    AudioController.PostEvent(AudioController.Ui.OverlayClose, 1f);
  }

  public static void Close() {
    // Static entry point for closing from buttons and the back key. It clears both prompt flags,
    // then closes the instance. It does not advance the queue; queued dialogs move on only through
    // their wrapped actions.
    if (CancelConfirmPromptIsShown) {
      CancelConfirmPromptIsShown = false;
    }
    
    if (RefundExceedsCapacityPromptIsShown) {
      RefundExceedsCapacityPromptIsShown = false;
    }
    
    MonoSingleton<DialogWindow>.Instance.HandleClose();
  }

  public static void ShowModal(string title, string text, DialogButtonParams button, 
                               bool overrideShowCloseButton = false, Action closeFunction = null, bool forceCenterTitle = false) {
    // Each ShowModal overload empties the queue before showing. A dialog shown this way drops
    // every waiting one and overwrites any visible one in place, without closing it first.
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, text, button, null, string.Empty, overrideShowCloseButton, closeFunction, forceCenterTitle);
  }

  public static void ShowModal(string title, string text, DialogButtonParams button1, DialogButtonParams button2,
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    // Two-button form with no corner image, so the title is centered unless the close button is
    // forced.
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, text, button1, button2, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void ShowModal(string title, string text, DialogButtonParams button1, DialogButtonParams button2, 
    string cornerImageSlice, bool overrideShowCloseButton = false, Action closeFunction = null) {
    // A non-empty corner slice moves the title to the left slot and shows the corner icon.
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, text, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);
  }

  public static void ShowModalWithImage(string title, string centerImage, DialogButtonParams button, 
    string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    // The image overloads go through the image HandleShow, which first lays out an empty-text
    // dialog and then replaces its height with the image's height.
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, centerImage, centerImageOverlay, button, null, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void ShowModalWithImage(string title, string centerImage, DialogButtonParams button, string cornerImageSlice, 
    string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, centerImage, centerImageOverlay, button, null, cornerImageSlice, overrideShowCloseButton, closeFunction);
  }

  public static void ShowModalWithImage(string title, string centerImage, DialogButtonParams button1, DialogButtonParams button2, 
    string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, centerImage, centerImageOverlay, button1, button2, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void ShowModalWithImage(string title, string centerImage, DialogButtonParams button1, DialogButtonParams button2, 
    string cornerImageSlice, string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, centerImage, centerImageOverlay, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);
  }
  
  // MOBILE-6673: InsufficientCombatPoints modal is the first of its kind where the content is awkwardly populated
  // into the content field due to the nature of the CombatPointsView object
  public static void ShowModalWithCustomView(string title, GameObject customView, DialogButtonParams button1, DialogButtonParams button2, 
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    // The caller must have activated and filled customView already; only its bounds are read, to
    // set the window height.
    MonoSingleton<DialogWindow>.Instance.m_dialogQueue.Clear();
    
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, customView, button1, button2, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void QueueModal(string title, string text, DialogButtonParams button, 
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    // Queue variants keep dialogs that are already waiting. They show at once only when nothing is
    // waiting and the window is hidden; otherwise they append. Their actions are wrapped to pop
    // the next queued dialog after running.
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, text, button, null, string.Empty, overrideShowCloseButton, closeFunction);
  }
  
  public static void QueueModal(string title, string text, DialogButtonParams button1, DialogButtonParams button2,
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, text, button1, button2, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void QueueModal(string title, string text, DialogButtonParams button1, DialogButtonParams button2, 
    string cornerImageSlice, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, text, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);
  }

  public static void QueueModalWithImage(string title, string centerImage, DialogButtonParams button, 
    string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    // The image queue variants record HasCenterImage, so CheckQueue replays them through the image
    // layout.
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, centerImage, centerImageOverlay, button, null, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void QueueModalWithImage(string title, string centerImage, DialogButtonParams button, string cornerImageSlice, 
    string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, centerImage, centerImageOverlay, button, null, cornerImageSlice, overrideShowCloseButton, closeFunction);
  }

  public static void QueueModalWithImage(string title, string centerImage, DialogButtonParams button1, DialogButtonParams button2, 
    string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, centerImage, centerImageOverlay, button1, button2, string.Empty, overrideShowCloseButton, closeFunction);
  }

  public static void QueueModalWithImage(string title, string centerImage, DialogButtonParams button1, DialogButtonParams button2, 
    string cornerImageSlice, string centerImageOverlay = null, bool overrideShowCloseButton = false, Action closeFunction = null) {
    MonoSingleton<DialogWindow>.Instance.HandleQueue(title, centerImage, centerImageOverlay, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);
  }

  public static bool IsShowing() {
    // Relies on Unity's GameObject truth test, so an unassigned or destroyed Window reads as not
    // showing.
    return MonoSingleton<DialogWindow>.Instance.Window && MonoSingleton<DialogWindow>.Instance.Window.activeSelf;
  }
  
  public static void CancelGemSpend() {
    // Null-checks the instance so it can be called when no window exists. It stops the countdown
    // and restores the hidden parts without closing, and the held action stays set, so pressing
    // button1 again restarts the countdown.
    if (MonoSingleton<DialogWindow>.Instance != null) {
      MonoSingleton<DialogWindow>.Instance.StopGemSpendCancelTimer();
    }
  }

  private void ShowButton(DialogButton button, DialogButtonParams buttonParams, Transform slot) {
    // Reparents the button under the chosen slot and zeroes its local position, so it sits exactly
    // on the slot.
    button.Parent.transform.parent = slot;
    button.Parent.transform.localPosition = Vector3.zero;
    button.Text.text = buttonParams.Text;
    button.Background.color = buttonParams.color;
  }

  private void ShowResourceButton(DialogResourceButton button, DialogResourceButtonParams buttonParams, Transform slot) {
    // Resets the display before setting the new resource, so nothing from a previous dialog
    // remains.
    button.Parent.transform.parent = slot;
    button.Parent.transform.localPosition = Vector3.zero;
    button.Background.color = buttonParams.color;
    button.ResourceDisplay.ResetValues ();
    button.ResourceDisplay.SetResource (buttonParams.ResourceType, buttonParams.Amount);

    // A null customText also counts as no text, so the icon and amount are centered.
    if (string.IsNullOrEmpty(buttonParams.Text)) {
      // If there is no text, put the icon and value in the center
      button.ResourceDisplay.transform.parent = button.CenterResourceTransform;

      // Zero clears the label's width limit for the centered amount, and the fixed scale sets its
      // size there.
      button.ResourceLabel.lineWidth = 0;
      button.ResourceLabel.transform.localScale = new Vector3(s_defaultFontSize, s_defaultFontSize, 1);
    }
    else {
      // If there is text, put the icon and value to the left
      button.ResourceDisplay.transform.parent = button.LeftResourceTransform;

      button.ResourceLabel.lineWidth = (int) s_defaultFontSize;
    }
    
    button.Text.text = buttonParams.Text;
    // Zeroed after reparenting, so the icon sits on whichever anchor was chosen above.
    button.ResourceDisplay.transform.localPosition = Vector3.zero;
  }

  private void HandleQueue(string title, string centerImage, string centerImageOverlay, 
    DialogButtonParams button1, DialogButtonParams button2 = null, string cornerImageSlice = "", 
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    // Wrapping changes the caller's params object in place. A null Clicked still gets an action
    // that only advances the queue.
    if (button1 != null) {
      button1.Clicked = CreateCheckQueueAction(button1.Clicked);
    }
    if (button2 != null) {
      button2.Clicked = CreateCheckQueueAction(button2.Clicked);
    }

    // A missing close function becomes Close, so the close button of a queued dialog both closes
    // it and advances the queue.
    closeFunction = CreateCheckQueueAction(closeFunction ?? Close);

    // Shows immediately only when nothing is waiting and the window is not up; anything else is
    // appended behind the visible dialog.
    if (m_dialogQueue.Count == 0 && !Window.activeInHierarchy) {
      HandleShow(title, centerImage, centerImageOverlay, button1, button2, cornerImageSlice, 
        overrideShowCloseButton, closeFunction);
    } else {
      DialogQueueData queueData = new DialogQueueData();
      queueData.Button1Params = button1;
      queueData.Button2Params = button2;
      queueData.Title = title;
      queueData.HasCenterImage = true;
      queueData.CenterImage = centerImage;
      queueData.CenterImageOverlay = centerImageOverlay;
      queueData.CornerImageSlice = cornerImageSlice;
      queueData.OverrideShowCloseButton = overrideShowCloseButton;
      queueData.CloseFunction = closeFunction;
      m_dialogQueue.Add(queueData);
    }
  }

  /// <summary>
  /// Same wrapping and show-or-append rule as the image variant. The snapshot stores Text and sets
  /// HasCenterImage to false.
  /// </summary>
  private void HandleQueue(string title, string text,
    DialogButtonParams button1, DialogButtonParams button2 = null, string cornerImageSlice = "",
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    if (button1 != null) {
      button1.Clicked = CreateCheckQueueAction(button1.Clicked);
    }
    if (button2 != null) {
      button2.Clicked = CreateCheckQueueAction(button2.Clicked);
    }

    closeFunction = CreateCheckQueueAction(closeFunction ?? Close);
    
    if (m_dialogQueue.Count == 0 && !Window.activeInHierarchy) {
      HandleShow(title, text, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);
    } else {
      DialogQueueData queueData = new DialogQueueData();
      queueData.Button1Params = button1;
      queueData.Button2Params = button2;
      queueData.Title = title;
      queueData.Text = text;
      queueData.HasCenterImage = false;
      queueData.CornerImageSlice = cornerImageSlice;
      queueData.OverrideShowCloseButton = overrideShowCloseButton;
      queueData.CloseFunction = closeFunction;
      m_dialogQueue.Add(queueData);
    }
  }

  /// <summary>
  /// Returns an action that runs buttonAction, when given, and then CheckQueue. OnButton1Clicked
  /// and OnButton2Clicked close the window before running the action, so the next dialog opens onto
  /// a closed window and stays up.
  /// </summary>
  private Action CreateCheckQueueAction(Action buttonAction) {
    Action newAction = null;

    if (buttonAction != null) {
      newAction = () => {
        buttonAction();
        CheckQueue();
      };
    } else {
      newAction = () => {
        CheckQueue();
      };
    }

    return newAction;
  }

  private void CheckQueue() {
    // Removes and shows the oldest queued dialog, using its stored flag to pick the layout; an
    // empty queue does nothing. The dialog shown was wrapped when queued, so the chain continues
    // until the queue is empty.
    if (m_dialogQueue.Count > 0) {
      DialogQueueData data = m_dialogQueue[0];
      m_dialogQueue.RemoveAt(0);
      if(data.HasCenterImage) {
        HandleShow(data.Title, data.CenterImage, data.CenterImageOverlay, data.Button1Params, 
          data.Button2Params, data.CornerImageSlice, data.OverrideShowCloseButton, data.CloseFunction);
      } else {
        HandleShow(data.Title, data.Text, data.Button1Params, 
          data.Button2Params, data.CornerImageSlice, data.OverrideShowCloseButton, data.CloseFunction);
      }
    }
  }
  
  // MOBILE-6673: Insufficient Combat Points
  private void HandleShow(string title, GameObject customView,
    DialogButtonParams button1, DialogButtonParams button2 = null, string cornerImageSlice = "",
    bool overrideShowCloseButton = false, Action closeFunction = null) {
    // Lays out with empty text first, which hides the image and sets a text-based height. The
    // height is then replaced by the custom view's measured bounds, e.g. 300 + 180 = 480.
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, string.Empty, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);

    var scaleFactor = WindowBackground.transform.localScale;
    var bounds = NGUIMath.CalculateRelativeWidgetBounds(customView.transform);
    scaleFactor.y = MinWindowHeight + bounds.size.y;
    WindowBackground.transform.localScale = scaleFactor;
  }

  private void HandleShow(string title, string centerImage, string centerImageOverlay,
    DialogButtonParams button1, DialogButtonParams button2 = null, string cornerImageSlice = "",
    bool overrideShowCloseButton = false, Action closeFunction = null) {

    // The common layout comes first with empty text, because it switches CenterImageObject off;
    // the image is switched on only afterwards.
    MonoSingleton<DialogWindow>.Instance.HandleShow(title, string.Empty, button1, button2, cornerImageSlice, overrideShowCloseButton, closeFunction);

    CenterImageSprite.spriteName = centerImage;
    // MakePixelPerfect sets each sprite's scale to its own size, and the height below is read from
    // those scales.
    CenterImageSprite.MakePixelPerfect();
    CenterImageOverlay.spriteName = centerImageOverlay;
    CenterImageOverlay.MakePixelPerfect();
    CenterImageObject.SetActive(true);
    
    var scaleFactor = WindowBackground.transform.localScale;
    // Uses the taller of sprite and overlay, times the image group's scale, e.g. sprite 128,
    // overlay 160 and group 1 give 300 + 160 = 460.
    float imageSize = Mathf.Max(CenterImageSprite.transform.localScale.y, CenterImageOverlay.transform.localScale.y) * CenterImageObject.transform.localScale.y;
    scaleFactor.y = MinWindowHeight + imageSize;
    WindowBackground.transform.localScale = scaleFactor;
  }

  private void HandleShow(string title, string text,
    DialogButtonParams button1, DialogButtonParams button2 = null, string cornerImageSlice = "",
    bool overrideShowCloseButton = false, Action closeFunction = null, bool forceCenterTitle = false) {
    // Main layout path behind every show. It places the title, wraps and measures the body to size
    // the background, then fills the buttons and shows the corner icon and close button. Last, it
    // activates the window, pauses the tutorial and pushes Close for the back key.
    Title.text = title;
    m_closeFunction = closeFunction ?? Close;
    // Width left for the title, e.g. background 600 with padding 20 gives 560.
    Title.lineWidth = Mathf.FloorToInt(WindowBackground.transform.localScale.x - TitlePadding * 2);

    // The && binds before the ||. The title is centered when there is no corner image and no
    // forced close button, or whenever forceCenterTitle is set. Only an exact empty corner slice
    // counts as no corner image.
    if (cornerImageSlice == string.Empty && !overrideShowCloseButton || forceCenterTitle) {
      Title.transform.parent = CenterTitleSlot;
      Title.pivot = UIWidget.Pivot.Center;
    } else {
      Title.transform.parent = LeftTitleSlot;
      Title.pivot = UIWidget.Pivot.Left;

      if (overrideShowCloseButton) {
        // The left-aligned title shares the top row with the close button, so its width shrinks by
        // the button's width, e.g. 560 - 60 = 500.
        Title.lineWidth -= Mathf.FloorToInt(CloseButtonBackground.transform.localScale.x);
      }
    }

    Title.transform.localPosition = Vector3.zero;

    // The wrap width is converted to font units by dividing by the label's scale, e.g. 480 / 24 =
    // 20.
    Text.text = Text.font.WrapText(text, Text.lineWidth / Text.transform.localScale.x,
      Text.maxLineCount, Text.supportEncoding, Text.symbolStyle);
    // The image starts hidden here; the image layout switches it on after this call returns.
    CenterImageObject.SetActive(false);

    var scaleFactor = WindowBackground.transform.localScale;
    Vector2 textSize = Text.font.CalculatePrintedSize(Text.text, Text.supportEncoding, Text.symbolStyle);
    // Only the height follows the text: a printed height of 4 at scale 24 adds 96 to
    // MinWindowHeight. The width is kept.
    scaleFactor.y = MinWindowHeight + textSize.y * Text.transform.localScale.y;
    WindowBackground.transform.localScale = scaleFactor;

    if (button1 != null) {
      // A single button takes the center slot; with a second one, button1 goes left and button2
      // right.
      Transform slot = button2 != null ? LeftButtonSlot : CenterButtonSlot;
      DialogButton buttonObject;

      if (button1 is DialogResourceButtonParams) {
        // Resource button
        DialogResourceButtonParams params1 = (DialogResourceButtonParams)button1;
        buttonObject = ResourceButton1;
        ShowResourceButton((DialogResourceButton)buttonObject, params1, slot);

        // Only ask for timer cancels if paying gems, the cost is above a minimum and gem notifications are on
        if (params1.ResourceType == ResourceMeter.Resource.Gems && 
            params1.Amount >= GameManager.CoreData.rush_timer_min_gems && 
            GameSettingsWindow.GemNotifications) {
          // Button1 then only starts the countdown, and the real action is held until it runs out.
          // Resetting the flag stops a plain close from running the held action.
          m_button1Clicked = () => StartGemSpendCancelTimer ();
          m_onGemSpendTimerElapsed = button1.Clicked;
          m_doGemTimerElapsedOnClose = false;
        } else {
          // Below the minimum, when not paying gems, or with notifications off, the resource
          // button acts at once like a plain button.
          m_button1Clicked = button1.Clicked;
        }
      } else {
        // Simple button
        if (string.IsNullOrEmpty(button1.ButtonImageSlice)) {
          buttonObject = Button1;
        } else {
          buttonObject = ImageButton1;
          ImageButton1.ButtonImage.spriteName = button1.ButtonImageSlice;
          ImageButton1.ButtonImage.MakePixelPerfect();
          
          DkUtil.FitKeepingRatio (ImageButton1.ButtonImage.transform, m_imageButtonBounds);
        }
        
        ShowButton(buttonObject, button1, slot);
        m_button1Clicked = button1.Clicked;
      }

      // Show correct button object(s), hide the others
      Button1.Parent.SetActive(Button1 == buttonObject);
      ImageButton1.Parent.SetActive(ImageButton1 == buttonObject);
      ResourceButton1.Parent.SetActive(ResourceButton1 == buttonObject);
    } else {
      // With no button1, all three button1 objects are hidden and its action is cleared.
      Button1.Parent.SetActive(false);
      m_button1Clicked = null;

      ResourceButton1.Parent.SetActive(false);
      ImageButton1.Parent.SetActive(false);
    }

    // Button2 is always the plain button in the right slot, whatever params type is passed.
    if (button2 != null) {
      Button2.Parent.SetActive(true);
      ShowButton(Button2, button2, RightButtonSlot);
      m_button2Clicked = button2.Clicked;
    } else {
      Button2.Parent.SetActive(false);
      m_button2Clicked = null;
    }

    Background.SetActive(true);
    // The close button shows only when overrideShowCloseButton is set, and it then runs
    // m_closeFunction.
    CloseButton.SetActive(overrideShowCloseButton);
    
    // The icon is turned on for any slice value other than the empty string.
    CornerImage.gameObject.SetActive(cornerImageSlice != string.Empty);
    if (CornerImage.gameObject.activeSelf) {
      // determine from what atlas to load the icon
      if(CornerImage.atlas != CornerImageDefaultAtlas && CornerImageDefaultAtlas.GetListOfSprites().Contains(cornerImageSlice)) {
        CornerImage.atlas = CornerImageDefaultAtlas;
      }
      else if(CornerImage.atlas != CornerImageAlternateAtlas && CornerImageAlternateAtlas.GetListOfSprites().Contains(cornerImageSlice))
      {
        CornerImage.atlas = CornerImageAlternateAtlas;
      }
      CornerImage.spriteName = cornerImageSlice;
      CornerImage.MakePixelPerfect();   

      // Fit to its new bounds:
      DkUtil.FitKeepingRatio(CornerImage.transform, (Vector2)CornerImageBounds.localScale);
    }

    // The window comes on only after layout is done. The pushed Close entry lets the back key
    // close the dialog, and HandleClose removes the last such entry.
    TutorialController.PauseTutorial();
    Window.SetActive(true);
    BackKeyController.PushNavigationCallback(Close, BackKeyController.BackKeyCallbackKey.DIALOG_WINDOW_CLOSE);

    // Do reveal tweening if Tween Group is defined
    if(RevealTweenGroup != null) {
      RevealTweenGroup.Play(0f);
    }
  }

  /// <summary>
  /// Shared close. It cancels a running countdown without its purchase, hides the custom view and
  /// the window, and pops the back-key entry. It runs the held gem action only when the countdown
  /// ran out, then resumes the tutorial.
  /// </summary>
  private void HandleClose() {
    // A countdown still running at close was not allowed to finish, so its back-key entry is
    // removed here and the held action is dropped below.
    if (IsGemSpendTimerShowing) {
      BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.DIALOG_WINDOW_TIMER_CANCEL);
      StopGemSpendCancelTimer();
    }

    // MOBILE-6673: Hide the custom view when the dialog closes
    if (this.InsufficientCombatPointsView != null)
      this.InsufficientCombatPointsView.gameObject.SetActive(false);

    Window.SetActive(false);
    BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.DIALOG_WINDOW_CLOSE);

    // Save locally, get rid of current reference, or else the below code on the delegate leaves the timer running.
    bool doGemTimerCallback = m_doGemTimerElapsedOnClose;
    Action timerCallback = m_onGemSpendTimerElapsed;
    m_doGemTimerElapsedOnClose = false;
    m_onGemSpendTimerElapsed = null;

    // Reached with the flag set only through Update's timeout; closing by the cancel button, the
    // close button or the back key leaves it false.
    if (doGemTimerCallback && timerCallback != null) 
      timerCallback();

    TutorialController.ResumeTutorial();
  }

  /// <summary>
  /// Drives the countdown once per frame while it shows. The slider tracks the remaining fraction,
  /// e.g. 2 of 5 seconds gives 0.4.
  /// </summary>
  private void Update() {
    if (IsGemSpendTimerShowing) {
      m_gemSpendCancelTimer -= Time.deltaTime;
      
      if (m_gemSpendCancelTimer <= 0) {
        // The timer-cancel entry is removed here, because once StopGemSpendCancelTimer zeroes the
        // timer, HandleClose no longer sees a running countdown and will not remove it.
        BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.DIALOG_WINDOW_TIMER_CANCEL);

        // Handle close first to reset window settings before calling the timer callback.
        // Otherwise, button timeout deletes queue resets.
        m_doGemTimerElapsedOnClose = true;
        StopGemSpendCancelTimer();
        Close();
      } else {
        GemSpendCancelSlider.sliderValue = m_gemSpendCancelTimer / GameManager.CoreData.rush_timer_s;
      }
    }
  }

  private void OnDisconnected() {
    // Closes any visible dialog and drops the waiting ones, so none queued before the disconnect
    // appear later.
    Close();

    // Clear dialog queue.
    m_dialogQueue.Clear();
  }

  private void OnCloseButtonClicked() {
    // Hooked to the close button. It runs whatever HandleShow stored, which is Close unless the
    // caller supplied another function; in that case, that function alone decides whether the
    // window closes.
    m_closeFunction();
  }

  /// <summary>
  /// While a timed gem action is held, the window stays open and m_button1Clicked only starts the
  /// countdown.
  /// </summary>
  private void OnButton1Clicked() {
    // If timer present, handle this on timer end. Don't remove listener!
    if (m_onGemSpendTimerElapsed == null)
      Close();

    // Runs after Close, so an action that opens another dialog is not hidden by this click's
    // close.
    if (m_button1Clicked != null) 
      m_button1Clicked();
  }

  private void OnButton2Clicked() {
    // Always closes first, then runs button2's action, for the same reason as button1.
    Close();

    if (m_button2Clicked != null) 
      m_button2Clicked();
  }

  private void OnSpendGemsCancelClicked() {
    // Cancel goes through BackKeyController under the timer key that StartGemSpendCancelTimer
    // pushed with CancelGemSpend, so the back key and this button share one route.
    BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.DIALOG_WINDOW_TIMER_CANCEL);
  }

  private static bool PurchaseGold(uint goldAmount) {
    // Returns false without sending anything when there is no player. It also returns false when
    // gems fall short, after showing the gem shop prompt.
    if (GameManager.CurrentPlayer == null) {
      return false;
    }

    uint gemCost = GameManager.CoreData.GetResourceCost(goldAmount);
    if (gemCost > GameManager.CurrentPlayer.gems) {
      ShowGemsPrompt();
      return false;
    }

    // On success the purchase message is sent, and the gem and gold balances are changed locally
    // right away, without waiting for a reply.
    var msg = new dkprotocol.PurchaseGold();
    msg.amount = goldAmount;
    ClientNet.SendMessageToUEP(MessageType.MsgType_PurchaseGold, msg, ClientNet.Compression.None);

    GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, gemCost, "to_gold");
    GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gold, goldAmount, "from_gems");
    return true;
  }

  private static bool PurchaseStone(uint stoneAmount) {
    // Same flow as PurchaseGold, with stone in place of gold.
    if (GameManager.CurrentPlayer == null) {
      return false;
    }

    uint gemCost = GameManager.CoreData.GetResourceCost(stoneAmount);
    if (gemCost > GameManager.CurrentPlayer.gems) {
      ShowGemsPrompt();
      return false;
    }

    var msg = new dkprotocol.PurchaseStone();
    msg.amount = stoneAmount;
    ClientNet.SendMessageToUEP(MessageType.MsgType_PurchaseStone, msg, ClientNet.Compression.None);

    GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, gemCost, "to_stone");
    GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Stone, stoneAmount, "from_gems");
    return true;
  }

  /// <summary>
  /// Turns the dialog into a countdown. It resets the timer to the configured length, puts the
  /// cancel button and a full slider in the center slot, and hides the resource button. Button2,
  /// the text and the image are hidden too when visible, recording which to restore.
  /// </summary>
  private void StartGemSpendCancelTimer() {
    // Window isn't active, so this could have come from a duplicate call. Ignore.
    if (!Window.activeInHierarchy)
      return;

    // Player doesn't have enough gems for the action. Should not happen, but some server messages take a
    // while to get here (such as accepting challenges), so this is a redundant check to prevent
    // inconsistencies in these cases.
    if (ResourceButton1.ResourceDisplay.GetResource(ResourceMeter.Resource.Gems) > GameManager.CurrentPlayer.gems) {
      Close();

      ShowGemsPrompt();
      return;
    }

    // A positive value here is what IsGemSpendTimerShowing and Update key off.
    m_gemSpendCancelTimer = GameManager.CoreData.rush_timer_s;
    GemSpendCancelButton.transform.parent = CenterButtonSlot;
    GemSpendCancelButton.transform.localPosition = Vector3.zero;
    GemSpendCancelSlider.gameObject.SetActive(true);
    GemSpendCancelSlider.sliderValue = 1;
    GemSpendCancelButton.gameObject.SetActive(true);
    ResourceButton1.Parent.SetActive(false);

    m_button2Used = Button2.Parent.activeSelf;
    if (m_button2Used) {
      Button2.Parent.SetActive(false);
    }

    m_textUsed = Text.gameObject.activeSelf;
    if (m_textUsed) {
      Text.gameObject.SetActive(false);
    }

    m_imageUsed = CenterImageObject.activeSelf;
    if (m_imageUsed) {
      CenterImageObject.SetActive(false);
    }

    // Need to attach callback, because when the timer runs out we need to remove it, not cancel it.
    BackKeyController.PushNavigationCallback(CancelGemSpend, BackKeyController.BackKeyCallbackKey.DIALOG_WINDOW_TIMER_CANCEL);
  }

  private void StopGemSpendCancelTimer() {
    // Zeroing the timer ends IsGemSpendTimerShowing. The resource button always comes back; the
    // other parts come back only if the countdown hid them.
    m_gemSpendCancelTimer = 0;
    GemSpendCancelSlider.gameObject.SetActive(false);
    GemSpendCancelButton.gameObject.SetActive(false);
    ResourceButton1.Parent.SetActive(true);

    if (m_button2Used) {
      Button2.Parent.SetActive(true);
    }

    if (m_textUsed) {
      Text.gameObject.SetActive(true);
    }

    if (m_imageUsed) {
      CenterImageObject.SetActive(true);
    }
  }

  /// <summary>
  /// The remaining time doubles as the running flag, so there is no separate state to keep in step
  /// with it.
  /// </summary>
  private bool IsGemSpendTimerShowing {
    get { return m_gemSpendCancelTimer > 0; }
  }
}
