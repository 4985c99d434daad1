// The host's part of the BuildDungeon HUD for building up the dungeon: the HUD's shop, upgrades and
// summon buttons, the mana, imp, gold, stone and gems meters (with the help bubble), the building's action panel
// (UnitInfo) and the dig's (DigInfo) with their buttons, and the windows they open: rearm, upgrade, quick-upgrade list,
// shop, summon, the building's stats (UnitInfoWindow); the build cursor's confirm and cancel buttons. It stands in for
// the scene's objects and prefabs and their inspector settings: each button sends its click to the handler the code
// names for it.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void BuildHud(GameObject hud)
		{
			Component buildUI = Script(hud, "BuildUIController");
			GameObject controller = buildUI.gameObject;

			// The HUD: shop, quick-upgrade and summon buttons; the mana and imp meters.
			GameObject bar = Obj("HUD", hud, UI);
			Set(buildUI, "HUD", bar);
			GameObject shop = Obj("ShopButton", bar, UI);
			Set(buildUI, "ShopButton", shop.transform);
			Button(shop, controller, "OpenShopClicked");
			Add(Obj("UpgradesButton", bar, UI), "UpgradesButton");
			GameObject summon = Obj("SummonButton", bar, UI);
			Add(summon, "SummonButton");
			Set(buildUI, "SummonButton", summon);
			Component mana = Meter(buildUI, "ManaMeter", bar, "ManaMeter", "Mana");
			GameObject purchase = Make(mana, "PurchaseButton", mana.gameObject);
			Button(purchase, mana.gameObject, "OnPurchaseResourcesClicked");
			purchase.SetActive(false);
			Set(mana, "PurchaseButtonTimeoutS", 5f);   // the refill offer stays up for a few seconds
			Meter(buildUI, "ImpsMeter", bar, "ImpMeter", null);
			// The gold, stone and gems meters; a tap on a meter's icon shows its resource's help bubble.
			foreach (string resource in new[] { "Gold", "Stone", "Gems" })
				Meter(buildUI, resource + "Meter", bar, "ResourceMeter", resource);
			HelpBubble();
			bar.SetActive(false);   // as the controller's first state (Null) has it: the first move to Initial shows it

			// The building's action panel: each button in a slot of its own (the panel shows or hides the slot).
			Component unit = Add(Obj("UnitInfo", hud, UI), "UnitInfo");
			Set(buildUI, "UnitInfo", unit.gameObject);
			foreach (string name in new[] { "Upgrade", "Rush", "CancelRush", "Library", "Cancel", "TrainingRoom", "Traps", "Immortals",
				"WithdrawTroops", "GuildLair", "Info", "Summon", "Rearm", "RearmAll", "Bolster" })
			{
				GameObject slot = Obj(name + "Slot", unit.gameObject, UI);
				GameObject button = Make(unit, name + "Button", slot);
				string handler = name == "TrainingRoom" ? "OnTrainClicked" : "On" + name + "Clicked";
				Button(button, unit.gameObject, handler);
			}
			Add(unit.transform.Find("UpgradeSlot/UpgradeButton").gameObject, "UpgradeButton");
			Add(unit.transform.Find("RearmSlot/RearmButton").gameObject, "RearmButton");
			Add(unit.transform.Find("RearmAllSlot/RearmAllButton").gameObject, "RearmButton");
			unit.gameObject.SetActive(false);

			// The dig's panel: rush, cancel, and cancel of a rush's countdown.
			Component dig = Add(Obj("DigInfo", hud, UI), "DigInfo");
			Set(buildUI, "DigInfo", dig.gameObject);
			foreach (string name in new[] { "Rush", "Cancel", "CancelRush" })
				Button(Make(dig, name + "Button", dig.gameObject), dig.gameObject, "On" + name + "Clicked");
			dig.gameObject.SetActive(false);

			// The bolster window (made hidden: it reads its building when shown): more and fewer imps, its bolster
			// button in the anchor it shows once the count changes, and back.
			GameObject bolsterGo = Obj("BolsterWindow", hud, UI);
			bolsterGo.SetActive(false);
			Set(buildUI, "BolsterWindow", bolsterGo);
			Component bolster = Add(bolsterGo, "BolsterWindow");
			Button(Make(bolster, "m_incButton", bolsterGo), bolsterGo, "OnIncImps");
			Button(Make(bolster, "m_decButton", bolsterGo), bolsterGo, "OnDecImps");
			Button(Obj("BolsterButton", Make(bolster, "m_bolsterButtonAnchor", bolsterGo), UI), bolsterGo, "OnBolsterClicked");
			Button(Obj("BackButton", bolsterGo, UI), bolsterGo, "OnBackButtonClicked");

			// The rearm window (the panel's rearm-all button and the attacked dialog's rearm open it): an icon per kind of
			// spent trap in a grid inside its clipped panel (made from the icon prefab kept under a hidden holder), its
			// title, info and gold cost, its confirm and close buttons.
			Component rearm = HudWindow(buildUI, "RearmWindow", hud, "RearmWindow");
			GameObject rearmGo = rearm.gameObject;
			GameObject trapPanel = Make(rearm, "TrapDragPanel", Make(rearm, "Content", rearmGo));
			trapPanel.AddComponent<UIPanel>();
			Make(rearm, "TrapGrid", trapPanel);
			GameObject iconPrefabs = Obj("Prefabs", rearmGo, UI);
			Component icon = Make(rearm, "IconPrefab", iconPrefabs).GetComponent(Find("RearmIcon"));
			Make(icon, "Icon", icon.gameObject);
			Make(icon, "CountLabel", icon.gameObject);
			iconPrefabs.SetActive(false);
			Make(rearm, "Title", rearmGo);
			Make(rearm, "InfoLabel", rearmGo);
			Component cost = Make(rearm, "Cost", rearmGo).GetComponent(Find("UIResourceDisplay"));
			FieldInfo costElements = Field(cost, "Elements");
			Array gold = Array.CreateInstance(costElements.FieldType.GetElementType(), 1);
			gold.SetValue(Parts(costElements.FieldType.GetElementType(), cost.gameObject), 0);
			Set(gold.GetValue(0), "Resource", ResourceMeter.Resource.Gold);
			costElements.SetValue(cost, gold);
			Button(Obj("ConfirmButton", rearmGo, UI), rearmGo, "OnConfirmClicked");
			Button(Obj("CloseButton", rearmGo, UI), rearmGo, "OnClosedClicked");

			// The upgrade window: its purchase and back buttons; its stats panel's bars, made with the window (the engine
			// fills each bar's sliders and labels).
			Component upgrade = HudWindow(buildUI, "UpgradeWindow", hud, "UpgradeWindow");
			Set(upgrade, "Stats", Parts(Field(upgrade, "Stats").FieldType, Obj("Stats", upgrade.gameObject, UI)));
			Button(Obj("PurchaseButton", upgrade.gameObject, UI), upgrade.gameObject, "OnPurchaseUpgrade");
			Button(Obj("BackButton", upgrade.gameObject, UI), upgrade.gameObject, "OnBackButtonClicked");

			// The quick-upgrade list: a card per upgrade, made from the card prefab kept under a hidden holder.
			Component upgrades = HudWindow(buildUI, "AvailableUpgradesWindow", hud, "AvailableUpgradesWindow");
			GameObject cards = Obj("Prefabs", upgrades.gameObject, UI);
			Component card = Add(Obj("AvailableUpgradeItem", cards, UI), "AvailableUpgradeItem");
			Button(Make(card, "PurchaseButton", card.gameObject), card.gameObject, "OnPurchaseClicked");
			Button(Make(card, "CancelButton", card.gameObject), card.gameObject, "OnCancelRushClicked");
			Set(upgrades, "UpgradeItemPrefab", card);
			cards.SetActive(false);
			Set(upgrades, "UpgradesGrid", Obj("UpgradesGrid", upgrades.gameObject, UI).AddComponent<UIGrid>());
			Button(Obj("BackButton", upgrades.gameObject, UI), upgrades.gameObject, "CloseButtonClicked");

			// The shop: a view per kind of page, each making its item buttons from the item prefab kept under a hidden
			// holder (a click on an item's Button reaches the item's OnButtonClick); the imps page; back and close.
			Component shopWindow = HudWindow(buildUI, "Shop", hud, "ShopWindow");
			GameObject views = Obj("Views", shopWindow.gameObject, UI);
			Set(shopWindow, "Views", views.transform);
			foreach (string name in new[] { "MainView", "CategoryView", "SmallCategoryView", "BoostCategoryView", "SubMenuCategoryView" })
			{
				Component view = Add(Obj(name, views, UI), name == "BoostCategoryView" ? "ShopBoostView" : "ShopView");
				Set(shopWindow, name, view);
				Set(view, "Grid", Obj("Grid", view.gameObject, UI).AddComponent(Find("UIGrid_Shop")));
				GameObject prefabs = Obj("Prefabs", view.gameObject, UI);
				Component item = Add(Obj("ShopItemButton", prefabs, UI), "ShopItemButton");
				Button(Make(item, "Button", item.gameObject), item.gameObject, "OnButtonClick");
				Set(view, "ButtonPrefab", item);
				prefabs.SetActive(false);
				view.gameObject.SetActive(false);
			}
			ImpPage(shopWindow);
			GameObject back = Obj("BackButton", shopWindow.gameObject, UI);
			Set(shopWindow, "BackButton", back);
			Button(back, shopWindow.gameObject, "OnBackButtonClicked");
			Button(Obj("CloseButton", shopWindow.gameObject, UI), shopWindow.gameObject, "OnCloseButtonClicked");

			// The summon window: a button per creature in its grid (made from the button prefab kept under a hidden holder;
			// a press and release on a button's Button summons one), its rush and back buttons.
			Component summonWindow = HudWindow(buildUI, "SummonWindow", hud, "SummonWindow");
			Component creatures = CreatureGrid(summonWindow, "CreatureGrid");
			CreatureButtons(creatures);
			// Its two portals, each with a cancel button (pressed, then released, to refund the creature in it).
			Type portalType = Find("SummonWindowPortal");
			Array portals = Array.CreateInstance(portalType, 2);
			for (int i = 0; i < portals.Length; i++)
			{
				Component portal = Add(Obj("Portal" + i, summonWindow.gameObject, UI), "SummonWindowPortal");
				// Its count and time labels under the parent the portal hides when it empties.
				GameObject active = Make(portal, "ActiveParent", portal.gameObject);
				Make(portal, "QuantityLabel", active);
				Make(portal, "TimeLabel", active);
				PressAndRelease(Make(portal, "CancelButton", portal.gameObject), portal.gameObject, "OnCancelClicked", "OnCancelReleased");
				portals.SetValue(portal, i);
			}
			Field(summonWindow, "Portals").SetValue(summonWindow, portals);
			// Its queue's row prefab, kept under a hidden holder, with a cancel button as the portals' (refunds from the queue).
			GameObject queuePrefabs = Obj("Prefabs", summonWindow.gameObject, UI);
			Component row = Add(Obj("SummonWindowQueueItem", queuePrefabs, UI), "SummonWindowQueueItem");
			PressAndRelease(Obj("CancelButton", row.gameObject, UI), row.gameObject, "OnCancelClicked", "OnCancelReleased");
			Set(summonWindow, "QueuePrefab", row);
			queuePrefabs.SetActive(false);
			Button(Make(summonWindow, "RushButton", summonWindow.gameObject), summonWindow.gameObject, "OnRushButtonClicked");
			Button(Obj("BackButton", summonWindow.gameObject, UI), summonWindow.gameObject, "OnBackButtonClicked");

			BuildingWindows(buildUI, hud);
			UnitInfoWindow(buildUI, hud);

			// The dialog's gem button (a purchase prompt's "buy for gems"): a click reaches the dialog's first button.
			GameObject gemParent;
			object gemButton = DialogButton(hud, "ResourceButton1", out gemParent);
			Set(gemButton, "ResourceLabel", Obj("ResourceLabel", gemParent, UI).AddComponent<UILabel>());
			Set(gemButton, "ResourceDisplay", Add(Obj("ResourceDisplay", gemParent, UI), "UIResourceDisplay"));
			Set(gemButton, "LeftResourceTransform", Obj("Left", gemParent, UI).transform);
			Set(gemButton, "CenterResourceTransform", Obj("Center", gemParent, UI).transform);

			// The confirm and cancel buttons floating over the build cursor, each under a parent of its own.
			Resources.RegisterPrefab("UI/BuildButtons", delegate (GameObject root)
			{
				Add(root, "FloatingUIController");
				Component buttons = Add(root, "BuildButtonsController");
				foreach (string name in new[] { "Confirm", "Cancel" })
					Button(Make(buttons, name + "Button", Obj(name, root, UI)), root, "On" + name + "Clicked");
				// In the tutorial the confirm button is the place step's exception object.
				if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.saved_tutorial_sequence != TutorialSequenceID.TUTORIAL_COMPLETE)
					HandMark(root.transform.Find("Confirm/ConfirmButton").gameObject.AddComponent<UIExceptionObject>()).tutorialSequences =
						new[] { TutorialSequenceID.TUTORIAL_SPIKE_TRAP_PLACE };
			});

			// The rise of a finished building's copy and of its walls: blank clips.
			foreach (string clip in new[] { "shared_centerup01_animation", "shared_wallup01_animation", "shared_wallup02_animation", "shared_wallup03_animation" })
				Resources.RegisterAsset(clip, new AnimationClip { name = clip });
		}

		// The shop's imps page (the imp meter's add button opens it): a slot per imp the dungeon may have, in a row under
		// the row's transform (each owned imp's model goes in its slot), its own slap controller with the screen-wide
		// collider a swipe starts on, the camera of the models, and the boost label (its backdrop stretches around it).
		static void ImpPage(Component shopWindow)
		{
			GameObject imps = Obj("ImpView", shopWindow.gameObject, UI);
			imps.SetActive(false);
			Component page = Add(imps, "ImpWindowController");
			Set(shopWindow, "ImpView", imps);
			GameObject row = Make(page, "ImpsTransform", imps);
			Type slotType = Find("UIImpStateController");
			Array slots = Array.CreateInstance(slotType, 5);   // max_imps: one per imp price
			for (int i = 0; i < slots.Length; i++)
			{
				GameObject slot = Obj("Imp" + i, row, UI);
				slot.transform.localPosition = new Vector3((i - 2) * 200f, 0f, 0f);
				slots.SetValue(slot.AddComponent(slotType), i);
			}
			Field(page, "UIImps").SetValue(page, slots);
			GameObject slapObj = Obj("SlapImpController", imps, UI);
			Component slap = Add(slapObj, "SlapImpController");
			Set(slap, "BackgroundCollider", ScreenCollider("BackgroundCollider", slapObj, 10f));
			Set(page, "SlapImpControllerObj", slap);
			Set(page, "ImpCamera", Obj("ImpCamera", imps, UI3D).AddComponent<Camera>());
			Make(page, "BoostLabelBackground", imps).AddComponent<UIStretch>();
			Set(page, "NormalScreenDimensions", new Vector2(1024f, 768f));
		}

		// A creature grid's button prefab, kept under a hidden holder: a press and release on its Button is a click
		// (the summon window summons one; the training room selects the creature).
		static void CreatureButtons(Component grid)
		{
			GameObject creaturePrefabs = Obj("Prefabs", grid.gameObject, UI);
			Component creature = Add(Obj("CreatureGridButton", creaturePrefabs, UI), "CreatureGridButton");
			PressAndRelease(creature);
			Set(grid, "ButtonPrefab", creature);
			creaturePrefabs.SetActive(false);
		}

		// A window's creature grid (of the given script) with its minion and immortal grids, each with its collapsible
		// table (the table's backdrop stretches to its rows once the buttons are made).
		static Component CreatureGrid(Component window, string script)
		{
			Component grid = Add(Obj("CreatureGrid", window.gameObject, UI), script);
			Set(window, "CreatureGrid", grid);
			object minions = Activator.CreateInstance(Field(grid, "MinionGrid").FieldType);
			Set(minions, "Grid", Obj("MinionGrid", grid.gameObject, UI).AddComponent<UIGrid>());
			Set(minions, "Table", Obj("MinionTable", grid.gameObject, UI).AddComponent(Find("CollapsibleTable")));
			Set(grid, "MinionGrid", minions);
			object immortals = Parts(minions.GetType(), Obj("ImmortalGrid", grid.gameObject, UI));
			Set(grid, "ImmortalGrid", immortals);
			foreach (object part in new[] { minions, immortals })
			{
				Component table = (Component)Field(part, "Table").GetValue(part);
				Set(table, "Bounds", Obj("Bounds", table.gameObject, UI).AddComponent<UISprite>());
			}
			return grid;
		}

		// A creature button's Button: a press, then a release, is its click (disabled while the creature cannot be taken).
		static void PressAndRelease(Component creature)
		{
			GameObject press = Make(creature, "Button", creature.gameObject);
			press.AddComponent<BoxCollider>();
			PressAndRelease(press, creature.gameObject, "OnClick", "OnRelease");
		}

		// A button that sends its press to one handler of the target and its release to another.
		static void PressAndRelease(GameObject button, GameObject target, string onPress, string onRelease)
		{
			foreach (string[] message in new[] { new[] { "OnPress", onPress }, new[] { "OnRelease", onRelease } })
			{
				UIButtonMessage m = button.AddComponent<UIButtonMessage>();
				m.target = target;
				m.trigger = (UIButtonMessage.Trigger)Enum.Parse(typeof(UIButtonMessage.Trigger), message[0]);
				m.functionName = message[1];
			}
		}

		// The training room, library and guard post windows (the building panel's TrainingRoom, Library and
		// Immortals buttons open them): the parts their code reads, each named after its field, and their buttons.
		static void BuildingWindows(Component buildUI, GameObject hud)
		{
			// The training room: a grid of creatures to pick from (as the summon window's), the pick's train,
			// rush, cancel and rush-undo buttons, and back.
			Component training = HudWindow(buildUI, "TrainingRoomWindow", hud, "TrainingRoomWindow");
			GameObject trainingGo = training.gameObject;
			Component grid = CreatureGrid(training, "CreatureGrid");
			CreatureButtons(grid);
			foreach (string name in new[] { "ProgressBar", "ProgressBarLabel", "TrainingInfo", "CreatureIconParent", "CreatureIcon",
				"CreatureIconBackground", "CreatureTrainingBackground", "BolsterButton", "RushResrouceDisplay", "TrainResourceDisplay",
				"TimerLabel", "TimerValue", "IdleText", "NextLevelText", "RushCancelSlider" })
				Make(training, name, trainingGo);
			foreach (string name in new[] { "Train", "Rush", "Cancel", "RushCancel" })
				Button(Make(training, name + "Button", trainingGo), trainingGo, "On" + name + "Clicked");
			Button(Obj("BackButton", trainingGo, UI), trainingGo, "OnBackButtonClicked");

			// The library: the spell list (its item prefab kept under a hidden holder; a click on an item selects
			// it), the selected spell's page with its research, rush, cancel and rush-undo buttons, and back.
			Component library = HudWindow(buildUI, "LibraryWindow", hud, "LibraryWindow");
			GameObject libraryGo = library.gameObject;
			Make(library, "LeftPagePanel", libraryGo).AddComponent<UIDraggablePanel>();
			Set(library, "LeftPageGrid", Obj("LeftPageGrid", libraryGo, UI).AddComponent<UIGrid>());
			GameObject right = Make(library, "RightPagePanel", libraryGo);
			right.AddComponent<UIDraggablePanel>();
			right.AddComponent<UIPanelStretch>();
			GameObject spellPrefabs = Obj("Prefabs", libraryGo, UI);
			Component spellItem = Add(Obj("LibraryWindowListItem", spellPrefabs, UI), "LibraryWindowListItem");
			Button(spellItem.gameObject, spellItem.gameObject, "OnClicked");
			object prefabs = Activator.CreateInstance(Field(library, "Prefabs").FieldType);
			Set(prefabs, "ListItem", spellItem);
			Set(library, "Prefabs", prefabs);
			spellPrefabs.SetActive(false);
			// The progress bar and the rush-undo slider each sit in a holder of their own (the page shows or hides the holder).
			Make(library, "ProgressBar", Obj("Progress", libraryGo, UI));
			Make(library, "RushCancelSlider", Obj("RushCancel", libraryGo, UI));
			// The spell's stat bars, made with the window (the engine fills each bar's sliders and labels).
			foreach (string bar in new[] { "AttackStat", "UsesStat" })
				Make(library, bar, libraryGo);
			foreach (string name in new[] { "Research", "Rush", "RushCancel" })
				Button(Make(library, name + "Button", libraryGo), libraryGo, "On" + name + "Clicked");
			Button(Obj("CancelButton", libraryGo, UI), libraryGo, "OnCancelClicked");
			Button(Obj("BackButton", libraryGo, UI), libraryGo, "OnBackButtonClicked");

			// The guard post's immortals: the owned and unowned grids (a click on a button reaches its OnClick: it selects the immortal),
			// the selection's panel with its buy, set-active, revive and cancel buttons, the colours, and back.
			Component immortals = HudWindow(buildUI, "ImmortalsWindow", hud, "ImmortalWindow");
			GameObject immortalsGo = immortals.gameObject;
			Make(immortals, "ColorScheme", immortalsGo);
			Component immortalGrid = Add(Obj("ImmortalGrid", immortalsGo, UI), "ImmortalGrid");
			Set(immortals, "ImmortalGrid", immortalGrid);
			foreach (string name in new[] { "OwnedGrid", "UnownedGrid" })
			{
				object collapsible = Parts(Field(immortalGrid, name).FieldType, Obj(name, immortalGrid.gameObject, UI));
				Set(immortalGrid, name, collapsible);
				Component table = (Component)Field(collapsible, "Table").GetValue(collapsible);
				Set(table, "Bounds", Obj("Bounds", table.gameObject, UI).AddComponent<UISprite>());   // the table's backdrop, stretched to its rows
			}
			Button(Obj("Background", immortalGrid.gameObject, UI), immortalGrid.gameObject, "OnBackgroundClicked");   // deselects
			GameObject immortalPrefabs = Obj("Prefabs", immortalGrid.gameObject, UI);
			Component immortalButton = Add(Obj("ImmortalGridButton", immortalPrefabs, UI), "ImmortalGridButton");
			Set(immortalGrid, "ButtonPrefab", immortalButton);
			immortalPrefabs.SetActive(false);
			object panel = Parts(Field(immortals, "SelectedPanel").FieldType, Obj("SelectedPanel", immortalsGo, UI));
			Set(immortals, "SelectedPanel", panel);
			// The countdown of a purchase or a rushed revive has no description (that reads an owned immortal's state).
			Set(Field(panel, "CancelTimer").GetValue(panel), "DescriptionLabel", null);
			object controls = Field(panel, "SelectedControls").GetValue(panel);
			Button((GameObject)Field(controls, "SelectAsActiveButton").GetValue(controls), immortalsGo, "OnSetActiveClicked");
			Button((GameObject)Field(controls, "CancelButton").GetValue(controls), immortalsGo, "OnCancelClicked");
			foreach (string[] part in new[] { new[] { "BuyNowButton", "OnBuyNowClicked" }, new[] { "ReviveButton", "OnRushButtonClicked" } })
			{
				object button = Field(controls, part[0]).GetValue(controls);
				Button((GameObject)Field(button, "ParentObject").GetValue(button), immortalsGo, part[1]);
				// The buy button's price shows in its display's first element.
				Component display = (Component)Field(button, "ResourceDisplay").GetValue(button);
				FieldInfo elements = Field(display, "Elements");
				Array one = Array.CreateInstance(elements.FieldType.GetElementType(), 1);
				one.SetValue(Parts(elements.FieldType.GetElementType(), display.gameObject), 0);
				elements.SetValue(display, one);
			}
			Button(Obj("BackButton", immortalsGo, UI), immortalsGo, "OnBackButtonClicked");
		}

		// The building's stats window (the panel's info button opens it), sliding in over the dungeon: its bounds, its
		// scrolled content panel holding the building's info display: the stat bars in their grid, the stat row prefab kept
		// under a hidden holder.
		static void UnitInfoWindow(Component buildUI, GameObject hud)
		{
			Component window = HudWindow(buildUI, "UnitInfoWindow", hud, "UnitInfoWindow");
			GameObject go = window.gameObject;
			Set(window, "PositionTween", go.AddComponent<TweenPosition>());
			Make(window, "WindowBounds", go).AddComponent<UIStretch>();
			GameObject content = Make(window, "ContentPanel", go);
			content.AddComponent<UIAnchor>();
			Component info = Add(Obj("BuildingInfo", content, UI), "BuildingInfoDisplay");
			Set(window, "BuildingInfo", info);
			Set(info, "DragPanel", content.AddComponent<UIDraggablePanel>());
			GameObject bars = Make(info, "BarLayout", info.gameObject);
			foreach (string bar in new[] { "Health", "Attack", "StoneCapacity", "StoneRate", "GoldCapacity", "GoldRate", "ManaCapacity", "ManaRate" })
				Make(info, bar, bars);
			GameObject rows = Obj("Prefabs", info.gameObject, UI);
			Make(info, "StatPrefab", rows);
			rows.SetActive(false);
		}

		// The help bubble a meter's icon shows: its panel (faded in) and the bubble (slid in) with its labels in the order
		// the bubble fills them (title, production caption and value, storage caption and value, description), its body
		// (its collider flips with it), border and arrow.
		static void HelpBubble()
		{
			Resources.RegisterPrefab("UI/Help Dialog", delegate (GameObject root)
			{
				root.layer = UI;
				root.AddComponent<UIPanel>();
				root.AddComponent<TweenAlpha>();
				GameObject go = Obj("HelpDialog", root, UI);
				go.AddComponent<TweenPosition>();
				Component bubble = Add(go, "HelpDialog");
				GameObject labels = Obj("Labels", go, UI);
				UILabel[] texts = Array.ConvertAll(new[] { "Title", "DripLabel", "ResourceDrip", "MaxLabel", "MaxStorage", "Description" },
					name => Obj(name, labels, UI).AddComponent<UILabel>());
				texts[0].gameObject.AddComponent<UIAnchor>();
				Set(bubble, "Labels", texts);
				GameObject body = Make(bubble, "DialogBodySprite", go);
				body.AddComponent<UIAnchor>();
				body.AddComponent<BoxCollider>();
				Make(bubble, "DialogBorderSprite", go);
				GameObject arrow = Obj("Arrow", go, UI);
				Make(bubble, "ArrowFillAnchor", arrow).AddComponent<UISprite>();
				Make(bubble, "ArrowBorderSprite", arrow);
			});
		}

		// A [Serializable] part of a script, made before the engine fills the scene (which leaves a set part's own fields
		// alone): each object or script it names is made under parent, named after its field; nested parts likewise.
		static object Parts(Type type, GameObject parent)
		{
			object part = Activator.CreateInstance(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				if (t == typeof(GameObject))
					f.SetValue(part, Obj(f.Name, parent, UI));
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
					f.SetValue(part, t == typeof(Transform) ? (object)Obj(f.Name, parent, UI).transform : Obj(f.Name, parent, UI).AddComponent(t));
				else if (t.IsClass && t.IsSerializable && t.Namespace == null && !t.IsArray && t != typeof(string))
					f.SetValue(part, Parts(t, Obj(f.Name, parent, UI)));
			}
			return part;
		}

		// A resource meter on the HUD, set into the controller's field, its add button inside it.
		static Component Meter(Component buildUI, string field, GameObject parent, string script, string resource)
		{
			GameObject go = Obj(field, parent, UI);
			Component meter = Add(go, script);
			Set(buildUI, field, go.transform);
			if (resource != null)
				Set(meter, "ResourceType", Enum.Parse(Field(meter, "ResourceType").FieldType, resource));
			Make(meter, "AddResourceButton", go);
			return meter;
		}
	}
}
