/*
 * Gem purchase button that, for larger costs with gem notifications on, waits out a countdown
 * during which a second click cancels before the purchase runs. m_purchaseCountdownTimer holds the
 * seconds left: above zero means counting down and Refresh shows the cancel look, while zero or
 * below means idle. Update runs the countdown and calls ExecutePurchase when it ends, and
 * subscribers supply the start check and the purchase, start and cancel actions.
 */
using UnityEngine;

public class DelayedPurchaseButton : MonoBehaviour 
{
	public event System.Func<bool> OnShouldStartTimerDelegate;
	public event System.Action OnExecutePurchaseDelegate;
	public event System.Action OnClickedCancelDelegate;
	public event System.Action OnStartDelayPurchaseDelegate;

	public BuildingController building { get; set; }
	
	public UIResourceDisplay Cost;
	public UISlider PurchaseCountdown;
	public UILabel CancelLabel;
	public UISprite ButtonBackground;
	public Color NormalButtonColor;
	public Color CancelButtonColor;

	float m_purchaseCountdownTimer;

	void Start()
	{
		CancelLabel.text = StringTables.Ui["CANCEL_BUTTON"];
	}

	void OnDisable()
	{
		TryCancel();
	}
	
	void Update() 
	{
		if( m_purchaseCountdownTimer > 0 )
		{
			// The slider shows the fraction left: 1.5 s remaining of a 3 s rush timer gives 0.5.
			PurchaseCountdown.sliderValue = m_purchaseCountdownTimer / GameManager.CoreData.rush_timer_s;

			m_purchaseCountdownTimer -= Time.deltaTime;

			if( m_purchaseCountdownTimer <= 0 )
			{
				ExecutePurchase();
			}
		}
	}

	public void TryCancel()
	{
		if( m_purchaseCountdownTimer > 0 )
		{
			m_purchaseCountdownTimer = -1;
			Refresh();
		}
	}

	public void SetCost( int amount )
	{
		Cost.SetResource(ResourceMeter.Resource.Gems, amount);
	}

	public void ResetTimer()
	{
		m_purchaseCountdownTimer = 0;
	}

	public void ShowButton()
	{
		gameObject.SetActive( true );

		DisplayNormalState();
	}

	public void HideButton()
	{
		gameObject.SetActive( false );
	}

	void OnButtonClicked()
	{
		// Players without enough gems get the gems prompt, and no timer or purchase starts.
		if (GameManager.CurrentPlayer.gems < (uint) Cost.GetResource(ResourceMeter.Resource.Gems))
		{
			DialogWindow.ShowGemsPrompt();
			return;
		}

		if (OnShouldStartTimerDelegate != null && !OnShouldStartTimerDelegate())
		{
			return;
		}

		if (Cost.GetResource(ResourceMeter.Resource.Gems) < GameManager.CoreData.rush_timer_min_gems || !GameSettingsWindow.GemNotifications)
		{	// No need to show the countdown on a small amount or if the notifications are off

			ExecutePurchase();
		}
		else if (m_purchaseCountdownTimer > 0) 
		{
			// A click while counting down acts as cancel: the timer goes idle and the cancel
			// callback fires.
			m_purchaseCountdownTimer = -1;
			Refresh();

			OnClickedCancel();
		} 
		else 
		{
			// Starts a full countdown and plays the gem spend sound at the start, not when the
			// purchase executes.
			m_purchaseCountdownTimer = GameManager.CoreData.rush_timer_s;
			PurchaseCountdown.sliderValue = 1;
			
			AudioController.PostEvent(AudioController.Ui.SpendGems);
			
			Refresh();

			OnStartDelayPurchase();
		}
	}

	void OnClickedCancel()
	{
		if( OnClickedCancelDelegate != null)
		{
			AudioController.PostEvent( AudioController.Ui.CancelBuild );
			OnClickedCancelDelegate();
		}
	}

	void OnStartDelayPurchase()
	{
		if( OnStartDelayPurchaseDelegate != null)
		{
			OnStartDelayPurchaseDelegate();
		}
	}

	void ExecutePurchase()
	{
		// Deactivating triggers OnDisable. In the countdown path the timer is already at or below
		// zero, so TryCancel there does not undo the purchase.
		gameObject.SetActive( false );

		if( OnExecutePurchaseDelegate != null)
		{
			OnExecutePurchaseDelegate();
		}
	}

	void DisplayNormalState()
	{
		Cost.gameObject.SetActive(true);
		CancelLabel.gameObject.SetActive( false );
		PurchaseCountdown.gameObject.SetActive( false );
		ButtonBackground.color = NormalButtonColor;
	}

	void Refresh()
	{
		if( m_purchaseCountdownTimer > 0 )		// Counting down
		{			
			Cost.gameObject.SetActive(false);
			CancelLabel.gameObject.SetActive( true );
			PurchaseCountdown.gameObject.SetActive( true );
			ButtonBackground.color = CancelButtonColor;
		}
		else
		{
			DisplayNormalState();
		}
	}
}
