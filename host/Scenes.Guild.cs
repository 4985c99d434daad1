// The host: stands in for the BuildDungeon HUD's guild hall as its scene and prefabs would hold it: the HUD's
// guild button, the guild window with its tab buttons, views and dialogs, the list rows they fill (each row a
// prefab kept under a hidden holder, its buttons sending to the handlers the inspector names), and the tournament
// results splash. Fields the code reads and nothing here sets are blank placeholders of the engine stand-in.
using System;
using System.Collections;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void GuildHud(GameObject hud)
		{
			Component buildUI = Script(hud, "BuildUIController");
			// The HUD's guild button (shown while the dungeon holds a guild lair) opens the hall.
			GameObject guildButton = Obj("GuildButton", hud, UI);
			Add(guildButton, "GuildButton");
			Set(buildUI, "GuildButton", guildButton);

			Component window = HudWindow(buildUI, "GuildWindow", hud, "GuildWindow");
			GameObject w = window.gameObject;
			Button(Obj("CloseButton", w, UI), w, "CloseButtonClicked");
			// The tab buttons: each sends itself to the window's handler for its view.
			IList selectors = (IList)Activator.CreateInstance(Field(window, "SelectorButtons").FieldType);
			foreach (string[] tab in new[] { new[] { "RosterButton", "ROSTER", "RosterSelectorClicked" },
				new[] { "SearchButton", "SEARCH", "SearchSelectorClicked" }, new[] { "ChatButton", "CHAT", "ChatSelectorClicked" },
				new[] { "SettingsButton", "SETTINGS", "SettingsSelectorClicked" }, new[] { "MessagesButton", "NOTIFICATIONS", "MessagesSelectorClicked" },
				new[] { "AchievementsButton", "ACHIEVEMENTS", "AcheivementsSelectorClicked" },
				new[] { "DonateTroopsButton", "DONATE_TROOPS", "DonateTroopsSelectorClicked" } })
			{
				GameObject go = Obj(tab[0], w, UI);
				Component selector = Add(go, "GuildWindowSelectorButton");
				Set(selector, "ButtonType", Enum.Parse(Field(selector, "ButtonType").FieldType, tab[1]));
				Button(go, w, tab[2]);
				selectors.Add(selector);
			}
			Set(window, "SelectorButtons", selectors);

			// The search view: the name box, its search button, the start and leave buttons, a found guild's row.
			Component search = View(window, "SearchView", "GuildWindowSearchView");
			Input(search, "SearchBox");
			Button(Obj("SearchGuildsButton", search.gameObject, UI), search.gameObject, "SearchGuildsClicked");
			Button(Obj("StartGuildButton", search.gameObject, UI), w, "ShowCreateGuildDialog");
			Button(Obj("LeaveGuildButton", search.gameObject, UI), w, "ShowLeaveGuildDialog");
			Row(search, "GuildListItemPrefab", "GuildWindowSearchItem", new[] { "JoinButton", "OnJoinGuildClicked", "ItemButton", "OnThisClicked" });

			// Creating a guild: the name box and the start button (pressed again while the gems count down, it cancels).
			Component create = Add(Obj("CreateDialog", w, UI), "GuildWindowCreateDialog");
			Set(window, "CreateDialog", create);
			Input(create, "InputBox");
			GameObject start = Obj("StartGuildButton", create.gameObject, UI);
			Set(create, "StartGuildButton", start);
			Button(start, create.gameObject, "OnButtonClicked");
			Button(Obj("CloseButton", create.gameObject, UI), create.gameObject, "OnCloseButtonClicked");
			create.gameObject.SetActive(false);

			// The roster: a member's row opens its kick, promote, demote, visit and test buttons.
			Component roster = View(window, "RosterView", "GuildWindowRosterView");
			Row(roster, "RosterItemPrefab", "GuildWindowRosterItem", new[] { "ItemButton", "OnClickItem", "KickButton", "OnClickKick",
				"PromoteButton", "OnClickPromote", "DemoteButton", "OnClickDemote", "VisitButton", "OnClickVisit", "TestButton", "OnClickTest" });

			// Messages: invites sent (cancel; for an invitee, leave) and join requests (accept, decline, visit).
			Component notes = View(window, "NotificationsView", "GuildWindowNotificationsView");
			Row(notes, "InviteesPrefab", "GuildWindowInviteeItem", new[] { "ItemButton", "OnClicked", "CancelButton", "OnCancelClick" });
			Row(notes, "RequestersPrefab", "GuildWindowRequesterItem", new[] { "ItemButton", "OnClicked", "AcceptButton", "OnAcceptClick",
				"DeclineButton", "OnDeclineClick", "VisitButton", "OnVisitClick" });

			// Chat: the message box, its send button, a message's row; the donate and perks buttons beside it.
			Component chat = View(window, "ChatView", "GuildWindowChatView");
			Input(chat, "InputBox");
			GameObject send = Obj("SubmitButton", chat.gameObject, UI);
			Set(chat, "SubmitButton", send);
			Button(send, chat.gameObject, "OnSubmitChatClicked");
			Button(Obj("DonateButton", chat.gameObject, UI), chat.gameObject, "OnDonateClicked");
			Button(Obj("PerksButton", chat.gameObject, UI), chat.gameObject, "OnPerksClicked");
			Row(chat, "ChatItemPrefab", "GuildWindowChatItem", new string[0]);
			// The age gate the chat opens: its submit and close buttons (a date is picked by tapping its day, month and year).
			Transform gate = hud.transform.Find("AgeGate");
			if (gate != null && gate.Find("Window/SubmitButton") == null)
			{
				Button(Obj("SubmitButton", gate.Find("Window").gameObject, UI), gate.gameObject, "SubmitButtonClicked");
				Button(Obj("CloseButton", gate.Find("Window").gameObject, UI), gate.gameObject, "OnCloseButtonClicked");
			}
			GameObject scrolling = Obj("ScrollingPanel", chat.gameObject, UI);
			Set(chat, "ScrollingPanel", scrolling.AddComponent<UIPanel>());
			scrolling.AddComponent<UIDraggablePanel>();

			// Settings: the three recruiting checkboxes, a banner's icon, apply and reset.
			Component settings = View(window, "SettingsView", "GuildWindowSettingsView");
			UICheckbox[] recruiting = new UICheckbox[3];
			string[] choices = { "ClosedCheckbox", "OnClosedClicked", "InviteCheckbox", "OnInviteClicked", "PublicCheckbox", "OnPublicClicked" };
			for (int i = 0; i < 3; i++)
			{
				recruiting[i] = Obj(choices[2 * i], settings.gameObject, UI).AddComponent<UICheckbox>();
				recruiting[i].eventReceiver = settings.gameObject;
				recruiting[i].functionName = choices[2 * i + 1];
				recruiting[i].startsChecked = false;
				recruiting[i].radioButtonRoot = settings.transform;
			}
			Set(settings, "RecruitingButtons", recruiting);
			// Apply takes touches once a setting has changed (the view enables its collider).
			GameObject apply = Obj("ApplyButton", settings.gameObject, UI);
			Button(apply, settings.gameObject, "OnApply");
			Set(settings, "ApplyCollider", apply.AddComponent<BoxCollider>());
			Set(settings, "IconGrid", Obj("IconGrid", settings.gameObject, UI).AddComponent<UIGrid>());
			Button(Obj("ResetButton", settings.gameObject, UI), settings.gameObject, "OnReset");
			Row(settings, "IconPrefab", "GuildWindowGuildIcon", new string[0]);

			// The roster's test-raid panel, hidden until a member's test button opens it.
			GameObject ready = Obj("ReadyWindow", roster.gameObject, UI);
			Set(roster, "ReadyWindow", Add(ready, "RaidReadyView"));
			ready.SetActive(false);

			// Troops: the guild window's donate dialog and the HUD's withdraw dialog, each with its creature grid.
			TroopsDialog(window, "DonateTroopsDialog", w, "GuildWindowDonateTroopsDialog");
			TroopsDialog(buildUI, "WithdrawTroopsDialog", hud, "GuildWindowWithdrawTroopsDialog");

			// Achievements: the open and the completed list, each a collapsible table holding a grid of rows.
			// (its script woken once the tab first shows it, when its tables are in place)
			GameObject achievementsView = Obj("AchievementsView", w, UI);
			achievementsView.SetActive(false);
			Component achievements = Add(achievementsView, "GuildWindowAchievementsView");
			Set(window, "AchievementsView", achievements);
			foreach (string table in new[] { "IncompleteTable", "CompletedTable" })
			{
				Component t = Add(Obj(table, achievements.gameObject, UI), "CollapsibleTable");
				Obj("Grid", t.gameObject, UI).AddComponent<UIGrid>();
				Set(t, "Bounds", Obj("Bounds", t.gameObject, UI).AddComponent<UISprite>());
				Set(achievements, table, t);
			}
			Set(achievements, "DraggablePanel", DragPanel(achievements.gameObject, "Panel"));
			Row(achievements, "GuildAchievementPrefab", "GuildWindowAchievementsItem", new string[0]);
			// Perks (opened from the roster or the chat): the donate button opens the gold donation dialog, whose
			// amount is set by its buttons (zero, max) before it is confirmed or cancelled.
			Component perks = View(window, "PerksView", "GuildWindowPerksView");
			Button(Obj("ViewPerksButton", roster.gameObject, UI), roster.gameObject, "OnViewPerksClick");
			GameObject donate = Obj("DonateButton", perks.gameObject, UI);
			Set(perks, "DonateButton", donate.AddComponent<UIButtonMessage>());
			((UIButtonMessage)Field(perks, "DonateButton").GetValue(perks)).target = perks.gameObject;
			((UIButtonMessage)Field(perks, "DonateButton").GetValue(perks)).functionName = "OnDonateClick";
			Component donateDialog = Add(Obj("DonateDialog", perks.gameObject, UI), "DonateDialog");
			Set(perks, "DonateDialog", donateDialog.gameObject);
			Set(donateDialog, "PerksView", perks);
			foreach (string[] b in new[] { new[] { "ZeroButton", "OnZeroClick" }, new[] { "MaxButton", "OnMaxClick" },
				new[] { "ConfirmButton", "OnConfirmClicked" }, new[] { "CancelDonateButton", "OnCloseDialogClicked" } })
				Button(Obj(b[0], donateDialog.gameObject, UI), b[1] == "OnCloseDialogClicked" ? perks.gameObject : donateDialog.gameObject, b[1]);
			donateDialog.gameObject.SetActive(false);

			Tournaments(hud, buildUI);
			Friends(buildUI);

			// The shop's items show their price and what they hold in a resource display of one element each.
			Transform views = hud.transform.Find("Shop/Views");
			if (views != null)
				foreach (Transform view in views)
				{
					Transform item = view.Find("Prefabs/ShopItemButton");
					if (item == null) continue;
					Component button = item.GetComponent(Find("ShopItemButton"));
					foreach (string field in new[] { "NameResourceDisplay", "ResourceDisplay" })
						if (Field(button, field) != null && Field(button, field).GetValue(button) == null)
							Set(button, field, ResourceDisplay(item.gameObject, field));
				}

			// The dialog's image button (the free gems' "connect", with the platform's icon) answers as its first button.
			GameObject imageButton;
			object image = DialogButton(hud, "ImageButton1", out imageButton);
			Set(image, "ButtonImage", Obj("ButtonImage", imageButton, UI).AddComponent<UISprite>());
			imageButton.SetActive(false);
		}

		// The guild tournament: its view in the leaderboard window (the tab that opens it, its status timer), and the
		// winners splash the tournament controller opens with a bracket's results (the splash's holder hidden).
		static void Tournaments(GameObject hud, Component buildUI)
		{
			GameObject boards = (GameObject)Field(buildUI, "LeaderboardWindow").GetValue(buildUI);
			GameObject view = Obj("GuildTournamentView", boards, UI);
			Component timer = Add(view, "TournamentStateTimer");
			Component tournament = Add(view, "GuildTournamentViewController");
			Set(tournament, "StateTimer", timer);
			// Last season's winners (their rows), and the bracket's standings: a leaderboard under its hidden part.
			object winnersView = Activator.CreateInstance(Field(tournament, "Winners").FieldType);
			Set(winnersView, "WinnerPrefab", StandingRow(view));
			Set(winnersView, "Panel", DragPanel(view, "WinnersPanel"));
			Blanks(winnersView, view);
			Set(tournament, "Winners", winnersView);
			object boardView = Activator.CreateInstance(Field(tournament, "Leaderboard").FieldType);
			GameObject boardParent = Obj("LeaderboardParent", view, UI);
			Component board = Add(Obj("Leaderboard", boardParent, UI), "LeaderboardController");
			Set(board, "Panel", DragPanel(board.gameObject, "Panel"));
			Set(board, "ListItemPrefab", StandingRow(board.gameObject));
			Set(boardView, "Parent", boardParent);
			Set(boardView, "Leaderboard", board);
			Blanks(boardView, view);
			Set(tournament, "Leaderboard", boardView);
			boardParent.SetActive(false);
			Set(boards.GetComponent(Find("LeaderboardWindow")), "GuildTournamentView", view);
			view.SetActive(false);
			GameObject tab = Obj("TournamentTab", boards, UI);
			Component selector = Add(tab, "LeaderboardCategorySelector");
			Make(selector, "Label", tab).GetComponent<UILabel>().text = StringTables.Ui["LEADERBOARD_GUILD_TOURNAMENT_TITLE"];
			Button(tab, boards, "OnSelectorClick");

			Component controller = Add(Obj("TournamentController", hud, UI), "TournamentController");
			GameObject holder = Obj("TournamentSplash", hud, UI);
			Component splash = Add(Obj("TournamentWinnerSplash", holder, UI), "TournamentWinnerSplash");
			Set(controller, "WinnerSplash", splash);
			Button(Obj("ReturnButton", splash.gameObject, UI), splash.gameObject, "OnReturnToDungeonClicked");
			Component winners = Add(Obj("GuildTournament", splash.gameObject, UI), "GuildTournamentWinners");
			Set(splash, "GuildTournament", winners);
			Set(winners, "EntryParent", Obj("Entries", winners.gameObject, UI).transform);
			Component row = StandingRow(winners.gameObject);
			Set(winners, "EntryPrefab", row);
			object rows = Activator.CreateInstance(Field(winners, "Winners").FieldType);
			Set(rows, "WinnerPrefab", row);
			Set(rows, "Panel", DragPanel(winners.gameObject, "Panel"));
			Blanks(rows, winners.gameObject);
			Set(winners, "Winners", rows);
			winners.gameObject.SetActive(false);
			holder.SetActive(false);
		}

		// The leaderboard window's friends view and its tab: the social network's switch and the platform's sign-in
		// button, the list (a title row per service; a friend's row opens its invite, visit and test buttons).
		static void Friends(Component buildUI)
		{
			GameObject boards = (GameObject)Field(buildUI, "LeaderboardWindow").GetValue(buildUI);
			Component view = Add(Obj("FriendsListView", boards, UI), "GuildWindowFriendsView");
			Set(boards.GetComponent(Find("LeaderboardWindow")), "FriendsListView", view);
			GameObject social = Obj("FacebookButton", view.gameObject, UI);
			Set(view, "FacebookButton", social);
			Component toggle = Add(social, "ToggleButton");
			Set(view, "FacebookToggleButton", toggle);
			Make(toggle, "Label", social);
			GameObject platform = Obj("PlatformSocialButton", view.gameObject, UI);
			Set(view, "PlatformSocialButton", platform);
			Button(platform, view.gameObject, "OnPlatfromSocialButtonClick");
			GameObject container = Obj("FriendsContainer", view.gameObject, UI);
			Set(view, "FriendsContainer", container);
			UIDraggablePanel panel = DragPanel(container, "FriendsListPanel");
			Set(view, "FriendsDragPanel", panel);
			Set(view, "FriendsListPanel", panel.GetComponent<UIPanel>());
			Set(view, "FriendsGrid", Obj("FriendsGrid", panel.gameObject, UI).AddComponent<UIGrid>());
			Component friend = Row(view, "FriendPrefab", "GuildWindowFriendItem", new[] { "ItemButton", "OnClick",
				"InviteButton", "OnClickInvite", "VisitButton", "OnClickVisit", "TestButton", "OnClickTest" });
			foreach (Transform button in friend.transform)
				button.gameObject.SetActive(button.name == "ItemButton");
			Make(friend, "ButtonsShadow", friend.gameObject).SetActive(false);
			Row(view, "FriendsTitlePrefab", "GuildWindowFriendsTitleItem", new string[0]);
			view.gameObject.SetActive(false);
			GameObject tab = Obj("FriendsTab", boards, UI);
			Make(Add(tab, "LeaderboardCategorySelector"), "Label", tab).GetComponent<UILabel>().text = StringTables.Guild["FRIENDS_LIST_TITLE"];
			Button(tab, boards, "OnSelectorClick");
		}

		// A standing's row: the leaderboard row with its labels, background and guild icon, under a hidden holder.
		static Component StandingRow(GameObject parent)
		{
			GameObject prefabs = Obj("Prefabs", parent, UI);
			Component row = Add(Obj("LeaderboardListItem", prefabs, UI), "LeaderboardListItem");
			foreach (string label in new[] { "Rank", "Name", "Score", "Info", "Standing", "Background", "GuildIcon" })
				Make(row, label, row.gameObject);
			prefabs.SetActive(false);
			return row;
		}

		// The object and component fields of an inspector-set part (a [Serializable] class) that are left: blank
		// objects under the parent, as the engine stand-in makes for a script's own fields.
		static void Blanks(object holder, GameObject parent)
		{
			foreach (System.Reflection.FieldInfo f in holder.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
			{
				if (f.GetValue(holder) != null) continue;
				if (f.FieldType == typeof(GameObject)) f.SetValue(holder, Obj(f.Name, parent, UI));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
					f.SetValue(holder, Obj(f.Name, parent, UI).AddComponent(f.FieldType));
			}
		}

		// A resource display with one element (its icon and amount).
		static UIResourceDisplay ResourceDisplay(GameObject parent, string name)
		{
			GameObject go = Obj(name, parent, UI);
			UIResourceDisplay display = go.AddComponent<UIResourceDisplay>();
			UIResourceDisplay.ResourceDisplayElement element = new UIResourceDisplay.ResourceDisplayElement();
			element.Parent = go.transform;
			element.Icon = Obj("Icon", go, UI).AddComponent<UISprite>();
			element.Text = Obj("Text", go, UI).AddComponent<UILabel>();
			display.Elements = new[] { element };
			return display;
		}

		// A scrolled list's panel.
		static UIDraggablePanel DragPanel(GameObject parent, string name)
		{
			GameObject panel = Obj(name, parent, UI);
			panel.AddComponent<UIPanel>();
			return panel.AddComponent<UIDraggablePanel>();
		}

		// A troop dialog, hidden: its creature grid holds a grid of creature buttons (a button's prefab under a hidden
		// holder; a press and release on its Button queues one, its cancel button takes one off), the action button
		// (donate or withdraw, then cancel while it counts down), the cooldown overlay with its gem rush button (and
		// the rush's cancel while that counts down), and close.
		static void TroopsDialog(Component owner, string field, GameObject parent, string script)
		{
			Component dialog = Add(Obj(field, parent, UI), script);
			Set(owner, field, dialog);
			Component grid = CreatureGrid(dialog, "GuildCreatureGrid");
			PressAndRelease(Row(grid, "ButtonPrefab", "GuildCreatureGridButton", new[] { "CancelButton", "OnCancelClick" }));
			GameObject action = Make(dialog, "ActionButtonParent", dialog.gameObject);
			GameObject actionButton = Obj("ActionButton", action, UI);
			actionButton.AddComponent<BoxCollider>();
			Button(actionButton, dialog.gameObject, "OnActionButtonClick");
			GameObject overlay = Make(dialog, "CooldownOverlay", dialog.gameObject);
			Button(Obj("RushButton", Make(dialog, "CoolDownParent", overlay), UI), dialog.gameObject, "RushCoolDownClicked");
			Button(Obj("CancelRushButton", Make(dialog, "RushTimeParent", overlay), UI), dialog.gameObject, "CancelRushClicked");
			overlay.SetActive(false);
			Button(Obj("CloseButton", dialog.gameObject, UI), dialog.gameObject, "OnCloseButtonClicked");
			dialog.gameObject.SetActive(false);
		}

		// A guild window's view: its script on an object named after the window's field, hidden until its tab shows it.
		static Component View(Component window, string field, string script)
		{
			Component view = Add(Obj(field, window.gameObject, UI), script);
			Set(window, field, view);
			view.gameObject.SetActive(false);
			return view;
		}

		// A text box: the input, its label, and a collider that selects it for typing.
		static UIInput Input(Component owner, string field)
		{
			GameObject go = Obj(field, owner.gameObject, UI);
			UIInput input = go.AddComponent<UIInput>();
			input.label = Obj("Label", go, UI).AddComponent<UILabel>();
			go.AddComponent<BoxCollider>();
			Set(owner, field, input);
			return input;
		}

		// A list row's prefab, kept under a hidden holder as a prefab asset would be: the row's script, and for
		// each (name, handler) pair a child button sending to the row's own handler (set into the row's field of
		// that name where it has one).
		static Component Row(Component owner, string field, string script, string[] buttons)
		{
			GameObject prefabs = Obj(field + "s", owner.gameObject, UI);
			Component row = Add(Obj(field, prefabs, UI), script);
			for (int i = 0; i < buttons.Length; i += 2)
			{
				GameObject button = Obj(buttons[i], row.gameObject, UI);
				Button(button, row.gameObject, buttons[i + 1]);
				System.Reflection.FieldInfo f = row.GetType().GetField(buttons[i]);
				if (f != null) f.SetValue(row, f.FieldType == typeof(Transform) ? (object)button.transform : button);
			}
			Set(owner, field, row);
			prefabs.SetActive(false);
			return row;
		}
	}
}
