/*
 * Lets the player choose an amount of gold to donate toward guild perks and sends it to the
 * server. OnEnable derives the two step sizes from the smaller of
 * GuildWindowPerksView.TotalGoldToUnlock and the player's MaxGold, then resets the amount to zero.
 * The step buttons are pressed through InputAccelerator, and Awake points
 * ActionButton.ActionHandler at HandleAction. HandleAction changes the amount and hands it to
 * SetAmount, which clamps it and refreshes the label, slider and buttons. DoSubmit hides the
 * controls, sends the request and arms a timeout. Either the response or that timeout ends in
 * PerksView.CloseDonateDialog with a status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dkprotocol;

public class DonateDialog : MonoBehaviour
{
	/// <summary>
	/// Fraction of the gold range that OnEnable takes as the small step, here 0.5%.
	/// </summary>
	const    float c_SMALL_INCR_PERCENT = 0.005f;
	const   float c_LARGE_INCR_PERCENT = 0.01f;
	/// <summary>
	/// Steps are rounded down to a multiple of this and never fall below it. This also keeps the
	/// modulo in HandleAction from ever dividing by zero.
	/// </summary>
	const            int c_MIN_INCR_INTERVAL = 100;
	/// <summary>
	/// Seconds to wait for the donate response before OnServerResponseTimeout closes the dialog
	/// with GENERAL_ERROR.
	/// </summary>
	const          float c_SERVER_TIMEOUT = 5.0f;
	/// <summary>
	/// Delay in seconds before CloseDialog hands the result to PerksView.
	/// </summary>
	const          float c_TRANSITION_TIME = 0.5f;

	public GuildWindowPerksView PerksView;
	public UILabel Prompt;
	public UILabel Amount;
	public ResourceMeter PlayerGoldMeter;
	public GameObject LevelUpVFX;
	public GameObject CloseButton;

	public ClickAndHold.ActionButton FastDecrementButton;
	public ClickAndHold.ActionButton DecrementButton;
	public ClickAndHold.ActionButton IncrementButton;
	public ClickAndHold.ActionButton FastIncrementButton;
	public ClickAndHold.ActionButton DonateButton;
	public ClickAndHold.ActionButton CancelButton;

	public Color DefaultButtonColor;
	public Color DisabledButtonColor;

	public ClickAndHold InputAccelerator;
	public UISlider ShadowSlider;

	/// <summary>
	/// Position of the level-up effect relative to ShadowSlider's GameObject.
	/// </summary>
	static readonly   Vector3 c_VFX_OFFSET    = new Vector3(450,  -25,  -10);

	int          m_smallIncrement;
	int          m_largeIncrement;
	GameObject   m_vfx;
	/// <summary>
	/// Backing store for DonateAmout, kept within 0..MaxGold by its setter.
	/// </summary>
	uint         m_donateAmount;
	/// <summary>
	/// Perks level at the moment the dialog opened. CloseAfterAnimation compares against it to
	/// decide whether the level-up effect plays.
	/// </summary>
	int          m_cachedPerksLevel;

	void Awake()
	{
		// These are static members of ActionButton, so they apply to every ActionButton. The
		// response subscription below is undone in OnDestroy.
		ClickAndHold.ActionButton.ActionHandler = HandleAction;
		ClickAndHold.ActionButton.DefaultButtonColor = DefaultButtonColor;
		ClickAndHold.ActionButton.DisabledButtonColor = DisabledButtonColor;
		GuildController.GuildDonateGoldResponseReceived += OnServerResponseReceived;
	}

	void OnEnable()
	{
		float maxGold = Mathf.Min(GuildWindowPerksView.TotalGoldToUnlock, GameManager.CurrentPlayer.MaxGold);
		// Rounds 0.5% of the range down to a multiple of 100, with a floor of 100. For 1,000,000
		// the step is 5000. For 50,000 it is 250 − 50 = 200. For 10,000 it is 50 − 50 = 0, raised
		// to 100.
		m_smallIncrement = (int) Mathf.Max((maxGold * c_SMALL_INCR_PERCENT) - ((maxGold * c_SMALL_INCR_PERCENT) % c_MIN_INCR_INTERVAL), c_MIN_INCR_INTERVAL);
		// Mathf.CeilToInt(2.0f) is 2, so the large step is always twice the small one.
		m_largeIncrement = m_smallIncrement * Mathf.CeilToInt(2.0f);
		m_cachedPerksLevel = GameManager.CoreData.GuildPerks.GuildPerksLevel;
		EnableDialog(true);
		SetAmount(0);
	}

	void OnDisable()
	{
		// Drops a pending close coroutine and the server timeout so neither fires after the dialog
		// is hidden.
		StopAllCoroutines();
		CancelInvoke();

		if (m_vfx != null)
		{
			EffectController.Stop(m_vfx);
			m_vfx = null;
		}
	}

	void OnDestroy()
	{
		GuildController.GuildDonateGoldResponseReceived -= OnServerResponseReceived;
	}

	void OnFastDecrementPress()
	{
		InputAccelerator.DoPress(FastDecrementButton);
	}

	void OnDecrementPress()
	{
		InputAccelerator.DoPress(DecrementButton);
	}

	void OnIncrementPress()
	{
		InputAccelerator.DoPress(IncrementButton);
	}

	void OnFastIncrementPress()
	{
		InputAccelerator.DoPress(FastIncrementButton);
	}

	void OnRelease()
	{
		InputAccelerator.DoRelease();
	}

	void OnConfirmClicked()
	{
		DoSubmit();
	}

	void OnZeroClick()
	{
		HandleAction(ClickAndHold.ActionButton.Functionality.ZERO);
	}

	void OnMaxClick()
	{
		HandleAction(ClickAndHold.ActionButton.Functionality.MAX);
	}

	/// <summary>
	/// ZERO and MAX jump to the ends. Decrements snap down to the previous multiple of the step.
	/// Increments add a step but stop at GoldNeeded. Every result passes through SetAmount and its
	/// clamp.
	/// </summary>
	void HandleAction(ClickAndHold.ActionButton.Functionality action)
	{
		switch (action)
		{
			case ClickAndHold.ActionButton.Functionality.ZERO:
				SetAmount(0);
				break;
			case ClickAndHold.ActionButton.Functionality.FAST_DECREMENT:
				// If the amount is off a multiple of the large step, it snaps down to that
				// multiple; otherwise it drops one full step. With a large step of 1000, 1500
				// becomes 1000 and 1000 becomes 0. A negative result is clamped to 0 by the
				// setter.
				int a = DonateAmout % m_largeIncrement;
				SetAmount(DonateAmout - (a == 0 ? m_largeIncrement : a));
				break;
			case ClickAndHold.ActionButton.Functionality.DECREMENT:
				var b = DonateAmout % m_smallIncrement;
				SetAmount(DonateAmout - (b == 0 ? m_smallIncrement : b));
				break;
			case ClickAndHold.ActionButton.Functionality.INCREMENT:
				SetAmount(Mathf.Min(DonateAmout + m_smallIncrement, (int) GuildWindowPerksView.GoldNeeded));
				break;
			case ClickAndHold.ActionButton.Functionality.FAST_INCREMENT:
				SetAmount(Mathf.Min(DonateAmout + m_largeIncrement, (int) GuildWindowPerksView.GoldNeeded));
				break;
			case ClickAndHold.ActionButton.Functionality.MAX:
				SetAmount((int) GuildWindowPerksView.GoldNeeded);
				break;
		}
	}

	void SetAmount(int amount)
	{
		// Goes through the DonateAmout setter, so everything below sees the amount already clamped
		// to 0..MaxGold.
		DonateAmout = amount;
		Amount.text = DkUtil.FormatAmountText(DonateAmout);
		// Shows the total the guild would reach after this donation. For example, 2000 already
		// donated plus 500 chosen, out of 10000, gives 0.25.
		ShadowSlider.sliderValue = (DonateAmout + GuildWindowPerksView.GoldDonated) / (float) GuildWindowPerksView.TotalGoldToUnlock;

		if (DonateAmout <= 0)
		{
			FastDecrementButton.Enable(false);
			DecrementButton.Enable(false);
			DonateButton.Enable(false);
		}
		else
		{
			FastDecrementButton.Enable(true);
			DecrementButton.Enable(true);
			DonateButton.Enable(true);
		}

		// Increments are blocked once the amount reaches either the player's gold cap or the gold
		// still needed.
		if (DonateAmout == GameManager.CurrentPlayer.MaxGold)
		{
			IncrementButton.Enable(false);
			FastIncrementButton.Enable(false);
		}
		else if (GuildWindowPerksView.GoldNeeded == m_donateAmount)
		{
			IncrementButton.Enable(false);
			FastIncrementButton.Enable(false);
		}
		else
		{
			IncrementButton.Enable(true);
			FastIncrementButton.Enable(true);
		}
	}

	void DoSubmit()
	{
		if (DonateAmout > 0)
		{
			// When this returns true the submission stops here, and DoSubmit itself is passed to
			// it as the callback.
			if (DkUtil.NotifyPurchaseMoreResources(new Currency(m_donateAmount, ResourceMeter.Resource.Gold), DoSubmit))
			{
				return;
			}

			// Hides the controls and shows the pending prompt before sending, so the amount cannot
			// change while waiting.
			EnableDialog(false);
			GuildController.SendGuildDonateGoldRequest(m_donateAmount);
			// Invoke works by method name, so renaming OnServerResponseTimeout would silently
			// disable the timeout.
			Invoke("OnServerResponseTimeout", c_SERVER_TIMEOUT);
		}
	}

	void OnServerResponseReceived(GuildDonateGoldResponse msg)
	{
		// A response that arrives in time cancels the timeout so it cannot close the dialog a
		// second time.
		CancelInvoke("OnServerResponseTimeout");
		if (msg.status == GuildDonateGoldResponse.ResponseStatus.SUCCESS)
		{
			StartCoroutine(CloseAfterAnimation());
		}
		else
		{
			StartCoroutine(CloseDialog(msg.status));
		}
	}

	void OnServerResponseTimeout()
	{
		PerksView.CloseDonateDialog(GuildDonateGoldResponse.ResponseStatus.GENERAL_ERROR);
	}

	IEnumerator CloseAfterAnimation()
	{
		AudioController.PostEvent(AudioController.Ui.ProgressBar);

		// Waits until the player's gold meter finishes animating the spent gold before the level
		// check and close.
		while (PlayerGoldMeter.Animating)
		{
			yield return null;
		}

		if (GameManager.CoreData.GuildPerks.GuildPerksLevel > m_cachedPerksLevel)
		{
			m_vfx = EffectController.Play(LevelUpVFX, ShadowSlider.gameObject, c_VFX_OFFSET);
			AudioController.PostEvent(AudioController.Ui.LevelUp);
		}

		StartCoroutine(CloseDialog(GuildDonateGoldResponse.ResponseStatus.SUCCESS));
	}

	IEnumerator CloseDialog(GuildDonateGoldResponse.ResponseStatus status)
	{
		yield return new WaitForSeconds(c_TRANSITION_TIME);

		// Removes the back-key entries registered for this dialog, including the pending-state one
		// from EnableDialog(false), before closing.
		BackKeyController.RemoveAllLastWithTarget(this);
		PerksView.CloseDonateDialog(status);
	}

	void EnableDialog(bool enabled)
	{
		// The prompt takes the next unlock level as DisplayUnlockLevel + 1 while editing, and
		// switches to a pending text once the request is sent.
		Prompt.text = enabled ? StringTables.Guild["DIALOG_DONATE_TEXT", GuildWindowPerksView.DisplayUnlockLevel + 1] : StringTables.Guild["DIALOG_DONATE_PENDING"];

		if (!enabled)
		{
			// While pending, the back key only re-applies the pending state instead of leaving the
			// dialog.
			BackKeyController.PushNavigationCallback(() =>
			{
				EnableDialog(false);
			});
		}

		CloseButton.SetActive(enabled);
		FastDecrementButton.Show(enabled);
		DecrementButton.Show(enabled);
		IncrementButton.Show(enabled);
		FastIncrementButton.Show(enabled);
		DonateButton.Show(enabled);
		CancelButton.Show(enabled);
	}

	/// <summary>
	/// Signed view of m_donateAmount. The setter clamps into 0..MaxGold, so −300 becomes 0 and
	/// MaxGold + 1 becomes MaxGold.
	/// </summary>
	public int DonateAmout
	{
		get
		{
			return (int) m_donateAmount;
		}
		set
		{
			m_donateAmount = (uint) Mathf.Max(0, Mathf.Min(value, (int) GameManager.CurrentPlayer.MaxGold));
		}
	}
}
