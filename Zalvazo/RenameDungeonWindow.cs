/*
 * Extends the dungeon naming window into a paid rename. It shows the gem cost, keeps Submit
 * enabled only while text is entered, and handles the server reply. On success the new name
 * becomes the field's placeholder, a success message shows and the gem cost is deducted on the
 * client. On failure an error message appears and the field is cleared.
 */
using UnityEngine;

public class RenameDungeonWindow : NameDungeonWindow
{
	public UIResourceDisplay ResourceDisplay;
	public UIButton SubmitButton;
	public Color ErrorColor;
	public Color SuccessColor;

	protected override void Awake()
	{
		base.Awake();
		ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int) GameManager.CoreData.rename_dungeon_gem_cost);
		Reset();
		m_errorMessage.gameObject.SetActive(false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Reset();
		DisableErrorMessage();
	}

	void Update()
	{
		// Keep the Submit enabled only if the text is non-empty
		if (SubmitButton.isEnabled == false && string.IsNullOrEmpty(m_inputField.text) == false)
		{
			SubmitButton.isEnabled = true;
		}
		else if (SubmitButton.isEnabled && string.IsNullOrEmpty(m_inputField.text))
		{
			SubmitButton.isEnabled = false;
		}

		// Hides the message once the field is empty again.
		if (m_errorMessage.gameObject.activeInHierarchy && m_inputField.text == string.Empty) DisableErrorMessage();
	}

	protected override void ClientNet_OnNameDungeonResponseReceived(ServerErrorType error, string newName)
	{
		m_errorMessage.gameObject.SetActive(true);

		if (error == ServerErrorType.SERROR_SUCCESS)
		{
			// reset input fields on success
			Reset(newName);
			m_errorMessage.text = StringTables.Ui.GetValue("RENAME_SUCCESS");
			m_errorMessage.color = SuccessColor;
			// Gems are deducted locally only after the server reports success.
			GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, GameManager.CoreData.rename_dungeon_gem_cost, "rename_dungeon");
		}
		else
		{
			if (error == ServerErrorType.SERROR_DUNGEON_NAME_LENGTH_INVALID)
			{
				// The length error text takes the configured minimum and maximum name lengths as
				// format arguments.
				m_errorMessage.text = StringTables.Server.GetValue(error.ToString(), GameManager.CoreData.dungeon_name_min_length, GameManager.CoreData.dungeon_name_max_length);
			}
			else
			{
				m_errorMessage.text = StringTables.Server.GetValue(error.ToString());
			}

			m_errorMessage.color = ErrorColor;
			Reset();
		}
	}

	private void Reset(string dungeonName = null)
	{
		// The placeholder shows the new name after a success, else the player's current name. The
		// typed text is cleared and Submit disabled until Update sees new input.
		m_inputField.defaultText = dungeonName ?? GameManager.CurrentPlayer.dungeon_name;
		m_inputField.text = null;
		SubmitButton.isEnabled = false;
	}

	private void DisableErrorMessage()
	{
		m_errorMessage.gameObject.SetActive(false);
	}
}
