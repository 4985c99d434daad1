/*
 * Runs the guild-creation dialog: it checks the typed guild name against the length limits in core
 * data, checks the player's gem balance, and then starts a countdown that the player can still
 * cancel before the create request is sent. Update drives both the input-position tween and the
 * countdown each frame. The SpendingGems property switches the UI between the name-entry layout
 * and the countdown layout. Once the timer reaches zero, the request is sent and the dialog closes
 * itself through the same path as the back key.
 */
using UnityEngine;

public class GuildWindowCreateDialog : MonoBehaviour
{
	#region Members
	public UIInput InputBox;
	public System.Action OnCreateDialogClosed;
	public GameObject StartGuildButton;
	public UIResourceDisplay resourceButton;
	public UISlider GemSpendCancelSlider;
	public UILabel Prompt;
	public UILabel DisclaimerLabel;
	public UISprite Background;

	private bool m_spendingGems = false;
	private float m_gemSpendCancelTimer = 0;
	/// <summary>
	/// Reads the typed name from the input's label rather than from its text, so caret characters
	/// that the label shows must be removed first.
	/// </summary>
	private string GuildNameText
	{
		get
		{
			string text = InputBox.label.text;
			if(text.Length == 1 && text[0].Equals(InputBox.caratChar))
				return string.Empty;
			// Trailing copies of the caret's first character are trimmed; with a caret of '|',
			// "Abc|" becomes "Abc".
			char lastChar = InputBox.caratChar[0];
			return text.TrimEnd(lastChar); 
		}
	}

	private bool m_inputMoved = false;
	private bool SpendingGems
	{
		get
		{
			return m_spendingGems;
		}
		// Setting this swaps the two layouts. True hides the input, prompt, cost displays and the
		// button's "Label" child, and shows the slider and the "Cancel Label" child; false does
		// the reverse.
		set
		{
			m_spendingGems = value;
			
			InputBox.gameObject.SetActive(!value);

			GemSpendCancelSlider.gameObject.SetActive(value);
			
			Prompt.gameObject.SetActive(!value);

			UIResourceDisplay[] resources = StartGuildButton.GetComponentsInChildren<UIResourceDisplay>(true);
			foreach(UIResourceDisplay resource in resources)
				resource.gameObject.SetActive(!value);
			
			UILabel[] labels = StartGuildButton.GetComponentsInChildren<UILabel>(true);
			foreach(UILabel label in labels)
			{
				if(label.name == "Label")
					label.gameObject.SetActive(!value);
				else if(label.name == "Cancel Label")
					label.gameObject.SetActive(value);
			}
		}
	}
	#endregion

	#region MonoBehaviour
	void Start()
	{
		InputBox.OnTextChanged += InputBox_OnTextChanged;
		
		resourceButton.SetResource(ResourceMeter.Resource.Gems, (int)GameManager.CoreData.guild_creation_gem_cost, 0);

		DisclaimerLabel.text = StringTables.Guild["CREATE_GUILD_DIALOG_DISCLAIMER", 30];
	}

	void OnEnable()
	{
		BackKeyController.PushNavigationCallback(OnCloseButtonClicked);
	}
	
	void OnCloseButtonClicked()
	{
		if (OnCreateDialogClosed != null)
		{
			OnCreateDialogClosed();
		}

		// The back-key callback pushed in OnEnable is removed here, and the countdown is reset, so
		// the next time the dialog opens it starts in the name-entry layout.
		BackKeyController.RemoveAllLastWithTarget(this);
		SpendingGems = false;
		gameObject.SetActive(false);
	}
	
	void InputBox_OnTextChanged()
	{
		UIButton StartGuildButtonBtn = StartGuildButton.GetComponent<UIButton>();
		
		if (StartGuildButtonBtn == null)
			return;

		// The button is enabled only while the input text is non-empty; each check only flips the
		// state when it disagrees with the text.
		if (!StartGuildButtonBtn.isEnabled && !string.IsNullOrEmpty(InputBox.text))
		{
			StartGuildButtonBtn.isEnabled = true;
		}

		if (StartGuildButtonBtn.isEnabled && string.IsNullOrEmpty(InputBox.text))
		{
			StartGuildButtonBtn.isEnabled = false;
		}
	}

	void OnGuildNameSubmit()
	{
		OnStartGuildClicked();
	}

	/// <summary>
	/// The same button starts the countdown and, while the countdown runs, cancels it.
	/// </summary>
	void OnButtonClicked()
	{
		if(!SpendingGems)
			OnStartGuildClicked();
		else
			OnGuildCancel();
	}

	void OnStartGuildClicked()
	{
		// The name must be non-empty and within guild_name_min_length..guild_name_max_length
		// inclusive, or an error dialog is shown.
		if(string.IsNullOrEmpty(GuildNameText) || 
		   GuildNameText.Length < GameManager.CoreData.guild_name_min_length ||
		   GuildNameText.Length > GameManager.CoreData.guild_name_max_length)
		{
			DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], 
			                       StringTables.Guild["DIALOG_GUILD_NAME_LENGTH_TEXT", GameManager.CoreData.guild_name_min_length, GameManager.CoreData.guild_name_max_length],
				                   new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null, null, string.Empty));
			AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
		}
		else if (GameManager.CurrentPlayer.gems < GameManager.CoreData.guild_creation_gem_cost)
		{
			DialogWindow.ShowGemsPrompt();
		}
		else if (GameManager.DungeonData != null && GameManager.DungeonData.GetBuildingByType("guild_lair") != null)
		{
			GemSpendCancelSlider.sliderValue = 1;
			SpendingGems = true;
			m_gemSpendCancelTimer = GameManager.CoreData.rush_timer_s;
		}
	}

	void OnGuildCancel()
	{
		SpendingGems = false;
	}

	void Update()
	{
		UpdateInputPosition();

		if(!SpendingGems)
			return;

		m_gemSpendCancelTimer -= Time.deltaTime;

		// When the timer expires, the request is sent once, and closing clears SpendingGems so
		// later frames return early.
		if(m_gemSpendCancelTimer <= 0)
		{
			GuildController.SendCreateGuildRequest(GuildNameText);
			OnCloseButtonClicked();
		}

		// The slider shows the remaining fraction; with rush_timer_s of 3, after 1.5 s it reads
		// 0.5.
		GemSpendCancelSlider.sliderValue = m_gemSpendCancelTimer / GameManager.CoreData.rush_timer_s;
	}

	void UpdateInputPosition()
	{
		if(InputBox.selected)
		{
			// m_inputMoved makes each tween start only once per change of the input's selected
			// state, not on every frame.
			if(!m_inputMoved)
			{
				TweenPosition.Begin(gameObject, 1, new Vector3(0, Background.transform.localScale.y * .5f, -50));
				m_inputMoved = true;
			}
		}
		else
		{
			if(m_inputMoved)
			{
				TweenPosition.Begin(gameObject, 1, new Vector3(0, 0, -50));
				m_inputMoved = false;
			}
		}
	}
	#endregion
}
