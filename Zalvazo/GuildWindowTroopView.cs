/*
 * Shared base for the guild troop windows. It holds a queue of creature types picked from the
 * creature grid, runs a cancellable countdown before sending that queue, and shows a cooldown
 * overlay. Grid clicks add to m_creatureQueue, which keeps one entry per type with a count;
 * queue-item clicks remove one, and each change rebuilds the queue grid and calls RefreshArmy.
 * When the countdown runs out, Update sends the transaction and sets m_sentMessage, which locks
 * the queue until the server's transaction response arrives. Subclasses supply the counts, caps,
 * cooldown values and server calls through the virtual hooks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildWindowTroopView : MonoBehaviour, IGuildWindowView
{
	/// <summary>
	/// Seconds between pressing the action button and sending; during this time the same button
	/// acts as cancel.
	/// </summary>
	public const float ActionCountdownSeconds = 2.0f;

	public CreatureGrid CreatureGrid;
	public GuildWindowTroopQueueItem QueuePrefab;
	public UIGrid QueueGrid;

	public UILabel WindowTitle;

	public GameObject CooldownOverlay;
	public UILabel CooldownTimerLabel;
	public UISlider CooldownTimerSlider;

	public UILabel ActionButtonLabel;
	public UISprite ActionButtonSprite;
	public UISlider ActionCountDownSlider;
	public UIButtonAudioEvent ActionButtonAudio;
	public Color NormalButtonColor;
	public Color CancelButtonColor;

	
	/// <summary>
	/// Local copy of the guild army. Show fills it from GameManager.GuildArmy while it is empty,
	/// and each army update overwrites it.
	/// </summary>
	protected GuildArmy m_army = new GuildArmy();
	/// <summary>
	/// Queued amount in the subclass's units. Only Queue and DeQueue change it, apart from
	/// ClearQueue resetting it, and it is compared against GetMaxQueue.
	/// </summary>
	protected uint m_numQueued;
	protected List<dkprotocol.GuildCreatureCount> m_creatureQueue = new List<dkprotocol.GuildCreatureCount>();
	/// <summary>
	/// True from the moment the queue is sent until the transaction response is handled. While it
	/// is set, grid clicks, queue cancels and ClearQueue leave the queue untouched.
	/// </summary>
	private bool m_sentMessage;
	
	/// <summary>
	/// Seconds left before sending; any value above zero means a send is pending.
	/// </summary>
	private float m_countdown;
	
	private void Start()
	{
		CreatureGrid.Initialize();
		
		// Register for the creature army updates
		GuildController.GuildArmyReceived += GuildController_GuildArmyRecieved;
		GuildController.GuildArmyTransactionResponseReceived += GuildController_HandleCreatureTransaction;

		CreatureGrid.CreatureClicked = CreatureGrid_CreatureClicked;

		OnStarted();
	}
	
	/// <summary>
	/// Undoes each subscription made in Start, so the guild controller holds no handler for a
	/// destroyed view.
	/// </summary>
	private void OnDestroy()
	{
		GuildController.GuildArmyReceived -= GuildController_GuildArmyRecieved;

		GuildController.GuildArmyTransactionResponseReceived -= GuildController_HandleCreatureTransaction;

		// Delegate cleanup
		CreatureGrid.CreatureClicked = null;
		OnDestroyed();
	}

	protected virtual void OnEnable()
	{
		OnGuildArmyReceived();
		RefreshArmy();
		RefreshQueue();
	}
	
	/// <summary>
	/// Empties the queue, unless a sent queue still awaits its response, and aborts a pending
	/// countdown so it cannot resume when the window is shown again.
	/// </summary>
	private void OnDisable()
	{
		ClearQueue();
		if (m_countdown > 0f)
			CancelAction();
	}
	
	protected virtual void OnStarted() {}
	protected virtual void OnDestroyed() {}
	
	protected virtual void RefreshTitle() {}
	protected virtual void RefreshButtons() {}
	
	protected virtual void RefreshActionButtonText() {}
	
	protected virtual void UpdateCoolDown() {}
	protected virtual float GetCurrentCoolDown() { return 0f; }
	protected virtual float GetCoolDownMax() { return 1f; }
	
	protected virtual void SendArmyTransaction() {}
	
	private void OnActionButtonClick()
	{
		// Acts as cancel while the countdown runs. Otherwise it starts the countdown, but only
		// when something is queued and no sent queue awaits its response.
		if (m_countdown > 0f)
		{
			CancelAction();
		}
		else if (m_creatureQueue.Count > 0 && !m_sentMessage)
		{
			StartAction();
		}
	}
	
	private void CancelAction()
	{
		m_countdown = 0f;
		RefreshActionButtonText();
		ActionButtonSprite.color = NormalButtonColor;
		ActionCountDownSlider.gameObject.SetActive(false);
		ActionButtonAudio.ClickedEvent = AudioController.Ui.Clicked;
	}
	
	private void StartAction()
	{
		ActionButtonLabel.text = StringTables.Ui["CANCEL_BUTTON"];
		ActionButtonSprite.color = CancelButtonColor;
		ActionCountDownSlider.gameObject.SetActive(true);
		ActionButtonAudio.ClickedEvent = AudioController.Ui.CancelBuild;
		m_countdown = ActionCountdownSeconds;
	}
	
	public void GuildController_HandleCreatureTransaction(dkprotocol.GuildArmyTransactionResponse msg)
	{
		// Ignores responses that arrive while this view has nothing outstanding. The flag is
		// cleared before ClearQueue because ClearQueue does nothing while it is set, and the
		// subclass reads m_creatureQueue before it is emptied.
		if (m_sentMessage)
		{
			m_sentMessage = false;
			OnCreatureTransactionReceived(msg);
			ClearQueue();
			RefreshArmy();
		}
	}
	
	protected virtual void DeQueue(string creature) {}
	protected virtual void Queue(string creature) {}
	
	// override for max overflow
	protected virtual uint GetMaxQueue()
	{
		// Returning 0 means that, without an override, CreatureGrid_CreatureClicked never queues
		// anything.
		return 0;
	}
	
	public void GuildWindowTroopQueueItem_OnCancel(GuildWindowTroopQueueItem item)
	{
		// Does nothing while the queue is empty or a sent queue awaits its response. Otherwise it
		// removes one of the item's type, drops the entry when its count reaches zero, and calls
		// DeQueue only if an entry was found.
		if (m_numQueued == 0 || m_sentMessage)
		{
			return;
		}
		
		bool itemFound = false;
		for (int i = 0; i < m_creatureQueue.Count; ++i)
		{
			if (m_creatureQueue[i].creature_type == item.Creature)
			{
				m_creatureQueue[i].creature_count--;
				if(m_creatureQueue[i].creature_count == 0)
				{
					m_creatureQueue.RemoveAt(i);
				}
				itemFound = true;
				break;
			}
		}
		
		if (itemFound)
		{
			DeQueue(item.Creature);
		}
		
		RefreshQueue();
		RefreshArmy();
	}
	
	public void RefreshQueue()
	{
		// Expands the queue into one element per creature; for example, entries A×2 and B×1 give
		// A, A, B. DkUtil.PopulateGrid builds the queue grid from this list, and each item's
		// cancel is wired back to this view.
		List<string> queue = new List<string>();
		
		for(int i=0; i < m_creatureQueue.Count; ++i)
		{
			var army = m_creatureQueue[i];
			for(int j=0; j < army.creature_count; ++j)
			{
				queue.Add(army.creature_type);
			}
		}
		
		System.Action<GuildWindowTroopQueueItem, string, int> callback = delegate(GuildWindowTroopQueueItem queueItem, string creature, int index)
		{
			queueItem.SetCreature(creature);
			queueItem.OnCancel = GuildWindowTroopQueueItem_OnCancel;
		};
		
		DkUtil.PopulateGrid<string, GuildWindowTroopQueueItem>(QueueGrid.transform, QueuePrefab, queue, callback);
		
		QueueGrid.Reposition();
	}
	
	protected virtual void OnCreatureTransactionReceived(dkprotocol.GuildArmyTransactionResponse msg) {}
	
	public void GuildController_GuildArmyRecieved(GuildArmy army)
	{
		m_army.Set(army);
		OnGuildArmyReceived();

		// The hook above runs even while the view is inactive, so cooldown state follows the new
		// army; the buttons and title are refreshed only while the view is active.
		if (gameObject.activeSelf)
			RefreshArmy();
	}
	
	protected virtual void OnGuildArmyReceived() {}
	
	public void RefreshArmy()
	{
		CheckForCoolDown();
		RefreshButtons();
		RefreshTitle();
	}
	
	public void CreatureGrid_CreatureClicked(string creature)
	{
		if (m_sentMessage)
		{
			return;
		}
		
		// Compares the amount queued before this click, so a subclass whose Queue adds more than
		// one unit can end above GetMaxQueue by that last addition.
		if (m_numQueued < GetMaxQueue())
		{
			bool foundCreature = false;
			for (int i = 0; i < m_creatureQueue.Count; ++i)
			{
				if (m_creatureQueue[i].creature_type == creature)
				{
					m_creatureQueue[i].creature_count++;
					foundCreature = true;
					break;
				}
			}
			
			if (!foundCreature)
			{
				dkprotocol.GuildCreatureCount createCount = new dkprotocol.GuildCreatureCount();
				createCount.creature_count = 1;
				createCount.creature_type = creature;
				m_creatureQueue.Add(createCount);
			}
			
			Queue(creature);
			RefreshQueue();
			RefreshArmy();
		}
	}
	
	public void ShowCooldownOverlay()
	{
		CooldownOverlay.gameObject.SetActive(true);
	}

	public void HideCoolDownOverlay()
	{
		CooldownOverlay.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the overlay while the subclass reports any cooldown above zero, and hides it
	/// otherwise.
	/// </summary>
	protected void CheckForCoolDown()
	{
		if (GetCurrentCoolDown() > 0)
		{
			ShowCooldownOverlay();
		}
		else
		{
			HideCoolDownOverlay();
		}
	}
	
	private void Update()
	{
		// update the cool down
		float currentCooldown = GetCurrentCoolDown();
		// While cooldown remains, the slider shows remaining time over the maximum (15 of 30
		// seconds gives 0.5). UpdateCoolDown then lets the subclass recompute the remaining time,
		// and the overlay hides once that reaches zero.
		if(currentCooldown > 0)
		{
			CooldownTimerSlider.sliderValue = (float)(currentCooldown / GetCoolDownMax());
			CooldownTimerLabel.text = DkUtil.FormatShortTimerTextS(currentCooldown, 2);
			
			UpdateCoolDown();
			
			if (GetCurrentCoolDown() <= 0)
			{
				HideCoolDownOverlay();
			}
		}
		
		// The slider is set before the decrement, so it drains from 1 toward 0. When the countdown
		// expires, the queue is sent, m_sentMessage locks it, and the button returns to its normal
		// look.
		if (m_countdown > 0)
		{
			ActionCountDownSlider.sliderValue = m_countdown / ActionCountdownSeconds;
			m_countdown -= Time.deltaTime;
			if (m_countdown <= 0)
			{
				SendArmyTransaction();
				m_sentMessage = true;
				CheckForCoolDown();
				CancelAction();
			}
		}
	}

	public void Refresh(GuildData data)
	{
		// hook for when the window gets the guild data that we rely on, TroopDonate & TroopWithdraw
	}

	public void Show()
	{
		// Asks the server for fresh totals, and meanwhile uses GameManager.GuildArmy if no
		// creatures are held yet, so the window has data to show before the reply arrives.
		GuildController.SendGuildArmyTotalRequest();

		//Make a copy of the army a defensive army if it hasn't been received yet
		if (m_army.Creatures.Count == 0)
			m_army.Set(GameManager.GuildArmy);

		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void ClearQueue()
	{
		// Leaves a sent queue intact, because the transaction response still needs to read it.
		if (!m_sentMessage)
		{
			m_creatureQueue.Clear();
			m_numQueued = 0;
			RefreshQueue();
		}
	}
}
