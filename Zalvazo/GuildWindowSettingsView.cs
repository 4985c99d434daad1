/*
 * Edits the guild's banner icon and recruiting status, and sends both with
 * GuildController.SendGuildUpdateRequest. UI choices update m_guildIcon and m_recruitingStatus and
 * set m_hasChanged. That flag lights the apply button and stops Refresh from replacing the pending
 * edit with incoming guild data. OnApply, Hide and a rebuilt icon grid clear it again. The grid is
 * rebuilt whenever guild client data loads, highlighting the icon that matches m_guildIcon.
 */
using System;
using dkprotocol;
using UnityEngine;

public class GuildWindowSettingsView : MonoBehaviour, IGuildWindowView
{
	public UICheckbox[] RecruitingButtons;
	public UILabel WindowTitle;
	public UIGrid IconGrid;
	public UIDraggablePanel IconDragPanel;
	public GuildWindowGuildIcon IconPrefab;
	public UISprite ApplyIcon;
	public BoxCollider ApplyCollider;
	public Color ApplyColor;
	public Color ApplyDisabledColor;

	GuildWindowGuildIcon m_selectedIcon;
	uint m_guildIcon;
	/// <summary>
	/// True while there are unapplied edits. It gates Refresh and always matches the apply button's
	/// enabled state.
	/// </summary>
	bool m_hasChanged;
	GuildRecord.GuildRecruitingStatus m_recruitingStatus = GuildRecord.GuildRecruitingStatus.OPEN;

	void Start()
	{
		// Fills the grid now if the data is already loaded, then listens for later loads.
		if (GameManager.GuildClientData != null)
		{
			GuildController_GuildClientDataLoaded(GameManager.GuildClientData);
		}

		GuildController.GuildClientDataLoaded += GuildController_GuildClientDataLoaded;
	}

	void OnDestroy()
	{
		GuildController.GuildClientDataLoaded -= GuildController_GuildClientDataLoaded;
	}

	void MarkHasChanged()
	{
		ApplyIcon.color = ApplyColor;
		ApplyCollider.enabled = true;
		m_hasChanged = true;
	}

	void ClearHasChanged()
	{
		ApplyIcon.color = ApplyDisabledColor;
		ApplyCollider.enabled = false;
		m_hasChanged = false;
	}

	public void Refresh(GuildData data)
	{
		// Incoming data only overwrites the controls when the user has nothing pending.
		if (!m_hasChanged)
		{
			SetRecruitingStatus(data.recruitingStatus);
			SetGuildIcon(data.guildIcon);
			ClearHasChanged();
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		WindowTitle.text = StringTables.Guild["SETTINGS_TITLE"];
	}

	public void Hide()
	{
		ClearHasChanged();
		gameObject.SetActive(false);
	}

	public void SetRecruitingStatus(GuildRecord.GuildRecruitingStatus recruitingStatus)
	{
		m_recruitingStatus = recruitingStatus;
		// The checkbox array is indexed by enum value minus one, so RecruitingButtons must follow
		// enum order from the value 1. A status of 0 would index −1 and throw. m_recruitingStatus
		// is set first, so a click handler reached from checking the box sees no change.
		RecruitingButtons[(int) m_recruitingStatus - 1].isChecked = true;
	}

	public void SetGuildIcon(uint guildIcon)
	{
		m_guildIcon = guildIcon;
		// If no child carries the id, m_guildIcon still changes but the earlier highlight stays.
		for (int j = 0, k = IconGrid.transform.childCount; j < k; j++)
		{
			Transform child = IconGrid.transform.GetChild(j);
			GuildWindowGuildIcon icon = child.GetComponent<GuildWindowGuildIcon>();
			if (icon != null && icon.IconId == m_guildIcon)
			{
				if (m_selectedIcon != null)
				{
					m_selectedIcon.UnhighlightButton();
				}
				m_selectedIcon = icon;
				m_selectedIcon.HighlightButton();
				break;
			}
		}
	}

	public void GuildController_GuildClientDataLoaded(GuildClientData data)
	{
		if (data != null)
		{
			// Per grid item: bind the banner, route clicks to OnClickBannerIcon, and let the item
			// drag the shared panel. Only the item matching m_guildIcon is highlighted.
			Action<GuildWindowGuildIcon, GuildClientData.GuildBannerData, int> setFunction =
				(GuildWindowGuildIcon instance, GuildClientData.GuildBannerData banner, int index) =>
				{
					instance.Set(banner);
					instance.OnClickButton = OnClickBannerIcon;
					instance.DragPanelContents.draggablePanel = IconDragPanel;

					if (instance.IconId == m_guildIcon)
					{
						m_selectedIcon = instance;
						m_selectedIcon.HighlightButton();
					}
					else
					{
						instance.UnhighlightButton();
					}
				};

			DkUtil.PopulateGrid<GuildClientData.GuildBannerData, GuildWindowGuildIcon>(IconGrid.transform, IconPrefab,
				GameManager.GuildClientData.banners, setFunction);

			IconGrid.Reposition();
			// The rebuilt grid reflects the stored icon, so any pending edit is dropped.
			ClearHasChanged();
		}
	}

	public void OnReset()
	{
		// Runs only on "yes". Both the live and pending guild data are reset before the result is
		// broadcast and sent.
		Action yesCallback = () =>
		{
			GameManager.GuildData.ResetSettings();
			GameManager.PendingGuildData.ResetSettings();
			// Refresh runs before OnApply; a pending edit is cleared first so it cannot block the
			// reset values here.
			ClearHasChanged();
			GuildController.OnGuildDataReceived(GameManager.GuildData);
			OnApply();
		};

		DialogWindow.ShowModal(
			StringTables.Guild["DIALOG_GUILD_WARNING_TITLE"],
			StringTables.Guild["DIALOG_RESET_SETTINGS_WARNING"],
			new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], yesCallback),
			new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_NO"])
		);
	}

	public void OnApply()
	{
		GuildController.SendGuildUpdateRequest(m_guildIcon, (int) m_recruitingStatus);
		ClearHasChanged();
	}

	public void OnClickBannerIcon(GuildWindowGuildIcon iconButton, uint bannerIconId)
	{
		m_guildIcon = bannerIconId;

		// The old highlight is removed only when a different icon was clicked.
		if (m_selectedIcon != null && m_selectedIcon.IconId != iconButton.IconId)
		{
			m_selectedIcon.UnhighlightButton();
		}
		m_selectedIcon = iconButton;

		AudioController.PostEvent(AudioController.Ui.Clicked);
		MarkHasChanged();
	}

	public void OnClosedClicked(bool isActive)
	{
		// Only a checkbox turning on counts, and only if it changes the status; re-picking the
		// current status marks nothing.
		if (isActive && m_recruitingStatus != GuildRecord.GuildRecruitingStatus.CLOSED)
		{
			m_recruitingStatus = GuildRecord.GuildRecruitingStatus.CLOSED;
			MarkHasChanged();
		}
	}

	public void OnInviteClicked(bool isActive)
	{
		if (isActive && m_recruitingStatus != GuildRecord.GuildRecruitingStatus.INVITE_ONLY)
		{
			m_recruitingStatus = GuildRecord.GuildRecruitingStatus.INVITE_ONLY;
			MarkHasChanged();
		}
	}

	public void OnPublicClicked(bool isActive)
	{
		if (isActive && m_recruitingStatus != GuildRecord.GuildRecruitingStatus.OPEN)
		{
			m_recruitingStatus = GuildRecord.GuildRecruitingStatus.OPEN;
			MarkHasChanged();
		}
	}
}
