// The host: stands in for the game's scene and prefab files, which are not here. For each scene the
// code loads it names the scripts the scene holds and the inspector settings the code relies on
// (button targets, the loading screen's panels and dialogs, screen-wide touch colliders). Scripts are
// named by type and found in the game's assembly at run time; one that is not there is reported and
// left out. References left null are filled with blank objects by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static Dictionary<string, Type> s_Types;
		static readonly HashSet<string> s_Missing = new HashSet<string>();

		static int UI { get { return LayerMask.NameToLayer("UI"); } }
		static int UI3D { get { return LayerMask.NameToLayer("3DUI"); } }

		const string TransitionScreenPath = "Loading/TransitionScreen";

		public static void RegisterAll()
		{
			EngineHost.RegisterScene("TitleScreen", TitleScreen);
			EngineHost.RegisterScene("BuildDungeon", BuildDungeon);
			EngineHost.RegisterScene("DungeonView", DungeonView);
			EngineHost.RegisterScene("VisitView", VisitView);
			EngineHost.RegisterScene("RaidDungeon", RaidDungeon);
			RegisterPrefabs();
		}

		// ---- scenes --------------------------------------------------------------------------------

		static void TitleScreen()
		{
			// The loading screen sits under the title's UI root; keeping it across loads keeps that root and its camera.
			GameObject root = UiRoot();
			LoadingScreen(root);

			GameObject loading3D = Obj("Loading3DUI", null, UI3D);
			Component l3d = Add(loading3D, "Loading3DUI");
			Set(l3d, "Loading3DUIRoot", Obj("Loading3DUIRoot", loading3D, UI3D));
			Set(l3d, "TransitionScreenPath", TransitionScreenPath);
			Camera3D(loading3D);

			foreach (string name in new[] { "NetworkController", "NimbleController", "SocialController", "TelemetryManager",
				"HockeyApp", "LoginController", "InstallationDialogsController" })
				Single(name);
			GameObject notifications = Single("NotificationController");
			Add(notifications, "NotificationServicesAndroid");
			Common();
		}

		static void BuildDungeon()
		{
			Dungeon();
			foreach (string name in new[] { "CreatureSpawnControllerBuild", "JobController", "TurnController", "InputController",
				"EffectController", "DungeonTombstoneController", "ProjectileSpawnController", "SpellsController", "DigController" })
				Single(name);
			// Post-login popups and links: they read the player and the build HUD, so they come with the dungeon.
			Single("LoginUIController");
			Single("DeepLinkingController");
			GameObject hud = Hud(new[] { "BuildUIController", "MenuUIController", "TutorialController", "TutorialWindow", "DialogWindow",
				"GuildController", "NotificationsHudButton", "BadgeController", "UserGuidanceWindow", "HelpDialogController",
				"CenterScreenMessage", "SpenderConversionOfferController", "WhatsNewWindow", "FloatingUIController",
				"PopupController", "HealthBarPanelController", "PanelManager", "ReplayDialogWindow", "ActiveSpellUI" });
			// The age gate (opened from the guild chat) starts hidden, its title inside its window.
			Component ageGate = Add(Obj("AgeGate", hud, UI), "AgeGate");
			if (ageGate != null)
			{
				GameObject window = Obj("Window", ageGate.gameObject, UI);
				Set(ageGate, "Window", window);
				Make(ageGate, "Title", window);
				window.SetActive(false);
				// Its date button prefab, kept under a hidden holder as a prefab asset would be (its collider takes no touches).
				GameObject prefabs = Obj("Prefabs", ageGate.gameObject, UI);
				Make(ageGate, "AgeGateButtonPrefab", prefabs);
				prefabs.SetActive(false);
			}
			ProgressWindows(hud);
			ShopWindows(hud);
			DialogParts(Script(hud, "DialogWindow"));
			BuildHud(hud);
			GuildHud(hud);
			SessionHud(hud);
			RaidEntry(hud);
			ReplayEntry(hud);
			SessionTutorialButtons(hud);
			Common();
		}

		// The HUD's buttons and windows of each area, in Scenes.<Area>.cs.
		static partial void BuildHud(GameObject hud);
		static partial void GuildHud(GameObject hud);
		static partial void SessionHud(GameObject hud);
		static partial void RaidHud(GameObject hud);
		static partial void VisitHud(GameObject hud);
		static partial void RaidEntry(GameObject hud);
		static partial void ReplayEntry(GameObject hud);
		static partial void ReplayRaidHud(GameObject hud);
		static partial void SessionRaidHud(GameObject hud);
		static partial void SessionTutorialButtons(GameObject hud);

		// The HUD's progression, inbox and settings windows, each set into its controller's field and hidden: the
		// leaderboards (player and guild boards, the league), quests, the inbox, achievements and their unlock popup,
		// the rate-the-app popup, the settings pages.
		static void ProgressWindows(GameObject hud)
		{
			Component buildUI = Script(hud, "BuildUIController");
			Component menuUI = Script(hud, "MenuUIController");
			Component boards = HudWindow(buildUI, "LeaderboardWindow", hud, "LeaderboardWindow");
			GameObject view = Obj("LeaderboardView", boards.gameObject, UI);
			Component switcher = Add(view, "LeaderboardViewSwitcher");
			foreach (string board in new[] { "PlayerLeaderboardView", "GuildLeaderboardView" })
			{
				GameObject go = Obj(board, view, UI);
				Component controller = Add(go, "LeaderboardController");
				bool players = board.StartsWith("Player");
				Set(controller, "LeaderboardType", Enum.Parse(Field(controller, "LeaderboardType").FieldType, players ? "TOP_PLAYERS" : "TOP_GUILDS"));
				Set(controller, "ScoreType", Enum.Parse(Field(controller, "ScoreType").FieldType, players ? "PLAYER_EVIL" : "GUILD_EVIL"));
				Set(switcher, board, go);
				// The scrolled list holds the rows alone; its scroll bars sit beside it.
				GameObject list = Obj("Panel", go, UI);
				Component drag = list.AddComponent<UIDraggablePanel>();
				Set(drag, "verticalScrollBar", Obj("ScrollBar", go, UI).AddComponent<UIScrollBar>());
				Set(drag, "horizontalScrollBar", Obj("HorizontalScrollBar", go, UI).AddComponent<UIScrollBar>());
				Set(controller, "Panel", drag);
				// The row prefab, kept under a hidden holder as a prefab asset would be.
				GameObject prefabs = Obj("Prefabs", go, UI);
				Component row = Add(Obj("LeaderboardListItem", prefabs, UI), "LeaderboardListItem");
				foreach (string label in new[] { "Rank", "Name", "Score", "Info", "Standing" })
					Make(row, label, row.gameObject);
				Set(controller, "ListItemPrefab", row);
				prefabs.SetActive(false);
			}
			Set(boards, "LeaderboardView", view);
			GameObject league = Obj("LeagueOfEvilView", boards.gameObject, UI);
			Add(league, "LeagueOfEvilView");
			Set(boards, "LeagueOfEvilView", league);
			HudWindow(buildUI, "QuestWindow", hud, "QuestWindow");
			Component inbox = HudWindow(buildUI, "NotificationsWindow", hud, "NotificationsWindow");
			GameObject note = Obj("NoteTemplate", inbox.gameObject, UI);
			Add(note, "NotificationsItem");
			Set(inbox, "m_noteTemplate", note);
			// The unlock popup's script stays active and shows its window root for each queued rank.
			Component unlocked = HudWindow(buildUI, "AchievementUnlockedWindow", hud, "AchievementUnlockedWindow");
			unlocked.gameObject.SetActive(true);
			GameObject popup = Obj("WindowRoot", unlocked.gameObject, UI);
			Set(unlocked, "WindowRoot", popup);
			popup.SetActive(false);
			HudWindow(buildUI, "RateMyAppWindow", hud, "RateAppWindow");
			HudWindow(menuUI, "AchievementsWindow", hud, "AchievementsWindow");
			// The settings pages, each under the settings window with its script.
			Component settings = HudWindow(menuUI, "SettingsWindow", hud, "SettingsWindow");
			foreach (string[] page in new[] { new[] { "MainMenu", null }, new[] { "AboutMenu", "AboutMenu" }, new[] { "SupportMenu", "SupportMenu" },
				new[] { "UsageMenu", "UsageMenu" }, new[] { "CreditsMenu", "CreditsMenu" }, new[] { "ContactMenu", "ContactMenu" },
				new[] { "ReportMenu", "ReportMenu" }, new[] { "FormMenu", "FormView" } })
			{
				GameObject go = Obj(page[0], settings.gameObject, UI);
				if (page[1] != null) Add(go, page[1]);
				Set(settings, page[0], go);
				go.SetActive(false);
			}
			// The form's text inputs take touches through their colliders, in its scrolled panel (the e-mail input drags it).
			Component formView = settings.transform.Find("FormMenu").GetComponent(Find("FormView"));
			GameObject formPanel = ScrolledList(formView, "DragPanel", formView.gameObject);
			foreach (string input in new[] { "DungeonNameInput", "DescriptionInput", "EmailInput" })
				Make(formView, input, formPanel).AddComponent<BoxCollider>();
			formPanel.transform.Find("EmailInput").gameObject.AddComponent<UIDragPanelContents>().draggablePanel = formPanel.GetComponent<UIDraggablePanel>();
			// The contact and report pages open the one form.
			foreach (string menu in new[] { "ContactMenu", "ReportMenu" })
				Set(settings.transform.Find(menu).GetComponent(Find(menu)), "FormMenu", settings.transform.Find("FormMenu").gameObject);
			// Its platform sign-in button: a label and an icon from an atlas holding both platforms' icons.
			GameObject signIn = Obj("GameCenterButton", settings.gameObject, UI);
			Obj("Label", signIn, UI).AddComponent<UILabel>();
			UIAtlas icons = Obj("Atlas", signIn, UI).AddComponent<UIAtlas>();
			foreach (string icon in new[] { "icon_google_play", "icon_gamecircle" })
				icons.spriteList.Add(new UIAtlas.Sprite { name = icon });
			Obj("Icon", signIn, UI).AddComponent<UISprite>().atlas = icons;
			Set(settings, "GameCenterButton", signIn);
			Set(settings, "Panel", Obj("Panel", settings.gameObject, UI).AddComponent<UIPanel>().gameObject);
			// The game settings hold the sound settings: a slider per sound type and a checkbox per option.
			Component gameSettings = HudWindow(menuUI, "GameSettingsWindow", hud, "GameSettingsWindow");
			Component sound = Add(Obj("SoundSettingsWindow", gameSettings.gameObject, UI), "SoundSettingsWindow");
			foreach (string[] group in new[] { new[] { "VolumeSliders", "5" }, new[] { "OptimizeOptionButtons", "3" },
				new[] { "SubtitlesButtons", "2" }, new[] { "NotifyOptionButtons", "3" } })
			{
				FieldInfo f = Field(sound, group[0]);
				Type element = f.FieldType.GetElementType();
				Array items = Array.CreateInstance(element, int.Parse(group[1]));
				for (int i = 0; i < items.Length; i++)
					items.SetValue(Obj(group[0] + i, sound.gameObject, UI).AddComponent(element), i);
				f.SetValue(sound, items);
			}
		}

		// The boost purchase dialog: its script stays active, its window shown by Show. The special offer.
		static void ShopWindows(GameObject hud)
		{
			Component buildUI = Script(hud, "BuildUIController");
			Component boost = HudWindow(buildUI, "PurchaseBoostDialog", hud, "PurchaseBoostDialogWindow");
			boost.gameObject.SetActive(true);
			GameObject window = Obj("Window", boost.gameObject, UI);
			Set(boost, "Window", window);
			window.SetActive(false);
			// The special offer's window, hidden until the controller shows it; its continue button.
			Transform offerController = hud.transform.Find("SpenderConversionOfferController");
			Component offer = Add(Obj("OfferWindow", offerController.gameObject, UI), "SpenderConversionOfferWindow");
			Set(offerController.GetComponent(Find("SpenderConversionOfferController")), "OfferWindow", offer);
			GameObject cont = Obj("ContinueButton", offer.gameObject, UI);
			Set(offer, "ContinueButton", cont);
			Button(cont, offer.gameObject, "OnContinueClick");
			offer.gameObject.SetActive(false);
			// The offer waits for the unlock and what's-new windows, which start hidden.
			GameObject unlocks = Obj("UnlocksWindow", hud, UI);
			Set(buildUI, "UnlocksWindow", unlocks);
			// What an achievement or a tier unlocks, one page at a time (its window closes the holder); its stat bars, its icon
			// that slides in, and its level bar's ten pips, each a sprite of the pip atlas.
			GameObject unlockGo = Obj("SingleUnlockWindow", unlocks, UI);
			Component unlock = Add(unlockGo, "SingleUnlockWindow");
			Component pips = Add(Obj("PipBar", unlockGo, UI), "UnlockWindowPipBar");
			Set(unlock, "PipBar", pips);
			foreach (string bar in new[] { "AttackStatBar", "HealthStatBar", "ProductionStatBar", "CapacityStatBar", "UsesStatBar" })
				Make(unlock, bar, unlockGo);
			Make(unlock, "IconBackground", unlockGo).AddComponent<TweenPosition>();
			UIAtlas pipAtlas = Obj("PipAtlas", pips.gameObject, UI).AddComponent<UIAtlas>();
			pipAtlas.spriteList.Add(new UIAtlas.Sprite { name = "pip", outer = new Rect(0f, 0f, 28f, 28f) });
			foreach (string field in new[] { "BackgroundPips", "ForegroundPips" })
			{
				UISprite[] sprites = new UISprite[10];
				for (int i = 0; i < sprites.Length; i++)
				{
					sprites[i] = Obj(field + i, pips.gameObject, UI).AddComponent<UISprite>();
					sprites[i].atlas = pipAtlas;
					sprites[i].spriteName = "pip";
				}
				Set(pips, field, sprites);
			}
			unlocks.SetActive(false);
			Component news = Script(hud, "WhatsNewWindow");
			GameObject newsRoot = Obj("WindowRoot", news.gameObject, UI);
			Set(news, "WindowRoot", newsRoot);
			newsRoot.SetActive(false);
		}

		// A hidden window named after the controller's field, holding the script, set into the field.
		static Component HudWindow(Component owner, string field, GameObject parent, string script)
		{
			GameObject go = Obj(field, parent, UI);
			Component c = Add(go, script);
			Set(owner, field, go);
			go.SetActive(false);
			return c;
		}

		// Another player's dungeon; its HUD comes with VisitView, loaded on top.
		static void DungeonView()
		{
			Dungeon();
			foreach (string name in new[] { "CreatureSpawnControllerBuild", "JobController", "TurnController", "InputController", "EffectController",
				"DungeonTombstoneController", "ProjectileSpawnController" })
				Single(name);
			GameObject hud = Hud(new[] { "DialogWindow", "TutorialController", "TutorialWindow", "HelpDialogController", "CenterScreenMessage", "FloatingUIController",
				"PopupController", "HealthBarPanelController", "PanelManager" });
			DialogParts(Script(hud, "DialogWindow"));
			SessionRaidHud(hud);   // the tutorial controller's window and its naming window, hidden, as in a raid
			Common();
		}

		static void VisitView()
		{
			VisitHud(Hud(new[] { "MenuUIController", "GuildController", "UserGuidanceWindow" }));
		}

		static void RaidDungeon()
		{
			// No building selection in a raid: taps on the dungeon go to the combat.
			Dungeon(false);
			foreach (string name in new[] { "JobController", "TurnController", "InputController", "EffectController",
				"DungeonTombstoneController", "ProjectileSpawnController", "SpellsController", "CombatController" })
				Single(name);
			GameObject hud = Hud(new[] { "RaidUIController", "ActiveSpellUI", "DialogWindow", "TutorialController", "TutorialWindow",
				"HelpDialogController", "CenterScreenMessage", "FloatingUIController", "PopupController", "HealthBarPanelController",
				"PanelManager", "DeployWindow", "SpellbookController", "ScoreboardWindow" });
			// The raid HUD opens its scoreboard when the combat results arrive.
			Component raidUI = Script(hud, "RaidUIController");
			Set(raidUI, "ScoreboardWindow", hud.transform.Find("ScoreboardWindow").gameObject);
			RaidHud(hud);
			ReplayRaidHud(hud);
			SessionRaidHud(hud);
			SessionTutorialButtons(hud);
			Common();
		}

		// Present in every scene: platform glue that does not outlive its scene.
		static void Common()
		{
			foreach (string name in new[] { "BackKeyController", "QualitySettingsController", "PlayhavenInit" })
				Single(name);
			Add(Obj("PlayHavenManager", null, 0), "PlayHaven.PlayHavenManager");
		}

		// The dungeon world: its camera, layout, meshes and the full-screen gradient the effects look up by name.
		static void Dungeon(bool selection = true)
		{
			GameObject cam = Obj("Main Camera", null, 0);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			Add(cam, "CameraController");
			GameObject dungeon = Obj("Dungeon", null, 0);
			Add(dungeon, "DungeonLayoutController");
			Add(dungeon, "HarvestController");
			if (selection) Add(dungeon, "BuildController");
			GameObject mesh = Obj("DungeonMesh", null, 0);
			foreach (string name in new[] { "DungeonMeshController", "DungeonBuildingController", "DungeonPatchController",
				"DungeonShadowMeshController" })
				Add(mesh, name);
			// The walls' art: a blank mesh per wall piece, one tunnel wall and one decoration of each kind to pick from,
			// and the lantern prefab with its light.
			DungeonMeshController walls = mesh.GetComponent<DungeonMeshController>();
			foreach (FieldInfo f in typeof(DungeonMeshController.WallMeshSet).GetFields())
				if (f.FieldType == typeof(Mesh)) f.SetValue(walls.WallMeshes, new Mesh { name = f.Name });
			walls.WallMeshes.TunnelWalls = new[] { new Mesh { name = "TunnelWall" } };
			walls.WallMeshes.TunnelWallDecorations.Add(new Mesh { name = "TunnelWallDecoration" });
			walls.WallMeshes.TunnelFloorDecorations.Add(new Mesh { name = "TunnelFloorDecoration" });
			Resources.RegisterPrefab("Lantern", delegate (GameObject root) { Obj("Light", root, 0).AddComponent<Light>(); });
			walls.LightingSettings.LightPrefab = (GameObject)Resources.Load("Lantern", typeof(GameObject));
			Obj("ScreenGradient", null, 0);
			// Each building's prefab holds its controller and its mesh (moving a building hands the mesh to the cursor).
			if (GameManager.CoreData != null)
				foreach (string type in GameManager.CoreData.BuildingTypes)
					Resources.RegisterPrefab("Buildings/" + DkUtil.StripPrefabName(type), delegate (GameObject root)
					{
						Add(root, "BuildingController");
						Add(root, "BuildingMeshController");
					});
		}

		// A UI root with one object for each of the scripts.
		static GameObject Hud(string[] scripts)
		{
			GameObject root = UiRoot();
			foreach (string name in scripts)
				Add(Obj(name, root, UI), name);
			return root;
		}

		// ---- the loading screen ------------------------------------------------------------------

		static void LoadingScreen(GameObject parent)
		{
			GameObject go = Obj("LoadingScreen", parent, UI);
			Component ls = Add(go, "LoadingScreen");
			if (ls == null) return;
			Set(ls, "Backgroundcollider", ScreenCollider("Backgroundcollider", go, -10f));
			GameObject bar = Make(ls, "ProgressBar", go);
			Make(ls, "ProgressBarBackground", bar, typeof(UISprite));
			Set(bar.GetComponent<UISlider>(), "foreground", Make(ls, "ProgressBarForeground", bar, typeof(UISprite)).transform);
			Make(ls, "ProgressLabel", go);
			GameObject impCollider = Obj("ImpCollider", go, UI);
			impCollider.transform.localPosition = new Vector3(0f, 0f, -30f);
			Set(ls, "ImpCollider", impCollider.AddComponent<BoxCollider>());
			impCollider.GetComponent<BoxCollider>().size = new Vector3(Screen.height * 0.5f, Screen.height * 0.5f, 1f);

			// Each dialog panel starts hidden with its labels and buttons under it; a button calls the screen's handler.
			GameObject eula = Panel(ls, "EULAPanel", go);
			foreach (string f in new[] { "EULAAccept", "EULADecline", "EULATitleText", "EULAText", "EULAButtonText", "TermsButtonText",
				"PrivacyButtonText" })
				Make(ls, f, eula);
			Button(Make(ls, "EULAAcceptButton", eula), go, "OnAcceptEULAClicked");
			Button(Make(ls, "EULADeclineButton", eula), go, "OnDeclineEULAClicked");
			Button(Make(ls, "EULAButton", eula), go, "OnEULAClicked");
			Button(Make(ls, "TermsButton", eula), go, "OnTermsClicked");
			Button(Make(ls, "PrivacyButton", eula), go, "OnPrivacyClicked");

			GameObject ringtone = Panel(ls, "RingtonePanel", go);
			Make(ls, "RingtoneTitleText", ringtone);
			Make(ls, "RingtoneText", ringtone);
			Button(Make(ls, "RingtoneListenNowText", ringtone), go, "OnPlayRingtone");
			Button(Make(ls, "RingtoneInstallDefault", ringtone), go, "OnInstallDefaultRingtone");
			Button(Make(ls, "RingtoneInstall", ringtone), go, "OnInstallRingtone");
			Button(Make(ls, "RingtoneLater", ringtone), go, "OnLaterRingtone");
			Button(Make(ls, "RingtoneNever", ringtone), go, "OnNeverRingtone");

			GameObject wallpaper = Panel(ls, "WallpaperPanel", go);
			Make(ls, "WallpaperTitleText", wallpaper);
			Make(ls, "WallpaperText", wallpaper);
			Button(Make(ls, "WallpaperInstall", wallpaper), go, "OnInstallWallpaper");
			Button(Make(ls, "WallpaperLater", wallpaper), go, "OnLaterWallpaper");
			Button(Make(ls, "WallpaperNever", wallpaper), go, "OnNeverWallpaper");
			Button(Make(ls, "WallpaperHelp", wallpaper), go, "OnHelpWallpaper");

			GameObject help = Panel(ls, "WallpaperHelpPanel", go);
			Make(ls, "WallpaperHelpTitleText", help);
			Make(ls, "WallpaperHelpText", help);
			Button(Make(ls, "WallpaperHelpClose", help), go, "OnCloseWallpaperHelp");

			Dialog(go, "LoadingScreenDialogWindow", "LoadingDialogWindow", ls);
			Dialog(go, "PatchDialogWindow", "PatchDialog", ls);

			// The loading screen's own slap controller: it counts touches on the imp or the background.
			GameObject slapObj = Obj("SlapImpController", go, UI);
			Component slap = Add(slapObj, "SlapImpController");
			Set(slap, "IsLoadingSlapController", true);
			Set(slap, "BackgroundCollider", ScreenCollider("BackgroundCollider", slapObj, -20f));
			slapObj.SetActive(false);
		}

		// A modal dialog: its window, title and text, and two buttons that call the dialog's handlers.
		static void Dialog(GameObject parent, string typeName, string field, Component owner)
		{
			GameObject go = Obj(typeName, parent, UI);
			Component dialog = Add(go, typeName);
			if (dialog == null) return;
			DialogParts(dialog);
			if (owner != null) Set(owner, field, dialog);
		}

		// A dialog's window with its title, text and two buttons (clicks sent to OnButton1Clicked / OnButton2Clicked), hidden.
		static void DialogParts(Component dialog)
		{
			GameObject go = dialog.gameObject;
			GameObject window = Obj("Window", go, UI);
			Set(dialog, "Window", window);
			Make(dialog, "Title", window);
			Make(dialog, "Text", window);
			// The slots the dialog moves its buttons and title into are inside the window too (they hide with it).
			foreach (string slot in new[] { "LeftButtonSlot", "RightButtonSlot", "CenterButtonSlot", "LeftTitleSlot", "CenterTitleSlot" })
				if (dialog.GetType().GetField(slot) != null) Make(dialog, slot, window);
			for (int i = 1; i <= 2; i++)
			{
				FieldInfo f = Field(dialog, "Button" + i);
				if (f == null) continue;
				object button = Activator.CreateInstance(f.FieldType);
				GameObject parentObj = Obj("Button" + i, window, UI);
				Button(parentObj, go, "OnButton" + i + "Clicked");
				Set(button, "Parent", parentObj);
				Set(button, "Text", Obj("Text", parentObj, UI).AddComponent<UILabel>());
				Set(button, "Background", Obj("Background", parentObj, UI).AddComponent<UISprite>());
				f.SetValue(dialog, button);
			}
			window.SetActive(false);
		}

		static GameObject Panel(Component owner, string field, GameObject parent)
		{
			GameObject panel = Obj(field, parent, UI);
			Set(owner, field, panel.AddComponent<UIPanel>());
			panel.SetActive(false);
			return panel;
		}

		// ---- prefabs and bundle assets ------------------------------------------------------------

		static void RegisterPrefabs()
		{
			Resources.RegisterPrefab(TransitionScreenPath, delegate (GameObject root) { Add(root, "TransitionScreenController"); });
			// The icon over a building: hidden until the popup controller shows it (its building set first).
			Resources.RegisterPrefab("UI/GenericPopup", delegate (GameObject root)
			{
				Add(root, "FloatingUIController");
				Add(root, "PopupBase");
				root.SetActive(false);
			});
			// The timers floating over a dig and a building under construction.
			foreach (string timer in new[] { "UI/Timers/NewDigTimer", "UI/Timers/BuildTimer" })
				Resources.RegisterPrefab(timer, delegate (GameObject root)
				{
					Add(root, "FloatingUIController");
					Add(root, "TimerController");
				});
			// The harvest icon floating over a producing room.
			foreach (string resource in new[] { "Gold", "Stone", "Mana" })
				Resources.RegisterPrefab("UI/" + resource + " Resource Indicator", delegate (GameObject root)
				{
					Add(root, "FloatingUIController");
					Add(root, "ResourceIndicatorController");
				});

			// The imp that drops onto the loading screen, and the model it shows.
			Resources.RegisterPrefab("LoadingScreenImp", delegate (GameObject root)
			{
				root.layer = UI3D;
				root.AddComponent<Animation>();
				root.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
				Component imp = Add(root, "LoadingScreenImpController");
				Set(imp, "ImpContainer", Obj("ImpContainer", root, UI3D));
			});
			// The special offer's imp (a creature of the bundle): its controller and the animated model it shows.
			Resources.RegisterPrefab("promo_imp", delegate (GameObject root)
			{
				Component imp = Add(root, "PromoImpController");
				Set(imp, "ImpPrefab", (GameObject)Resources.Load("PromoImpModel", typeof(GameObject)));
			});
			Resources.RegisterPrefab("PromoImpModel", typeof(Animation));
			Resources.RegisterPrefab("UIImp", delegate (GameObject root)
			{
				root.AddComponent<Animation>();
				root.AddComponent<BoxCollider>().size = new Vector3(120f, 170f, 1f);   // a swipe over it slaps it (the shop's imps page)
				Component imp = Add(root, "UIImpController");
				GameObject model = (GameObject)Resources.Load("UIImpModel", typeof(GameObject));
				Set(imp, "ImpPrefabs", new GameObject[] { model, model, model, model, model });   // a model per worker slot
			});
		}

		// ---- building blocks -----------------------------------------------------------------------

		static GameObject UiRoot()
		{
			GameObject root = Obj("UI Root", null, UI);
			root.AddComponent<UIRoot>();
			GameObject cam = Obj("Camera", root, UI);
			Camera c = cam.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 1f;
			c.cullingMask = 1 << UI;
			cam.transform.localPosition = new Vector3(0f, 0f, -500f);
			cam.AddComponent<UICamera>();
			return root;
		}

		// The camera that sees the loading imp (3DUI layer); touches there reach the imp's collider.
		static void Camera3D(GameObject parent)
		{
			GameObject cam = Obj("Camera", parent, UI3D);
			Camera c = cam.AddComponent<Camera>();
			c.cullingMask = 1 << UI3D;
			cam.transform.localPosition = new Vector3(0f, 0f, -10f);
			cam.AddComponent<UICamera>();
		}

		// An object covering the whole screen of a UI root (pixel units), at a depth towards the camera: the loading
		// screen lies over the scene while it shows.
		static GameObject ScreenCollider(string name, GameObject parent, float depth)
		{
			GameObject go = Obj(name, parent, UI);
			go.transform.localPosition = new Vector3(0f, 0f, depth);
			go.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1f);
			return go;
		}

		static void Button(GameObject go, GameObject target, string function)
		{
			if (go == null) return;
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
		}

		// A child object named after the field, holding what the field's type asks for, set into the field.
		static GameObject Make(Component owner, string field, GameObject parent, Type type = null)
		{
			FieldInfo f = Field(owner, field);
			if (f == null) return null;
			GameObject go = Obj(field, parent, parent.layer);
			if (f.FieldType == typeof(GameObject)) f.SetValue(owner, go);
			else if (f.FieldType == typeof(Transform)) f.SetValue(owner, go.transform);
			else f.SetValue(owner, go.AddComponent(type ?? f.FieldType));
			return go;
		}

		static GameObject Obj(string name, GameObject parent, int layer)
		{
			GameObject go = new GameObject(name);
			go.layer = layer;
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		// A root object named after the script, holding it.
		static GameObject Single(string typeName)
		{
			GameObject go = Obj(typeName, null, 0);
			Add(go, typeName);
			return go;
		}

		static Component Add(GameObject go, string typeName)
		{
			Type t = Find(typeName);
			if (t == null)
			{
				if (s_Missing.Add(typeName))
					Console.Error.WriteLine("host: warning: the game has no script " + typeName + " (not built yet?); " + Application.loadedLevelName + " goes without it");
				return null;
			}
			return go.AddComponent(t);
		}

		// One of the HUD dialog's buttons by its field (its object, text and background); a click reaches the dialog's
		// first button. The caller fills the rest of its kind.
		static object DialogButton(GameObject hud, string field, out GameObject go)
		{
			Component dialog = Script(hud, "DialogWindow");
			object button = Activator.CreateInstance(Field(dialog, field).FieldType);
			go = Obj(field, dialog.transform.Find("Window").gameObject, UI);
			Button(go, dialog.gameObject, "OnButton1Clicked");
			Set(button, "Parent", go);
			Set(button, "Text", Obj("Text", go, UI).AddComponent<UILabel>());
			Set(button, "Background", Obj("Background", go, UI).AddComponent<UISprite>());
			Set(dialog, field, button);
			return button;
		}

		// A script of the HUD by its name (each stands on a child named after it).
		static Component Script(GameObject hud, string script)
		{
			return hud.transform.Find(script).GetComponent(Find(script));
		}

		static FieldInfo Field(object owner, string field)
		{
			if (owner == null) return null;
			FieldInfo f = owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f == null) Console.Error.WriteLine("host: warning: " + owner.GetType().Name + " has no field " + field);
			return f;
		}

		static void Set(object owner, string field, object value)
		{
			FieldInfo f = Field(owner, field);
			if (f != null) f.SetValue(owner, value);
		}

		// A script of the game (or of the NGUI and SDK stand-ins built with it) by name or full name.
		public static Type Find(string name)
		{
			if (s_Types == null)
			{
				s_Types = new Dictionary<string, Type>();
				Type[] all;
				try { all = typeof(UICamera).Assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in all)
				{
					if (t.IsNested) continue;
					s_Types[t.FullName] = t;
					if (t.Namespace == null || !s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
				}
			}
			Type found;
			return s_Types.TryGetValue(name, out found) ? found : null;
		}
	}
}
