// The host's BuildDungeon HUD for the session area (settings, leaderboards, quests, inbox, achievements, the
// rate-the-app popup, the slot machine, the tutorial window's speakers for hints): the buttons a user clicks and the
// buttons of the windows Scenes.ProgressWindows made, each a UIButtonMessage to the handler the scene's inspector
// would have named, or the game's own button script.
using System;
using ScoreType = dkprotocol.ScoreType;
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
			// The reward window a claim pays through, hidden (its own object is the part it shows): the chest prefab (its
			// controller and animation) that it spawns at its chest parent, the gems it pays, and the screen-wide tap
			// target whose taps shake and open the chest, then close the window.
			GameObject rewardGo = Obj("RewardWindow", quests, UI);
			Component reward = Add(rewardGo, "RewardWindow");
			Set(reward, "Parent", rewardGo);
			GameObject chest = Obj("RewardChest", questPrefabs, UI3D);
			Component chestController = Add(chest, "RewardChestController");
			Set(chestController, "Root", chest);
			Set(chestController, "Animator", chest.AddComponent<Animation>());
			Set(reward, "ChestPrefab", chest);
			Make(reward, "ChestParent", rewardGo);
			UIResourceDisplay payout = ResourceDisplay(rewardGo, "Payout");
			payout.Elements[0].Resource = ResourceMeter.Resource.Gems;
			Set(reward, "Payout", payout);
			Button(ScreenCollider("ChestCollider", rewardGo, -50f), rewardGo, "OnPressed");
			Set(quests.GetComponent(Find("QuestWindow")), "RewardWindow", reward);
			rewardGo.SetActive(false);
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
			SessionSupportPages(menuUI);
			SessionGameSettings(menuUI);
			SessionWhatsNew(hud);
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
				// The board's score kinds, a selector each (named and labelled by its kind) that asks the board for its kind.
				GameObject boardGo = view.transform.Find(board).gameObject;
				ScoreType[] kinds = board.StartsWith("Player") ? new[] { ScoreType.PLAYER_EVIL, ScoreType.PLAYER_COMBAT_POINTS,
					ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED, ScoreType.PLAYER_RESOURCES_PLUNDERED } : new[] { ScoreType.GUILD_EVIL };
				LeaderboardSelector[] kindSelectors = new LeaderboardSelector[kinds.Length];
				for (int i = 0; i < kinds.Length; i++)
				{
					LeaderboardSelector selector = Obj(kinds[i].ToString(), boardGo, UI).AddComponent<LeaderboardSelector>();
					selector.ScoreType = kinds[i];
					selector.Label = Obj("Label", selector.gameObject, UI).AddComponent<UILabel>();
					selector.Label.text = kinds[i].ToString();
					selector.Background = Obj("Background", selector.gameObject, UI).AddComponent<UISprite>();
					selector.SelectedTextColor = selector.SelectedBackgroundColor = Color.white;
					selector.DeselectedTextColor = selector.DeselectedBackgroundColor = Color.grey;
					Button(selector.gameObject, boardGo, "OnSelectorClick");
					kindSelectors[i] = selector;
				}
				boardGo.GetComponent<LeaderboardController>().Selectors = kindSelectors;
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
		// back, the platform's sign-in button and switch, the social network's switch; the usage page's switch, the
		// contact page's feedback form and the form's submit button.
		static void SessionSettings(Component menuUI)
		{
			GameObject settings = SessionWindow(menuUI, "SettingsWindow");
			GameObject main = settings.transform.Find("MainMenu").gameObject;
			foreach (string page in new[] { "About", "Support", "Usage", "Credits", "EULA", "Terms", "Privacy", "FAQ", "WhatsNew" })
				Button(Obj(page + "Button", main, UI), settings, "On" + page + "Clicked");
			// The privacy seal's and the forums' web pages.
			foreach (string page in new[] { "TRUSTe", "Forums" })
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
			// The platform's sign-in switch, which finds itself by this name to change its sprite.
			Obj("Icon", Add(Obj("Google Play Button", settings, UI), "GooglePlayButton").gameObject, UI).AddComponent<UISprite>();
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
			SessionSoundSettings((SoundSettingsWindow)sound);
		}

		// The sound settings' five volume sliders (in the order of the sound types), bars 400 units long stacked at the
		// screen's middle, each telling the window of its value; the outputs (earbuds, headphones, speakers) and the
		// subtitles (off, on), each a radio group of its own, every output box and the subtitles' on box telling the window.
		static void SessionSoundSettings(SoundSettingsWindow sound)
		{
			string[] types = { "Master", "UI", "Music", "Voice", "SFX" };
			for (int i = 0; i < sound.VolumeSliders.Length && i < types.Length; i++)
			{
				UISlider slider = sound.VolumeSliders[i];
				slider.gameObject.name = types[i] + "Slider";
				slider.transform.localPosition = new Vector3(0f, 120f - 60f * i, -5f);
				slider.gameObject.AddComponent<BoxCollider>().size = new Vector3(400f, 40f, 1f);
				slider.eventReceiver = sound.gameObject;
				slider.functionName = "On" + types[i] + "SliderChange";
			}
			foreach (string[] group in new[] { new[] { "Outputs", "Earbuds", "Headphones", "Speakers" }, new[] { "Subtitles", "SubtitlesOff", "SubtitlesOn" } })
			{
				UICheckbox[] boxes = group[0] == "Outputs" ? sound.OptimizeOptionButtons : sound.SubtitlesButtons;
				Transform root = Obj(group[0], sound.gameObject, UI).transform;
				for (int i = 0; i < boxes.Length && i + 1 < group.Length; i++)
				{
					boxes[i].gameObject.name = group[i + 1];
					boxes[i].transform.parent = root;
					boxes[i].radioButtonRoot = root;
					boxes[i].startsChecked = false;
					if (group[i + 1] == "SubtitlesOff") continue;
					boxes[i].eventReceiver = sound.gameObject;
					boxes[i].functionName = group[i + 1] == "SubtitlesOn" ? "OnSubtitlesActivate" : "On" + group[i + 1] + "Activate";
				}
			}
		}

		// The report page's categories and the contact page's store-purchase and resource-spending categories with their
		// issues: each category or issue a SupportCategorySelector whose label is the form's category or issue, its click
		// telling the page; the report's categories on its list, the contact page's categories on its main menu (shown
		// and hidden with it) and each issue on its category's list. Each page's title label is inside the title it hides.
		static void SessionSupportPages(Component menuUI)
		{
			GameObject settings = SessionWindow(menuUI, "SettingsWindow");
			ReportMenu report = settings.transform.Find("ReportMenu").GetComponent<ReportMenu>();
			report.CategoryTitleParent = Obj("CategoryTitleParent", report.gameObject, UI);
			report.CategoryTitle = Obj("CategoryTitle", report.CategoryTitleParent, UI).AddComponent<UILabel>();
			report.MainReportMenu = Obj("MainReportMenu", report.gameObject, UI);
			foreach (string category in new[] { "NAME", "CONTENT", "BEHAVIOR", "VIOLENCE", "TERRORISM", "SUICIDE", "ENDANGERMENT", "SOLICITATION" })
				SessionSupportButton(report.MainReportMenu, "REPORT_CATEGORY_" + category, report.gameObject, "OnReportCategoryClicked");
			ContactMenu contact = settings.transform.Find("ContactMenu").GetComponent<ContactMenu>();
			contact.CategoryTitleParent = Obj("CategoryTitleParent", contact.gameObject, UI);
			contact.CategoryTitle = Obj("CategoryTitle", contact.CategoryTitleParent, UI).AddComponent<UILabel>();
			contact.MainContactMenu = Obj("MainContactMenu", contact.gameObject, UI);
			contact.StorePurchaseIssueView = Obj("StorePurchaseIssueView", contact.gameObject, UI);
			contact.ResourceSpendingIssueView = Obj("ResourceSpendingIssueView", contact.gameObject, UI);
			foreach (string[] kind in new[] { new[] { "StorePurchase", "PURCHASE_CATEGORY_", "GEMS", "BOOST", "IMPS", "RESOURCES", "RUSH", "DAILY" },
				new[] { "ResourceSpending", "SPEND_CATEGORY_", "BUILDING", "SPELL", "MINION", "RAID" } })
			{
				Button(Obj(kind[0] + "Button", contact.MainContactMenu, UI), contact.gameObject, "On" + kind[0] + "CategoryClicked");
				GameObject issues = kind[0] == "StorePurchase" ? contact.StorePurchaseIssueView : contact.ResourceSpendingIssueView;
				for (int i = 2; i < kind.Length; i++)
					SessionSupportButton(issues, kind[1] + kind[i], contact.gameObject, "On" + kind[0] + "IssueClicked");
				issues.SetActive(false);
			}
		}

		// A category or issue button named after its text's key, its label showing the text.
		static void SessionSupportButton(GameObject parent, string key, GameObject page, string function)
		{
			SupportCategorySelector selector = Obj(key, parent, UI).AddComponent<SupportCategorySelector>();
			selector.Label = Obj("Label", selector.gameObject, UI).AddComponent<UILabel>();
			selector.Label.text = StringTables.Support[key];
			Button(selector.gameObject, page, function);
		}

		// The what's-new window's entry slots (three, each with its icon, title and text) and its close button.
		static void SessionWhatsNew(GameObject hud)
		{
			WhatsNewWindow news = hud.transform.Find("WhatsNewWindow").GetComponent<WhatsNewWindow>();
			for (int i = 0; i < 3; i++)
			{
				GameObject go = Obj("Entry" + i, news.WindowRoot, UI);
				news.Entries.Add(new WhatsNewWindow.EntrySlot { Root = go, Icon = Obj("Icon", go, UI).AddComponent<UISprite>(),
					Title = Obj("Title", go, UI).AddComponent<UILabel>(), Description = Obj("Description", go, UI).AddComponent<UILabel>() });
			}
			Button(Obj("CloseButton", news.WindowRoot, UI), news.gameObject, "OnCloseClicked");
		}
	}
}
