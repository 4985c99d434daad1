/*
 * Lets the player queue guild creatures on a grid and commit the queue as one army transaction
 * after a short, cancellable countdown. Grid clicks and cancel clicks change m_creatureQueue, and
 * the countdown in Update calls SendArmyTransaction once it runs out. The queue is cleared again
 * when the server's transaction response arrives. Queue limits, cooldown timing, button text and
 * the actual sending come from virtual hooks whose defaults here do nothing or return zero, so a
 * subclass supplies the real behaviour. The m_sentMessage flag locks the queue between sending and
 * the response.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

public class GuildWindowManageTroopsDialog : MonoBehaviour, IGuildWindowView
{
	/// <summary>
	/// Length of the confirmation countdown; the countdown slider shows the remaining time as a
	/// fraction of this value.
	/// </summary>
	public const float ActionCountdownSeconds = 3f;

	[SerializeField]
	public CreatureGrid CreatureGrid;

	[SerializeField]
	public UILabel WindowTitle;

	[SerializeField]
	public GameObject CooldownOverlay;

	[SerializeField]
	public UILabel CooldownTimerLabel;

	[SerializeField]
	public UISlider CooldownTimerSlider;

	[SerializeField]
	public GameObject ActionButtonParent;

	[SerializeField]
	public UILabel ActionButtonLabel;

	[SerializeField]
	public UISprite ActionButtonSprite;

	[SerializeField]
	public UISlider ActionCountDownSlider;

	[SerializeField]
	public UIButtonAudioEvent ActionButtonAudio;

	[SerializeField]
	public Color NormalButtonColor;

	[SerializeField]
	public Color CancelButtonColor;

	[SerializeField]
	public Color DisabledButtonColor;

	[SerializeField]
	public UILabel CapacityPrompt;

	/// <summary>
	/// Compared against GetMaxQueue before a click may add a creature, and checked for zero before
	/// a cancel is honoured; the code here only ever resets it to zero, in ClearQueue.
	/// </summary>
	protected uint m_numQueued;

	protected GuildArmy m_army = new GuildArmy();

	/// <summary>
	/// Holds one entry per creature type with a count, not one entry per unit.
	/// </summary>
	protected List<GuildCreatureCount> m_creatureQueue = new List<GuildCreatureCount>();

	/// <summary>
	/// Seconds left before the transaction is sent; while it is above zero the action button acts
	/// as a cancel button.
	/// </summary>
	protected float m_countdown;

	/// <summary>
	/// Remembers that the overlay is showing, so Update hides it only once after the cooldown
	/// reaches zero.
	/// </summary>
	protected bool m_cooldownOverlayEnabled;

	/// <summary>
	/// While set, grid and cancel clicks are ignored and ClearQueue keeps the queue; only the
	/// transaction response handler clears it.
	/// </summary>
	protected bool m_sentMessage;

	private void Start()
	{
		CreatureGrid.Initialize();
		RegisterEvents();
		CreatureGrid.CreatureClicked = this.CreatureGrid_CreatureClicked;

		// Expects the grid to be a GuildCreatureGrid; the cancel callback can only be wired
		// through this cast.
		GuildCreatureGrid grid = CreatureGrid as GuildCreatureGrid;
		grid.CreatureCancelClicked = this.GuildCreatureGridButton_OnCancel;

		OnStarted();
	}

	private void OnDestroy()
	{
		UnregisterEvents();
		CreatureGrid.CreatureClicked = null;
		OnDestroyed();
	}

	private void OnEnable()
	{
		RefreshArmy();
		RefreshQueue();
		OnEnabled();
	}

	private void OnDisable()
	{
		// A queue already sent is kept, because ClearQueue does nothing while m_sentMessage is
		// set.
		ClearQueue();

		// Update does not run on a disabled component, so a running countdown would otherwise
		// resume on re-enable; cancelling it also moves the button back and restores its colour.
		if (m_countdown > 0)
			CancelAction();

		DisableCancelButtons();
		OnDisabled();
	}

	private void RegisterEvents()
	{
		GuildController.GuildArmyReceived += GuildController_GuildArmyRecieved;
		GuildController.GuildArmyTransactionResponseReceived += GuildController_HandleCreatureTransaction;
	}

	private void UnregisterEvents()
	{
		GuildController.GuildArmyReceived -= GuildController_GuildArmyRecieved;
		GuildController.GuildArmyTransactionResponseReceived -= GuildController_HandleCreatureTransaction;
	}

	private void Update()
	{
		float cooldown = GetCurrentCoolDown();

		// GetCurrentCoolDown returns zero in this class, so the overlay stays hidden unless a
		// subclass reports a cooldown.
		if (cooldown > 0)
		{
			CooldownTimerSlider.sliderValue = GetCooldownPercent();
			CooldownTimerLabel.text = DkUtil.FormatShortTimerTextS(cooldown);
		}
		else if (m_cooldownOverlayEnabled)
		{
			HideCoolDownOverlay();
		}

		if (m_countdown > 0)
		{
			// The slider is set before the decrement, so with 1.5 seconds left it shows 0.5 and
			// reaches 1 at the start of the countdown.
			ActionCountDownSlider.sliderValue = m_countdown / ActionCountdownSeconds;
			m_countdown -= Time.deltaTime;

			if (m_countdown <= 0)
			{
				// The transaction is sent first, then the cooldown is checked, then CancelAction
				// resets the countdown to zero and moves the button back to the centre.
				SendArmyTransaction();
				CheckForCoolDown();
				CancelAction();
			}
		}
		OnUpdated();
	}

	public void Refresh(GuildData data)
	{
	}

	public void Show()
	{
		// If no army has been received yet, the copy in GameManager is used so the view has data
		// before the reply arrives.
		GuildController.SendGuildArmyTotalRequest();
		if (m_army.Creatures.Count == 0)
		{
			m_army.Set(GameManager.GuildArmy);
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void RefreshQueue()
	{
		List<string> queue = new List<string>();
		// Expands the queue into one entry per unit, so queue entries {imp, 2} and {orc, 1} give
		// imp, imp, orc.
		for (int i = 0; i < m_creatureQueue.Count; ++i)
		{
			GuildCreatureCount creatureCount = m_creatureQueue[i];
			for (int j = 0; j < creatureCount.creature_count; ++j)
			{
				queue.Add(creatureCount.creature_type);
			}
		}
	}

	public void RefreshArmy()
	{
		CheckForCoolDown();
		RefreshButtons();
		RefreshPrompt();
	}

	public void ShowCooldownOverlay()
	{
		CooldownOverlay.gameObject.SetActive(true);
		RefreshButtons();
		DisableCancelButtons();
		ActionButtonParent.SetActive(false);
		m_cooldownOverlayEnabled = true;
	}

	public void HideCoolDownOverlay()
	{
		CooldownOverlay.gameObject.SetActive(false);
		ActionButtonParent.SetActive(true);
		RefreshButtons();
		ActionButtonSprite.color = NormalButtonColor;
		RefreshActionButtonText();
		m_cooldownOverlayEnabled = false;
	}

	public void DisableCancelButtons()
	{
		foreach (CreatureGridButton creatureButton in CreatureGrid.Buttons)
		{
			GuildCreatureGridButton guildButton = creatureButton as GuildCreatureGridButton;
			guildButton.CancelButton.SetActive(false);
		}
	}

	public void SetActionButtonEnabled(bool state)
	{
		// Changes nothing while the button is hidden or a countdown runs, so the cancel colour set
		// by StartAction is kept.
		if (ActionButtonParent.activeSelf && m_countdown <= 0)
		{
			BoxCollider actionButtonBoxCollider = ActionButtonParent.GetComponentInChildren<BoxCollider>();
			if (actionButtonBoxCollider != null)
			{
				actionButtonBoxCollider.enabled = state;
			}
			ActionButtonSprite.color = state ? NormalButtonColor : DisabledButtonColor;
		}
	}

	public void ClearQueue()
	{
		// While a sent transaction is waiting for its response, the queue is left as it is.
		if (!m_sentMessage)
		{
			m_creatureQueue.Clear();
			m_numQueued = 0;
			RefreshQueue();
		}
	}

	/// <summary>
	/// Hooks for subclasses; each one does nothing or returns zero here.
	/// </summary>
	protected virtual void OnStarted()
	{
	}

	protected virtual void OnDestroyed()
	{
	}

	protected virtual void OnEnabled()
	{
	}

	protected virtual void OnDisabled()
	{
	}

	protected virtual void OnUpdated()
	{
	}

	protected virtual void RefreshPrompt()
	{
	}

	protected virtual void RefreshButtons()
	{
	}

	protected virtual void RefreshActionButtonText()
	{
	}

	protected virtual float GetCurrentCoolDown()
	{
		return 0f;
	}

	protected virtual float GetCooldownPercent()
	{
		return 0f;
	}

	protected virtual void SendArmyTransaction()
	{
	}

	protected virtual void DeQueue(string creature)
	{
	}

	protected virtual void Queue(string creature)
	{
	}

	/// <summary>
	/// The default of zero makes m_numQueued &lt; GetMaxQueue false, so grid clicks queue nothing
	/// unless a subclass overrides this.
	/// </summary>
	protected virtual UInt32 GetMaxQueue()
	{
		return 0;
	}

	protected virtual void OnCreatureTransactionReceived(GuildArmyTransactionResponse msg)
	{

	}

	protected void CheckForCoolDown()
	{
		if (this.GetCurrentCoolDown() > 0)
		{
			ShowCooldownOverlay();
		}
		else
		{
			HideCoolDownOverlay();
		}
	}

	private void OnActionButtonClick()
	{
		// A click during the countdown cancels it; otherwise the countdown starts only when there
		// is something queued and nothing is waiting for a response.
		if (m_countdown > 0)
		{
			CancelAction();
		}
		else if (m_creatureQueue.Count > 0 && !m_sentMessage)
		{
			StartAction();
		}
	}

	private void MoveActionButtonRight()
	{
		// StartAction shifts the button 180 units right and CancelAction shifts it back by the
		// same amount. Every call to CancelAction happens while a countdown is running, so each
		// shift back follows one shift right.
		Vector3 pos = ActionButtonParent.transform.localPosition;
		ActionButtonParent.transform.localPosition = new Vector3(pos.x + 180, pos.y, pos.z);
	}

	private void MoveActionButtonToCenter()
	{
		Vector3 pos = ActionButtonParent.transform.localPosition;
		ActionButtonParent.transform.localPosition = new Vector3(pos.x - 180, pos.y, pos.z);
	}

	private void CancelAction()
	{
		m_countdown = 0;

		RefreshActionButtonText();
		ActionButtonSprite.color = this.NormalButtonColor;

		ActionCountDownSlider.gameObject.SetActive(false);
		// Restores the normal click sound that StartAction replaced with the cancel sound.
		ActionButtonAudio.ClickedEvent = AudioController.Ui.Clicked;

		MoveActionButtonToCenter();

		RefreshButtons();
	}

	private void StartAction()
	{
		// The button becomes a cancel button until the countdown ends or is cancelled.
		ActionButtonLabel.text = StringTables.Ui["CANCEL_BUTTON"];
		ActionButtonSprite.color = this.CancelButtonColor;

		ActionCountDownSlider.gameObject.SetActive(true);
		ActionButtonAudio.ClickedEvent = AudioController.Ui.CancelBuild;

		m_countdown = ActionCountdownSeconds;

		MoveActionButtonRight();

		RefreshButtons();
	}

	#region Network

	public void GuildController_HandleCreatureTransaction(GuildArmyTransactionResponse msg)
	{
		if (m_sentMessage)
		{
			// The flag is cleared before ClearQueue, because ClearQueue skips the clear while the
			// flag is set. A response that arrives when nothing was sent is ignored.
			m_sentMessage = false;
			OnCreatureTransactionReceived(msg);
			ClearQueue();
			RefreshArmy();
		}
	}

	#endregion

	#region CreatureGrid Handlers

	public void GuildCreatureGridButton_OnCancel(GuildCreatureGridButton button)
	{
		// Ignored when nothing is queued or a sent transaction is waiting for its response.
		if (m_numQueued == 0 || m_sentMessage)
			return;

		bool removed = false;
		for (int i = 0; i < m_creatureQueue.Count; ++i)
		{
			if (m_creatureQueue[i].creature_type == button.Creature)
			{
				// Found our creature. Let's decrement, and remove it from queue if 0
				GuildCreatureCount count = m_creatureQueue[i];
				// With {imp, 2} queued, one cancel leaves 1 and the button shows 1; a second
				// cancel leaves 0, removes the entry and hides the cancel button.
				count.creature_count--;
				button.SetCreatureCountInQueue(count.creature_count);

				if (count.creature_count == 0)
				{
					// Remove it from queue, and hide the button.
					m_creatureQueue.RemoveAt(i);
					button.CancelButton.SetActive(false);
				}
				removed = true;
				break;
			}
		}

		if (removed)
		{
			DeQueue(button.Creature);
			AudioController.PostEvent(AudioController.Ui.Clicked);
		}

		// Cancel the action process when we remove something.
		if (m_countdown > 0)
		{
			// This runs whether or not an entry matched the button, and plays the cancel sound
			// before CancelAction swaps the click sound back.
			AudioController.PostEvent(this.ActionButtonAudio.ClickedEvent);
			CancelAction();
		}

		RefreshQueue();
		RefreshArmy();
	}

	public void GuildController_GuildArmyRecieved(GuildArmy army)
	{
		m_army.Set(army);

		// While the view is inactive the army is only stored, because OnEnable refreshes it when
		// the view is shown again.
		if (gameObject.activeSelf)
		{
			RefreshArmy();
		}
	}

	public void CreatureGrid_CreatureClicked(string creature)
	{
		if (m_sentMessage)
		{
			return;
		}

		// A creature already queued has its count raised; a new type gets a new entry with a count
		// of one.
		if (m_numQueued < GetMaxQueue())
		{
			bool changeExisting = false;

			// Search our queue to see if this creature has already been added.
			for (int i = 0; i < m_creatureQueue.Count; ++i)
			{
				if (m_creatureQueue[i].creature_type == creature)
				{
					GuildCreatureCount creatureCount = m_creatureQueue[i];
					creatureCount.creature_count++;
					changeExisting = true;
					break;
				}
			}

			if (!changeExisting)
			{
				GuildCreatureCount creatureCount = new GuildCreatureCount();
				creatureCount.creature_count = 1;
				creatureCount.creature_type = creature;
				m_creatureQueue.Add(creatureCount);
			}

			Queue(creature);
			RefreshQueue();
			RefreshArmy();
		}
	}

	#endregion
}
