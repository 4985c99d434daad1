// The host's BuildDungeon HUD for the session area (settings, leaderboards, quests, inbox, achievements, the
// rate-the-app popup, the slot machine, the tutorial window's speakers for hints): the buttons a user clicks and the
// buttons of the windows Scenes.ProgressWindows made, each a UIButtonMessage to the handler the scene's inspector
// would have named, or the game's own button script.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void SessionHud(GameObject hud)
		{
			Component buildUI = Script(hud, "BuildUIController");
			Component menuUI = Script(hud, "MenuUIController");

			// The HUD's buttons; the inbox's (NotificationsHudButton) is already there.
			foreach (string script in new[] { "LeaderboardButton", "QuestButton", "AchievementsButton" })
				Add(Obj(script, hud, UI), script);
			// The menu bar: the settings pages, the game settings, achievements and the platform's boards.
			GameObject barObj = Obj("MenuBar", hud, UI);
			Component bar = Add(barObj, "MenuBar");
			GameObject platform = Obj("GooglePlayOnlyButtons", barObj, UI);
			Set(bar, "GooglePlayOnlyButtons", platform);
			Button(Obj("SettingsButton", barObj, UI), barObj, "OnMenuClicked");
			Button(Obj("GameSettingsButton", barObj, UI), barObj, "OnGameMenuClicked");
			Button(Obj("MenuAchievementsButton", barObj, UI), barObj, "OnAchievementsClicked");
			Button(Obj("PlatformLeaderboardButton", platform, UI), barObj, "OnGooglePlayLeaderboardClicked");
			Button(Obj("PlatformAchievementsButton", platform, UI), barObj, "OnGooglePlayAchievementsClicked");

			SessionLeaderboards(buildUI);
			GameObject quests = SessionWindow(buildUI, "QuestWindow");
			Button(Obj("BackButton", quests, UI), quests, "OnBackButtonClicked");
			// The quest card prefab with its abandon and claim buttons, under a hidden holder.
			GameObject questPrefabs = Obj("Prefabs", quests, UI);
			Component card = Add(Obj("QuestItem", questPrefabs, UI), "QuestItem");
			Button(Obj("AbandonButton", card.gameObject, UI), card.gameObject, "OnAbandon");
			Button(Obj("ClaimButton", card.gameObject, UI), card.gameObject, "OnPressed");
			Set(quests.GetComponent(Find("QuestWindow")), "ItemPrefab", card);
			questPrefabs.SetActive(false);

			GameObject inbox = SessionWindow(buildUI, "NotificationsWindow");
			Button(Obj("BackButton", inbox, UI), inbox, "OnBackButtonClicked");

			SessionAchievements(menuUI);
			// The unlock popup's close button shows the next unlocked rank, or closes it.
			Transform unlocked = hud.transform.Find("AchievementUnlockedWindow");
			Button(Obj("CloseButton", unlocked.Find("WindowRoot").gameObject, UI), unlocked.gameObject, "OnCloseClicked");
			GameObject rate = SessionWindow(buildUI, "RateMyAppWindow");
			foreach (string choice in new[] { "Rate", "Later", "Never" })
				Button(Obj(choice + "Button", rate, UI), rate, "On" + choice + "Clicked");

			SessionSettings(menuUI);
			SessionGameSettings(menuUI);
			SessionTutorialWindow(hud);
			SessionNameDungeonWindow(hud);

			// The slot machine: the HUD's button opens its window (its wheel does nothing yet), the back button closes it.
			GameObject controller = buildUI.gameObject;
			GameObject slots = HudWindow(buildUI, "SlotMachineWindow", hud, "SlotWheelSpin").gameObject;
			Button(Obj("SlotMachineButton", hud, UI), controller, "OpenSlotMachineClicked");
			Button(Obj("BackButton", slots, UI), controller, "CloseSlotMachineClicked");
		}

		// The tutorial's naming window (its naming step shows it): the name's input, which hands the typed name to the
		// window on return, the submit button, the error label; hidden.
		static void SessionNameDungeonWindow(GameObject hud)
		{
			Transform tutorial = hud.transform.Find("TutorialController");
			Component controller = tutorial == null ? null : tutorial.GetComponent(Find("TutorialController"));
			if (controller == null) return;
			GameObject go = Obj("NameDungeonWindow", tutorial.gameObject, UI);
			Component window = Add(go, "NameDungeonWindow");
			UIInput input = Obj("NameInput", go, UI).AddComponent<UIInput>();
			input.gameObject.AddComponent<BoxCollider>();
			input.label = Obj("Label", input.gameObject, UI).AddComponent<UILabel>();
			input.eventReceiver = go;
			Set(window, "m_inputField", input);
			Make(window, "m_errorMessage", go);
			Make(window, "m_background", go);
			Button(Obj("SubmitButton", go, UI), go, "OnButtonSubmit");
			Set(controller, "nameDungeonWindow", window);
			go.SetActive(false);
		}

		// The tutorial window's two speakers (the narrator, the antagonist): each a window, a picture that tweens in
		// and out (telling the window when it has), a text that bounces and its label; the narrator's three pictures,
		// the antagonist's one; and the screen-wide collider whose tap goes on to the next step.
		static void SessionTutorialWindow(GameObject hud)
		{
			Transform holder = hud.transform.Find("TutorialWindow");
			Component window = holder == null ? null : holder.GetComponent(Find("TutorialWindow"));
			if (window == null) return;
			GameObject anchor = Obj("TutorialWindowAnchor", holder.gameObject, UI);
			Set(window, "TutorialWindowAnchor", anchor);
			GameObject collider = ScreenCollider("ColliderBackground", anchor, -40f);
			collider.AddComponent<UISlicedSprite>();
			Button(collider, holder.gameObject, "OnTapToContinue");
			Set(window, "ColliderBackground", collider);
			collider.SetActive(false);
			// The pointing hand, loaded by its path (the loading screen's imp shows it too): its animation on the inner of two holders.
			Set(window, "ArrowObjectPrefabPath", "UI/TutorialHand");
			Resources.RegisterPrefab("UI/TutorialHand", delegate (GameObject root) { Obj("Point", Obj("Hand", root, UI), UI).AddComponent<Animation>(); });
			string[] speakers = { "Narrator", "Antagonist" };
			GameObject[] windows = new GameObject[2], pictures = new GameObject[2], texts = new GameObject[2];
			UILabel[] labels = new UILabel[2];
			for (int i = 0; i < 2; i++)
			{
				windows[i] = Obj(speakers[i] + "Window", anchor, UI);
				pictures[i] = Obj(speakers[i] + "Picture", windows[i], UI);
				TweenPosition slide = pictures[i].AddComponent<TweenPosition>();
				slide.eventReceiver = holder.gameObject;
				slide.enabled = false;
				texts[i] = Obj(speakers[i] + "Text", windows[i], UI);
				texts[i].AddComponent<TweenScale>().enabled = false;
				labels[i] = Obj("Label", texts[i], UI).AddComponent<UILabel>();
				windows[i].SetActive(false);
				pictures[i].SetActive(false);
				texts[i].SetActive(false);
			}
			Set(window, "CharacterWindows", windows);
			Set(window, "CharacterImageAnchors", pictures);
			Set(window, "CharacterTextObjects", texts);
			Set(window, "CharacterLabels", labels);
			foreach (string[] images in new[] { new[] { "NarratorImages", "0", "Normal", "Scared", "Happy" }, new[] { "AntagonistImages", "1", "Normal" } })
			{
				UIWidget[] widgets = new UIWidget[images.Length - 2];
				for (int i = 0; i < widgets.Length; i++)
					widgets[i] = Obj(images[i + 2], pictures[int.Parse(images[1])], UI).AddComponent<UISprite>();
				Set(window, images[0], widgets);
			}
			anchor.SetActive(false);
			Component controller = Script(hud, "TutorialController");
			Set(controller, "tutorialWindow", window);
		}

		// The buttons the tutorial's tap steps point at: the HUD's raid and shop buttons and the raid list's player raid
		// button, each telling the tutorial (its exception object) when it is clicked.
		static partial void SessionTutorialButtons(GameObject hud)
		{
			bool inTutorial = GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.saved_tutorial_sequence != TutorialSequenceID.TUTORIAL_COMPLETE;
			foreach (string path in new[] { "HUD/RaidButton", "RaidWindow/SelectView/PvpButton", "HUD/ShopButton" })
			{
				Transform button = hud.transform.Find(path);
				if (button == null) continue;
				UIExceptionObject exception = button.gameObject.AddComponent<UIExceptionObject>();
				if (inTutorial) HandMark(exception);
				exception.tutorialSequences = new[] { path.EndsWith("RaidButton") ? TutorialSequenceID.TUTORIAL_TAP_RAID_TO_ATTACK
					: path.EndsWith("ShopButton") ? TutorialSequenceID.TUTORIAL_SPIKE_TRAP_OPEN_SHOP : TutorialSequenceID.TUTORIAL_TAP_MISSION_TO_ATTACK };
				Button(button.gameObject, button.gameObject, "EndAssociatedTutorial");
			}
			// In the tutorial, the shop's item buttons (each view's prefab): an item's button points out the steps its item names.
			Transform views = hud.transform.Find("Shop/Views");
			if (views != null && inTutorial)
				foreach (Transform view in views)
				{
					Transform item = view.Find("Prefabs/ShopItemButton/Button");
					if (item == null) continue;
					HandMark(item.gameObject.AddComponent<ShopItemException>());
					Button(item.gameObject, item.gameObject, "EndAssociatedTutorial");
				}
			// In the scout raid: the spell bar's button the tap-spell step points at, and the floor tile where the
			// tutorial releases its chicken (a free tile of the scouting dungeon).
			Transform spell = hud.transform.Find("SpellbookController/Prefabs/SpellButtonPrefab");
			if (spell == null || !inTutorial) return;
			HandMark(spell.gameObject.AddComponent<UIExceptionObject>()).tutorialSequences = new[] { TutorialSequenceID.TUTORIAL_TAP_SPELL };
			Button(spell.gameObject, spell.gameObject, "EndAssociatedTutorial");
			Component tutorial = Script(hud, "TutorialController");
			Set(tutorial, "chickenStartX", 8);
			Set(tutorial, "chickenStartY", 4);
		}

		// The widget an exception object's pointing hand anchors to: the button's background.
		static UIExceptionObject HandMark(UIExceptionObject exception)
		{
			exception.anchorWidget = Obj("Background", exception.gameObject, UI).AddComponent<UISprite>();
			return exception;
		}

		// The shop item button's exception object (the item prefab's): it takes the tutorial steps its button's item
		// names (the item's PurchaseTutorialSequences) that the tutorial's data has, when the button starts.
		class ShopItemException : UIExceptionObject
		{
			protected override void Start()
			{
				ShopItemData item = transform.parent.GetComponent<ShopItemButton>().ItemData;
				TutorialData steps = TutorialDataFactory.GetTutorialData();
				tutorialSequences = item == null || item.PurchaseTutorialSequences == null ? new TutorialSequenceID[0]
					: item.PurchaseTutorialSequences.FindAll(steps.TutorialSequences.ContainsKey).ToArray();
				base.Start();
			}
		}

		// The raid HUD's tutorial window, for the first-time tutorial's raids (their steps show in it) and the hints of later raids.
		static partial void SessionRaidHud(GameObject hud)
		{
			SessionTutorialWindow(hud);
			SessionNameDungeonWindow(hud);   // its controller's naming window, hidden (a blank one would show at load)
		}

		// The window object a controller's field holds.
		static GameObject SessionWindow(Component owner, string field)
		{
			return (GameObject)Field(owner, field).GetValue(owner);
		}

		// The leaderboard window's tabs (the boards, the league), its back button, the player and guild tabs of its
		// boards, and each row's visit button. A tab's label holds the title the window compares selections with.
		static void SessionLeaderboards(Component buildUI)
		{
			GameObject boards = SessionWindow(buildUI, "LeaderboardWindow");
			Button(Obj("BackButton", boards, UI), boards, "OnBackButtonClicked");
			string[][] tabs = { new[] { "LeaderboardsTab", StringTables.Ui["LEADERBOARD_TITLE"] },
				new[] { "LeagueTab", StringTables.League["LEAGUE_DROPDOWN_TITLE"] } };
			for (int i = 0; i < tabs.Length; i++)
			{
				GameObject go = Obj(tabs[i][0], boards, UI);
				Component tab = Add(go, "LeaderboardCategorySelector");
				Make(tab, "Label", go).GetComponent<UILabel>().text = tabs[i][1];
				Button(go, boards, "OnSelectorClick");
			}
			// The window marks the chosen tab among all of them (the guild tournament's too).
			Type tabType = Find("LeaderboardCategorySelector");
			Component[] allTabs = Array.FindAll(boards.GetComponentsInChildren<Component>(true), c => c.transform.parent == boards.transform && tabType.IsInstanceOfType(c));
			Array selectors = Array.CreateInstance(tabType, allTabs.Length);
			Array.Copy(allTabs, selectors, allTabs.Length);
			Field(boards.GetComponent(Find("LeaderboardWindow")), "Selectors").SetValue(boards.GetComponent(Find("LeaderboardWindow")), selectors);

			GameObject view = boards.transform.Find("LeaderboardView").gameObject;
			string[][] views = { new[] { "PlayersTab", StringTables.Ui["LEADERBOARD_PLAYER_TITLE"] },
				new[] { "GuildsTab", StringTables.Ui["LEADERBOARD_GUILD_TITLE"] } };
			Type viewType = Find("LeaderboardViewSelector");
			Array viewTabs = Array.CreateInstance(viewType, views.Length);
			for (int i = 0; i < views.Length; i++)
			{
				GameObject go = Obj(views[i][0], view, UI);
				Component tab = Add(go, "LeaderboardViewSelector");
				Make(tab, "m_selectorLabel", go).GetComponent<UILabel>().text = views[i][1];
				Button(go, view, "OnViewSelectorClick");
				viewTabs.SetValue(tab, i);
			}
			Field(view.GetComponent(Find("LeaderboardViewSwitcher")), "Selectors").SetValue(view.GetComponent(Find("LeaderboardViewSwitcher")), viewTabs);

			foreach (string board in new[] { "PlayerLeaderboardView", "GuildLeaderboardView" })
			{
				Component row = view.transform.Find(board + "/Prefabs/LeaderboardListItem").GetComponent(Find("LeaderboardListItem"));
				// The visit button shows on a tapped row (another player's).
				GameObject visit = Obj("VisitButton", row.gameObject, UI);
				Set(row, "ActionButton", visit);
				Button(visit, row.gameObject, "OnActionClicked");
				visit.SetActive(false);
			}
		}

		// The achievements window: its three sections (each a grid under its table), the row prefab with its claim
		// button, and the back button.
		static void SessionAchievements(Component menuUI)
		{
			GameObject window = SessionWindow(menuUI, "AchievementsWindow");
			Component achievements = window.GetComponent(Find("AchievementsWindow"));
			foreach (string table in new[] { "UnclaimedTable", "IncompleteTable", "CompletedTable" })
			{
				GameObject go = Obj(table, window, UI);
				Component collapsible = Add(go, "CollapsibleTable");
				GameObject rows = Obj("Rows", go, UI);
				rows.AddComponent<UIGrid>();
				Set(collapsible, "ChildRoot", rows);
				Set(collapsible, "Bounds", Obj("Bounds", go, UI).AddComponent<UISprite>());
				Set(achievements, table, collapsible);
			}
			GameObject prefabs = Obj("Prefabs", window, UI);
			Component row = Add(Obj("AchievementsWindowListItem", prefabs, UI), "AchievementsWindowListItem");
			GameObject claim = Obj("ClaimButton", row.gameObject, UI);
			Set(row, "ClaimButtonAnchor", claim);
			Button(claim, row.gameObject, "ClaimButtonClicked");
			Set(achievements, "AchievementPrefab", row);
			prefabs.SetActive(false);
			Button(Obj("BackButton", window, UI), window, "OnBackButtonClicked");
		}

		// The settings window: the main page's buttons to each page, the support page's to contact and report, close and
		// back, the platform's sign-in and the social network's switch; the usage page's switch, the contact page's
		// feedback form and the form's submit button.
		static void SessionSettings(Component menuUI)
		{
			GameObject settings = SessionWindow(menuUI, "SettingsWindow");
			GameObject main = settings.transform.Find("MainMenu").gameObject;
			foreach (string page in new[] { "About", "Support", "Usage", "Credits", "EULA", "Terms", "Privacy", "FAQ", "WhatsNew" })
				Button(Obj(page + "Button", main, UI), settings, "On" + page + "Clicked");
			// The support page leads on to the contact and report pages (their back goes to it).
			GameObject support = settings.transform.Find("SupportMenu").gameObject;
			foreach (string page in new[] { "Contact", "Report" })
				Button(Obj(page + "Button", support, UI), settings, "On" + page + "Clicked");
			Button(Obj("CloseButton", settings, UI), settings, "OnCloseButtonClicked");
			GameObject back = Obj("BackButton", settings, UI);
			Set(settings.GetComponent(Find("SettingsWindow")), "BackButton", back);
			Button(back, settings, "OnBackButtonClicked");
			// The social network's sign-in switch: a toggle with its label (the window gives it its texts and callbacks).
			ToggleButton facebook = Obj("FacebookButton", settings, UI).AddComponent<ToggleButton>();
			facebook.Label = Obj("Label", facebook.gameObject, UI).AddComponent<UILabel>();
			Set(settings.GetComponent(Find("SettingsWindow")), "FacebookButton", facebook);
			Button(settings.transform.Find("GameCenterButton").gameObject, settings, "OnGameCenterClicked");
			GameObject usage = settings.transform.Find("UsageMenu").gameObject;
			Button(Obj("UsageSharingButton", usage, UI), usage, "OnButtonClicked");
			GameObject contact = settings.transform.Find("ContactMenu").gameObject;
			foreach (string kind in new[] { "PositiveFeedback", "NegativeFeedback", "BugReport" })
				Button(Obj(kind + "Button", contact, UI), contact, "On" + kind + "Clicked");
			GameObject form = settings.transform.Find("FormMenu").gameObject;
			Button(Obj("SubmitButton", form, UI), form, "OnSubmit");
		}

		// The game settings: the push and hint switches (an off and an on box each, the on box telling the window),
		// the install buttons and the close button; the sound settings' notification choices.
		static void SessionGameSettings(Component menuUI)
		{
			GameObject window = SessionWindow(menuUI, "GameSettingsWindow");
			Component settings = window.GetComponent(Find("GameSettingsWindow"));
			Add(window, "GameSettingsWindowController");
			Button(Obj("CloseButton", window, UI), window, "OnCloseButtonClicked");
			foreach (string[] toggle in new[] { new[] { "PushNotificationButtons", "PushNotifications", "PUSH_NOTIFICATIONS_SETTING" },
				new[] { "PVEHintsButtons", "PVEHints", "PVE_HINTS_SETTING" } })
			{
				GameObject root = Obj(toggle[1], window, UI);
				UICheckbox[] boxes = new UICheckbox[2];
				for (int state = 0; state < 2; state++)
				{
					UICheckbox box = Obj(toggle[1] + (state == 0 ? "Off" : "On"), root, UI).AddComponent<UICheckbox>();
					box.radioButtonRoot = root.transform;
					box.startsChecked = PlayerPrefs.GetInt(toggle[2], 1) == state;
					if (state == 1)
					{
						box.eventReceiver = window;
						box.functionName = "On" + toggle[1] + "Activate";
					}
					boxes[state] = box;
				}
				Set(settings, toggle[0], boxes);
			}
			// The install buttons, each with its label.
			foreach (string item in new[] { "Ringtone", "Wallpaper" })
			{
				GameObject install = Obj("Install" + item + "Button", window, UI);
				Obj("Label", install, UI).AddComponent<UILabel>();
				Set(settings, "Install" + item + "Button", install.AddComponent<UIButton>());
				Button(install, window, "OnInstall" + item);
			}
			// The sound settings' notification choices (sound, voice, silent), each telling the window of its state.
			Component sound = window.transform.Find("SoundSettingsWindow").GetComponent(Find("SoundSettingsWindow"));
			UICheckbox[] notify = (UICheckbox[])Field(sound, "NotifyOptionButtons").GetValue(sound);
			string[] names = { "SFX", "Voice", "Silent" };
			for (int i = 0; i < notify.Length && i < names.Length; i++)
			{
				notify[i].gameObject.name = names[i] + "NotifyButton";
				notify[i].radioButtonRoot = sound.transform;
				notify[i].startsChecked = false;
				notify[i].eventReceiver = sound.gameObject;
				notify[i].functionName = "On" + names[i] + "NotifyActivate";
			}
		}
	}
}
