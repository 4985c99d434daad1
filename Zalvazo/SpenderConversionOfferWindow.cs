/*
 * Shows either the spender conversion offer or the celebration that follows it, picking texts from
 * the UI string table by state. The controller sets State before activating the window; enabling
 * then sets the strings and registers DoContinue with the back-key stack. Continuing on a new
 * offer starts the offer clock on first acknowledgement, schedules notifications, notifies the
 * server and opens the gem shop. Continuing on a celebration ends the offer, cancels
 * notifications, raises OnImpClaimed and opens the imp shop.
 */
using UnityEngine;

public class SpenderConversionOfferWindow : MonoBehaviour
{
	public enum WindowState
	{
		NEW_OFFER,
		CELEBRATION,
	}

    public UILabel Title            = null;
    public UILabel TopLine          = null;
    public UILabel BottomLine       = null;
    public UILabel Continue         = null;
    public GameObject ContinueButton;
    public PromoImp Imp;

    public event System.Action OnImpClaimed;

    private WindowState m_state;

	public WindowState State
	{
		get { return m_state; }
		set
		{
			m_state = value;
            if (Imp.ImpController != null)
            {
                // Mirrors the window state into the promo imp so it matches the window's text.
                Imp.ImpController.State = m_state == WindowState.NEW_OFFER 
                    ? PromoImpController.PromoState.NEW_OFFER 
                    : PromoImpController.PromoState.CELEBRATION;
            }
		}
	}
	
    private void OnEnable()
    {
		SetStrings();

		// Continue and the back key share DoContinue, because OnContinueClick goes through GoBack
		// rather than calling it directly.
		BackKeyController.PushNavigationCallback(DoContinue);

		if (ContinueButton != null)
		{
			UICamera.AddUIExceptionObject(ContinueButton);
		}
    }

    private void OnContinueClick()
    {
		BackKeyController.GoBack();
    }
	
    private void DoContinue()
    {
		if (ContinueButton != null)
		{
			UICamera.RemoveUIExceptionObject(ContinueButton);
		}

        if	(State == WindowState.NEW_OFFER)
        {
			if (!GameManager.CurrentPlayer.acknowledged_spender_conversion_offer)
			{
				GameManager.CurrentPlayer.acknowledged_spender_conversion_offer		= true;
				GameManager.CurrentPlayer.spender_conversion_offer_start_time		= SyncClock.Current;
				// Converts hours to milliseconds; for example, 48 h gives 172,800,000.
				GameManager.CurrentPlayer.spender_conversion_offer_duration_ms		= (long) GameManager.CoreData.spender_conversion_offer_duration_h * 3600000L;
			}

			NotificationController.ScheduleSpenderConversionOfferNotifications();
			ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_DisplayedSpenderConversionOffer, new dkprotocol.DisplayedSpenderConversionOffer(), ClientNet.Compression.None);
        }
        else
        {
			// A start time of −1 makes TryEnableOfferUI keep the offer HUD off.
			GameManager.CurrentPlayer.spender_conversion_offer_start_time = -1;
			NotificationController.CancelSpenderConversionOfferNotifications();

            // they saw the award, give them the bonus imp
            if (OnImpClaimed != null)
            {
                OnImpClaimed();
            }
        }

		// Rechecked after the player fields change, so the HUD updates before a shop opens.
		SpenderConversionOfferController.TryEnableOfferUI();
        gameObject.SetActive(false);

        if (State == WindowState.NEW_OFFER)
        {
            BuildUIController.OpenGemShopClicked();
        }
        else
        {
		    // back from the magic imp shop will bring you to the magic gem shop
            BackKeyController.PushNavigationCallback(BuildUIController.OpenGemShopClicked);
            BuildUIController.OpenImpShopClicked();
        }
    }
	
	private void SetStrings()
	{
        if	(State == WindowState.NEW_OFFER)
        {
            Title.text = StringTables.Ui["NEW_USER_CONVERSION_BUNDLE_TITLE"];
            TopLine.text = StringTables.Ui["NEW_USER_CONVERSION_BUNDLE_BODY_01", FormatTime()];
            BottomLine.text = StringTables.Ui["NEW_USER_CONVERSION_BUNDLE_BODY_02"];
			Continue.text = StringTables.Ui["DIALOG_CONTINUE"];
        }
        else
        {
            Title.text = StringTables.Ui["NEW_USER_BUNDLE_AWARD_TITLE"];
            TopLine.text = StringTables.Ui["NEW_USER_BUNDLE_AWARD_BODY_01"];
            BottomLine.text = StringTables.Ui["NEW_USER_BUNDLE_AWARD_BODY_02"];
            Continue.text = StringTables.Ui["DIALOG_YES"];
        }
	}
	
	private string FormatTime()
	{
		// The offer length is taken in seconds and split from the smallest unit up, with each part
		// prepended so the text reads hours, minutes, seconds. For example, 48 h is 172,800 s,
		// with zero seconds and minutes, so only the hours part appears; hours are not folded into
		// days.
		int time = (int) (GameManager.CoreData.spender_conversion_offer_duration_h * 3600ul);
		string formattedString = string.Empty;
		
		int secondsRound = time % 60;
		if (secondsRound > 0)
		{
			time -= secondsRound;
			formattedString = StringTables.Ui["TIMER_FORMAT_SECONDS", secondsRound] + " " + formattedString;
		}
		
		int minutes = time / 60 % 60;
		if (minutes > 0)
		{
			time -= minutes * 60;
			formattedString = StringTables.Ui["TIMER_FORMAT_MINUTES", minutes] + " " + formattedString;
		}
		
		int hours = time / 3600;
		
		if (hours > 0)
		{
			time -= hours * 3600;
			formattedString = StringTables.Ui["TIMER_FORMAT_HOURS", hours] + " " + formattedString;
		}

		// Wraps the text in colour markup through DkUtil.
		return DkUtil.EncodeTextWithColor(formattedString, "15b200");
	}
}
