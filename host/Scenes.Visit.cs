// The host's replay and visit parts (stands in for the scenes' replay windows and the visit HUD): in
// BuildDungeon the replay window (its defends / attacks tabs and a row per fight with its replay and revenge
// buttons) and the "you were attacked" dialog after login; in RaidDungeon the countdown that starts a
// combat and the replay's pause and fast-forward buttons; in VisitView the visited dungeon's name and guild
// and the button home. Buttons send their clicks to the handlers the inspector would name.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// BuildDungeon: the replay window (MenuUIController's) and the dialog of recent defences.
		static partial void ReplayEntry(GameObject hud)
		{
			Component menuUI = Script(hud, "MenuUIController");
			Component replays = HudWindow(menuUI, "ReplayWindow", hud, "ReplayWindow");
			GameObject window = replays.gameObject;
			Button(Obj("CloseButton", window, UI), window, "OnCloseButtonClicked");
			GameObject panel = Make(replays, "ReplayPanel", window);
			Make(replays, "NotificationPanel", window);
			Make(replays, "NoSummariesLabel", panel);
			GameObject list = ScrolledList(replays, "DragPanel", panel);
			Make(replays, "Grid", list);
			// A tab per list, named by its label's text (the tab clicked hands itself to the window).
			string[] tabs = { "REPLAY_DEFENDS", "REPLAY_ATTACKS", "NOTIFICATION_TITLE" };
			Array selectors = Array.CreateInstance(Find("ReplayTabSelector"), tabs.Length);
			for (int i = 0; i < tabs.Length; i++)
			{
				Component tab = Add(Obj(tabs[i], window, UI), "ReplayTabSelector");
				Make(tab, "Label", tab.gameObject);
				Make(tab, "Background", tab.gameObject);
				((UILabel)Field(tab, "Label").GetValue(tab)).text = StringTables.Ui[tabs[i]];
				Button(tab.gameObject, window, "OnSelectorClick");
				selectors.SetValue(tab, i);
			}
			Set(replays, "Selectors", selectors);
			// The row prefab: who fought, the result, damage and loot, and its two buttons.
			GameObject prefabs = Obj("Prefabs", window, UI);
			GameObject rowObj = Make(replays, "ListItemPrefab", prefabs);
			Component row = rowObj.GetComponent(Find("ReplayScoreboardWindow"));
			foreach (string label in new[] { "NameLabel", "ResultLabel", "DamageLabel", "GoldLabel", "StoneLabel" })
				Make(row, label, rowObj);
			Button(Make(row, "ReplayButton", rowObj), rowObj, "OnReplayButtonClicked");
			Button(Make(row, "RevengeButton", rowObj), rowObj, "OnRevengeButtonClicked");
			prefabs.SetActive(false);

			// The dialog of the attacks since it last closed: its rank view, then the list with its buttons.
			Component dialog = Script(hud, "ReplayDialogWindow");
			GameObject dialogWindow = Make(dialog, "Window", dialog.gameObject);
			Make(dialog, "WindowTitle", dialogWindow);
			Button(Obj("ContinueButton", dialogWindow, UI), dialog.gameObject, "OnContinueClick");
			Button(Obj("CloseButton", dialogWindow, UI), dialog.gameObject, "OnCloseClick");
			object rank = Activator.CreateInstance(Field(dialog, "Rank").FieldType);
			Set(rank, "ViewParent", Obj("RankView", dialogWindow, UI));
			Set(dialog, "Rank", rank);
			object view = Activator.CreateInstance(Field(dialog, "Replays").FieldType);
			GameObject viewObj = Obj("ReplayView", dialogWindow, UI);
			Set(view, "ViewParent", viewObj);
			GameObject dialogList = Obj("Panel", viewObj, UI);
			dialogList.AddComponent<UIPanel>();
			dialogList.AddComponent<UIDraggablePanel>();
			Set(view, "Grid", Obj("Grid", dialogList, UI).AddComponent<UIGrid>());
			Set(view, "Trophies", Add(Obj("Trophies", viewObj, UI), "UIResourceDisplay"));
			GameObject replaysButton = Obj("BattleReplaysButton", viewObj, UI);
			Button(replaysButton, dialog.gameObject, "OnBattleReplaysClick");
			Set(view, "ReplaysButton", replaysButton);
			GameObject rearm = Obj("RearmButton", viewObj, UI);
			Button(rearm, dialog.gameObject, "OnRearmClick");
			Set(view, "RearmButton", rearm);
			Set(view, "LeftButtonPosition", Obj("LeftButtonPosition", viewObj, UI).transform);
			Set(view, "MiddleButtonPosition", Obj("MiddleButtonPosition", viewObj, UI).transform);
			GameObject dialogPrefabs = Obj("Prefabs", viewObj, UI);
			Component item = Add(Obj("ReplayDialogWindowListItem", dialogPrefabs, UI), "ReplayDialogWindowListItem");
			Set(item, "DragPanelContents", item.gameObject.AddComponent<UIDragPanelContents>());
			Set(item, "Border", item.gameObject.AddComponent<UIStretch>());
			foreach (string field in new[] { "Background", "Player", "Trophies", "Timestamp" })
				Make(item, field, item.gameObject);
			Set(view, "ListItemPrefab", item);
			dialogPrefabs.SetActive(false);
			Set(dialog, "Replays", view);
			dialogWindow.SetActive(false);
		}

		// RaidDungeon: the countdown that starts the combat (a replay's at once, a raid's after its scouting time),
		// and a replay's pause and fast-forward buttons (the deploy bar's fast-forward, which a replay hides).
		static partial void ReplayRaidHud(GameObject hud)
		{
			// In a replay the mana meter hides its parent: it sits in a panel of its own, not on the HUD's root.
			Component mana = hud.GetComponentInChildren(Find("ManaMeter"));
			if (mana != null && mana.transform.parent == hud.transform)
				mana.transform.parent = Obj("ManaPanel", hud, UI).transform;
			if (hud.GetComponentInChildren(Find("RaidStartTimerController")) == null)
			{
				Component timer = Add(Obj("RaidStartTimerController", hud, UI), "RaidStartTimerController");
				Set(timer, "m_countdownLengthS", 3);
				Set(timer, "m_attackPrepLengthS", 30);
				Set(timer, "m_defendPrepLengthS", 10);
			}
			Component pause = Add(Obj("PauseButton", hud, UI), "PauseButton");
			Make(pause, "m_icon", pause.gameObject);
			Button(pause.gameObject, pause.gameObject, "OnPauseClicked");
			Component forward = Add(Obj("FastForward", hud, UI), "FastForwardButton");
			Button(Make(forward, "FFButton", forward.gameObject), forward.gameObject, "OnFFClicked");
			Make(forward, "SpeedLabel", forward.gameObject);
			Component deploy = hud.GetComponentInChildren(Find("DeployWindow"));
			if (deploy != null && Field(deploy, "FastForward").GetValue(deploy) == null)
				Set(deploy, "FastForward", forward);
		}

		// VisitView: the visited dungeon's name and guild, and the button home (it asks first, as leaving a raid does).
		static partial void VisitHud(GameObject hud)
		{
			foreach (string name in new[] { "DungeonName", "GuildName" })
			{
				Component title = Add(Obj(name, hud, UI), name);
				Make(title, "nameLabel", title.gameObject);
			}
			Component raidUI = Add(Obj("RaidUIController", hud, UI), "RaidUIController");
			Button(Obj("HomeButton", hud, UI), raidUI.gameObject, "OnQuitClicked");
		}

		// A scrolled list under the parent, set into the owner's field: its panel, with its scroll bars beside it.
		static GameObject ScrolledList(Component owner, string field, GameObject parent)
		{
			GameObject list = Obj(field, parent, UI);
			list.AddComponent<UIPanel>();
			UIDraggablePanel drag = list.AddComponent<UIDraggablePanel>();
			drag.verticalScrollBar = Obj("ScrollBar", parent, UI).AddComponent<UIScrollBar>();
			drag.horizontalScrollBar = Obj("HorizontalScrollBar", parent, UI).AddComponent<UIScrollBar>();
			Set(owner, field, drag);
			return list;
		}
	}
}
