using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Shows one announcement at a time in the centre of the screen and holds the rest in a FIFO queue;
/// only the latest instance is reachable from the static methods.
/// </summary>
public class CenterScreenMessage : MonoBehaviour
{
	public int m_minDisplayTimeS = 3;
	public int m_charsPerSecond = 16;
	public TweenAlpha RevealTween;
	public TweenAlpha HideTween;
	public UILabel m_messageLabel;
	public int m_maxMessageQueueSize;

	private readonly Queue<MessageQueueItem> m_messageQueue = new Queue<MessageQueueItem>();
	private MessageQueueItem m_displayingMessage;

	private class MessageQueueItem
	{
		public bool m_isActive;
		public string m_messageString;
		public string m_audioEvent;
		public bool m_isOverridable;
	}

	private static CenterScreenMessage s_instance = null;

	void Awake()
	{
		s_instance = this;

		// Add padding by using the label's dimensions.
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		
		// The camera's pixelWidth and pixelHeight use the pixel coordinates of the display.
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		
		// NGUI's coordinates are based on the large dimension being 1560 pixels.
		Vector2 desiredDimensions = new Vector2(cam.pixelWidth, cam.pixelHeight);
		desiredDimensions *= root.pixelSizeAdjustment;

		// The label wraps at the screen height in NGUI units, not its width.
		m_messageLabel.lineWidth = (int)desiredDimensions.y;
	}

	private void Start()
	{
		Hide();
	}

	/// <summary>
	/// Moves to the next queued message on disable, or hides when none is queued.
	/// </summary>
	void OnDisable()
	{
		FinishCenterMessage();
	}

	void OnEnable()
	{
		// Resume with the next queued message if the display coroutine was stopped while inactive.
		FinishCenterMessage();
	}

	// Queues center screen message using two different methods: coroutines and STL Queue
	public static void QueueCenterMessage(string message, bool isOverridable = false)
	{
		QueueCenterMessage(message, null, 0.0f, isOverridable);
	}
	public static void QueueCenterMessage(string message, string audioEvent, bool isOverridable = false)
	{
		QueueCenterMessage(message, audioEvent, 0.0f, isOverridable);
	}

	public static void QueueCenterMessage(string message, float delayS, bool isOverridable = false)
	{
		QueueCenterMessage(message, null, delayS, isOverridable);
	}

	/// <summary>
	/// Text matching a queued or active message is dropped, so the same text never shows twice in a
	/// row from repeated calls. A delayed message is checked for duplicates only now, not when its
	/// delay ends.
	/// </summary>
	public static void QueueCenterMessage(string message, string audioEvent, float delayS, bool isOverridable = false)
	{
		// If this isn't a valid message, or this message is already displaying or queued, stop here.
		if (s_instance == null || s_instance.IsMessageQueued(message) || s_instance.IsDisplayingMessage(message))
		{
			return;
		}

		s_instance.QueueMessage(message, audioEvent, delayS, isOverridable);
	}

	// this method queues messages so we don't get overlapping messages
	private void QueueMessage(string message, string audioEvent, float delayS = 0, bool isOverridable = false)
	{
		// if message needs a delay use this instead of system time since the plugin doesn't work well
		if (delayS > 0) 
		{
			StartCoroutine(DelayMessage(message, audioEvent, delayS, isOverridable));
			return;
		}
		
		MessageQueueItem newMessageQueueItem = new MessageQueueItem();
		newMessageQueueItem.m_isActive = false;
		newMessageQueueItem.m_messageString = message;
		newMessageQueueItem.m_audioEvent = audioEvent;
		newMessageQueueItem.m_isOverridable = isOverridable;
		
		if (m_displayingMessage == null)
		{
			StartCoroutine(StartCenterMessage(newMessageQueueItem));
		}
		else
		{
			// Overridable messages are higher priority so they pop the message queue until no overridable messages are in the queue
			if (isOverridable || m_messageQueue.Count >= m_maxMessageQueueSize)
			{
				ClearOverridableMessages();

				// If this overridable message will make the queue too large, dequeue a non-essential message.
				if (m_messageQueue.Count > 0 && m_messageQueue.Count >= m_maxMessageQueueSize)
				{
					// Drops the oldest item, which may be one the caller thought essential.
					m_messageQueue.Dequeue();
				}
			}
			
			m_messageQueue.Enqueue(newMessageQueueItem);
			
			// If the messages are overridable, then close the current one and move to the high-priority one
			if (m_displayingMessage.m_isOverridable)
			{
				FinishCenterMessage();
			}
		}
	}
	
	private IEnumerator DelayMessage(string message, string audioEvent, float delayS, bool isOverridable = false)
	{
		yield return new WaitForSeconds(delayS);
		
		// Copies the flag before queuing once the delay ends.
		bool overridable = isOverridable;   // Protect us from closures on references
		QueueMessage(message, audioEvent, 0.0f, overridable);
	}

	private IEnumerator StartCenterMessage(MessageQueueItem messageQueueItem)
	{
		messageQueueItem.m_isActive = true;
		m_displayingMessage = messageQueueItem;		
		
		m_messageLabel.text = messageQueueItem.m_messageString;
		Reveal ();
		
		// Play any associated audio.
		if (messageQueueItem.m_audioEvent != null)
		{
			// This is only a place holder, grab a different environment vocal when the time comes
			AudioController.PostEvent(messageQueueItem.m_audioEvent, 0.5f);
			
			// Reset the override to false (Only used for moments when the error message is a generic error) 
			AudioController.VoiceError.ErrorHolder = AudioController.VoiceError.ErrorGeneric;

			if (messageQueueItem.m_audioEvent == AudioController.Voice.GuildWelcome)
			{
				AudioController.PostEvent(AudioController.Ui.GuildJoin, 0.0f);
			}
			else if (messageQueueItem.m_audioEvent == AudioController.Voice.GuildKicked)
			{
				AudioController.PostEvent(AudioController.Ui.GuildLeave, 0.0f);
			}
		}

		// Integer division gives whole seconds, at least m_minDisplayTimeS: 64 characters at 16
		// per second gives 4 seconds, 20 characters gives the 3-second minimum.
		int displayTimeS = messageQueueItem.m_messageString.Length / m_charsPerSecond;
		if (displayTimeS < m_minDisplayTimeS)
		{
			displayTimeS = m_minDisplayTimeS;
		}

		yield return new WaitForSeconds(displayTimeS);

		// Skips finishing if another message replaced this one while it waited, so an old
		// coroutine cannot end the newer message early.
		if (IsDisplayingMessage(messageQueueItem.m_messageString) && messageQueueItem.m_isActive)
		{
			FinishCenterMessage();
		}
	}

	private void FinishCenterMessage()
	{
		if (m_displayingMessage != null)
		{
			if (m_messageQueue.Count == 0)
			{
				m_displayingMessage.m_isActive = false;
				m_displayingMessage = null;
				Hide();

			}	
			// as a safeguard changing the screen causes an error for the singleton item since we will be deactivate when moving
			// from scene to scene, so we check to make sure the scripts are activated before calling a coroutine
			else if (gameObject.activeInHierarchy)
			{
				StartCoroutine(StartCenterMessage(m_messageQueue.Dequeue()));
			}
		}
	}

	private bool IsDisplayingMessage(string message)
	{
		return s_instance.m_displayingMessage != null && s_instance.m_displayingMessage.m_messageString.Equals(message) && s_instance.m_displayingMessage.m_isActive;
	}

	private bool IsMessageQueued(string message)
	{
		return m_messageQueue.Any(queueItem => queueItem.m_messageString.Equals(message));
	}

	private bool HasOverridableMessagesQueued()
	{
		return m_messageQueue.Any(queueItem => queueItem.m_isOverridable);
	}

	// method resets the queue for overridable messages before new overridable messages are shown
	// it does this by clearing non-essential messages from the queue because they will never be shown
	private void ClearOverridableMessages()
	{
		// if we have overrideable messages in the queue this is how we clear the current queue
		if (HasOverridableMessagesQueued())
		{
			int count = m_messageQueue.Count;
			for (int i = 0; i < count; i++)
			{
				MessageQueueItem currentMessageQueueItem = m_messageQueue.Dequeue();
				if (!currentMessageQueueItem.m_isOverridable)
				{
					m_messageQueue.Enqueue(currentMessageQueueItem);
				}
			}
		}
	}

	private void Reveal()
	{
		RevealTween.enabled = true;
		RevealTween.Reset();
		RevealTween.Play(true);		
	}
	
	private void Hide()
	{
		HideTween.enabled = true;
		HideTween.Reset ();
		HideTween.Play (true);
	}
	
}
