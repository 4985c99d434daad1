// The host's raid parts (stands in for the scenes' raid windows and the raid HUD prefab): the build HUD's
// raid button and raid window (the raid list: find a PvP opponent, the exclusive raid, the campaign list,
// test your own dungeon, the challenge window),
// and in RaidDungeon the deploy bar, the spell bar, the leave button and the scoreboard with its
// resupply and premium windows. Buttons send their clicks to the handlers the inspector would name.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// BuildDungeon: the HUD's raid button opens the raid window.
		static partial void RaidEntry(GameObject hud)
		{
			Component buildUI = Script(hud, "BuildUIController");
			GameObject hudRoot = (GameObject)Field(buildUI, "HUD").GetValue(buildUI);
			if (hudRoot == null)
			{
				hudRoot = Obj("HUD", hud, UI);
				Set(buildUI, "HUD", hudRoot);
			}
			Add(Obj("RaidButton", hudRoot, UI), "RaidButton");

			Component screen = HudWindow(buildUI, "RaidWindow", hud, "RaidSelectScreen");
			GameObject window = screen.gameObject;
			Button(Make(screen, "BackButton", window), window, "OnBack");
			Button(Obj("CloseButton", window, UI), window, "OnClose");

			// The raid list: a button per kind of raid, each sending its click to the list.
			GameObject selectObj = Obj("SelectView", window, UI);
			Component select = Add(selectObj, "RaidSelectView");
			Set(screen, "SelectView", select);
			Button(Make(select, "PvpButton", selectObj), selectObj, "OnPvpRaidClicked");
			Button(Make(select, "ExclusiveRaidButton", selectObj), selectObj, "OnExclusiveRaidClicked");
			Button(Make(select, "CampaignButton", selectObj), selectObj, "OnCampaignClicked");
			Button(Obj("TestYourDungeonButton", selectObj, UI), selectObj, "OnTestYourDungeonClicked");
			// The challenge raid button opens the challenge window.
			GameObject challengeButton = Obj("ChallengeRaidButton", selectObj, UI);
			Add(challengeButton, "ChallengeRaidButton");
			Button(challengeButton, buildUI.gameObject, "OpenChallengeClicked");

			// The campaign list: its row prefab starts each raid from its own button.
			GameObject campaignObj = Obj("CampaignView", window, UI);
			Component campaign = Add(campaignObj, "CampaignView");
			Set(screen, "CampaignView", campaign);
			Button(Obj("CloseButton", campaignObj, UI), campaignObj, "OnCloseButtonClicked");
			GameObject prefabs = Obj("Prefabs", campaignObj, UI);
			Set(campaign, "PrefabsRoot", prefabs.transform);
			// Each row shows the attack or the defend panel; its start button (inactive while the raid is
			// locked) starts the row's raid.
			GameObject row = Make(campaign, "RaidListItemPrefab", prefabs);
			Component rowItem = row.GetComponent(Find("PVERaidsListItem"));
			foreach (string[] kind in new[] { new[] { "AttackRaidInfo", "AttackRaidRoot" }, new[] { "DefenseRaidInfo", "DefenseRaidRoot" } })
			{
				object info = System.Activator.CreateInstance(Field(rowItem, kind[0]).FieldType);
				GameObject panelRoot = Make(rowItem, kind[1], row);
				foreach (System.Reflection.FieldInfo f in info.GetType().GetFields())
				{
					GameObject part = Obj(f.Name, panelRoot, UI);
					f.SetValue(info, f.FieldType == typeof(GameObject) ? (object)part : part.AddComponent(f.FieldType == typeof(Collider) ? typeof(BoxCollider) : f.FieldType));
				}
				Button((GameObject)Field(info, "StartRaidButton").GetValue(info), row, "OnStartRaidClicked");
				Set(rowItem, kind[0], info);
			}
			Make(rowItem, "CompleteLabel", row).SetActive(false);   // shown once the raid is plundered
			foreach (string item in new[] { "FirstListItemPrefab", "EmptyListItemPrefab", "LastListItemPrefab" })
				Make(campaign, item, prefabs);
			prefabs.SetActive(false);

			// The challenge window: a row per challenge (a click selects it), and the select button
			// that starts the selected one.
			Component challenges = HudWindow(buildUI, "ChallengeWindow", hud, "ChallengeWindow");
			GameObject challengeObj = challenges.gameObject;
			GameObject challengePrefabs = Obj("Prefabs", challengeObj, UI);
			Button(Make(challenges, "ChallengePrefab", challengePrefabs), null, "OnClicked");
			challengePrefabs.SetActive(false);
			Button(Make(challenges, "SelectButton", challengeObj), challengeObj, "OnSelectClicked");
			Button(Obj("BackButton", challengeObj, UI), challengeObj, "OnBackButtonClicked");
		}

		// RaidDungeon: the raid HUD.
		static partial void RaidHud(GameObject hud)
		{
			Component raidUI = Script(hud, "RaidUIController");
			Button(Obj("QuitButton", hud, UI), raidUI.gameObject, "OnQuitClicked");
			DialogParts(Script(hud, "DialogWindow"));

			// The raid's own creatures (a fresh creature manager, each creature given its view).
			Single("CreatureSpawnControllerBuild");
			// Taps on the dungeon pass the build and dig controllers (idle outside build mode) before the combat's.
			Single("DigController");

			// The banners over the spawn locations (deploy here) and the claimed rooms.
			foreach (string banner in new[] { "spawn_banner", "claim_banner" })
				Resources.RegisterPrefab(banner, delegate (GameObject root)
				{
					GameObject holder = Make(Add(root, "Banner"), "DropInAnimHolder", root);
					holder.AddComponent<Animation>();
				});

			// The arrows over a raider's first target building and the immortal's ordered target; the first child is the icon's shadow.
			foreach (string arrow in new[] { "immortal_target_arrow_01", "immortal_select_arrow_01" })
				Resources.RegisterPrefab(arrow, delegate (GameObject root) { Obj("IconShadow", root, root.layer); });

			// The health bars floating over each building and creature in the fight.
			foreach (string bar in new[] { "Building", "Creature" })
				Resources.RegisterPrefab("UI/Health Bars/" + bar + " Health Bar", delegate (GameObject root)
				{
					Component floating = Add(root, "FloatingUIController");
					Component healthBar = Add(root, "HealthBarController");
					Set(healthBar, "FloatingController", floating);
					UISlider slider = Make(healthBar, "Slider", root).GetComponent<UISlider>();
					slider.foreground = Obj("Foreground", slider.gameObject, root.layer).AddComponent<UISprite>().transform;
				});

			// The mana meter: its add button offers the refill, bought for gems mid-raid.
			GameObject manaObj = Obj("ManaMeter", hud, UI);
			Component mana = Add(manaObj, "ManaMeter");
			Set(mana, "ResourceType", System.Enum.Parse(Field(mana, "ResourceType").FieldType, "Mana"));
			Make(mana, "AddResourceButton", manaObj);
			GameObject refill = Make(mana, "PurchaseButton", manaObj);
			Button(refill, manaObj, "OnPurchaseResourcesClicked");
			refill.SetActive(false);
			Set(mana, "PurchaseButtonTimeoutS", 5f);

			// The boosts offered while scouting: scout (reveals traps) and first strike.
			foreach (string[] boost in new[] { new[] { "ScoutBoostButton", "BT_SCOUT" }, new[] { "FirstStrikeBoostButton", "BT_FIRST_STRIKE" } })
			{
				GameObject go = Obj(boost[0], hud, UI);
				Component offer = Add(go, "BoostImpulsePurchaseButton");
				Set(offer, "BoostType", System.Enum.Parse(Field(offer, "BoostType").FieldType, boost[1]));
				Button(Make(offer, "PurchaseButton", go), go, "OnPurchaseClicked");
			}

			// The immortal offers, each hidden until an immortal falls: revive the player's own, or capture
			// the opponent's, with its icon, tier and price; the button's reveal opens the purchase button,
			// which buys it (the expand button reopens it once it folds away).
			foreach (string offerType in new[] { "ImmortalReviveButton", "ImmortalCaptureButton" })
			{
				GameObject go = Obj(offerType, hud, UI);
				Component offer = Add(go, offerType);
				Button(Make(offer, "PurchaseButton", go), go, "OnPurchaseClicked");
				Button(Make(offer, "ExpandPurchaseButton", go), go, "OnExpandPurchaseClicked");
				foreach (string[] reveal in new[] { new[] { "PurchaseButtonReveal", "OnPurchaseButtonTweenComplete" }, new[] { "FullButtonReveal", "OnRevealTweenComplete" } })
				{
					TweenScale tween = Make(offer, reveal[0], go, typeof(TweenScale)).GetComponent<TweenScale>();
					tween.duration = 0.2f;
					tween.eventReceiver = go;
					tween.callWhenFinished = reveal[1];
					tween.enabled = false;
				}
				Make(offer, "ImmortalIcon", go);
				Make(offer, "ImmortalLevelLabel", go);
				Make(offer, "ResourceDisplay", go);
				Set(offer, "PurchaseButtonTimeoutS", 5f);
			}

			// The deploy bar sits in its own panel (a replay or the scouting tutorial hides that panel); a
			// button per creature is made from the hidden prefab, and a press selects it for the taps
			// on the dungeon that deploy it.
			GameObject panel = Obj("DeployPanel", hud, UI);
			Component deploy = Script(hud, "DeployWindow");
			deploy.transform.parent = panel.transform;
			GameObject deployPrefabs = Obj("Prefabs", deploy.gameObject, UI);
			Make(deploy, "ButtonPrefab", deployPrefabs);
			Make(deploy, "Grid", deploy.gameObject);
			deployPrefabs.SetActive(false);
			Button(Make(deploy, "NextButton", deploy.gameObject), deploy.gameObject, "OnNextButtonClicked");

			// The spell bar: a button per known spell, from the hidden prefab; its click casts the spell.
			Component spellbook = Script(hud, "SpellbookController");
			GameObject spellPrefabs = Obj("Prefabs", spellbook.gameObject, UI);
			Make(spellbook, "SpellButtonPrefab", spellPrefabs);
			spellPrefabs.SetActive(false);
			Make(spellbook, "SpellButtonContainer", spellbook.gameObject);
			// The panel of the spell being cast: its widgets under its root, which shows while a spell is selected.
			Component spellUI = Script(hud, "ActiveSpellUI");
			GameObject spellRoot = Make(spellUI, "SharedRoot", spellUI.gameObject);
			foreach (string f in new[] { "SpellIcon", "SpellNameLabel", "SpellHelpLabel", "ManaCostLabel", "ManaIcon", "SpellTierLabel",
				"UseCounterLabel", "CameraHelpLabel", "CancelLabel", "CancelTween", "UseCounterTween" })
				Make(spellUI, f, spellRoot);
			spellRoot.SetActive(false);

			// The scoreboard: return to the dungeon, or first resupply the army or buy the premium bonus,
			// each in its window (hidden until opened).
			Component scoreboard = Script(hud, "ScoreboardWindow");
			GameObject board = scoreboard.gameObject;
			Button(Obj("ReturnButton", board, UI), board, "OnCloseScoreboardPressed");
			// Its reveal runs from tween to tween, each telling the window when it ends: the background, the
			// heading (victory or defeat, damage and stars), then the minions, spells and resources rows.
			foreach (string[] stage in new[] { new[] { "Background", "BackgroundInFinished" }, new[] { "Heading", "HeadingTweenFinished" },
				new[] { "MinionsLabel", "MinionsHeadingFinished" }, new[] { "SpellsLabel", "SpellsHeadingFinished" },
				new[] { "ResourcesLabel", "ResourcesHeadingFinished" } })
			{
				TweenScale tween = Make(scoreboard, stage[0], board).AddComponent<TweenScale>();
				tween.duration = 0.2f;
				tween.eventReceiver = board;
				tween.callWhenFinished = stage[1];
				tween.enabled = false;
			}
			Make(scoreboard, "SpellXPProgressWidget", board, typeof(UISprite));
			// The loot row: the won amounts' grid and the bonus column's grid (its icon a sprite), under the resources
			// heading; each amount a display in a slot of its grid, faded by its tween, showing its resource.
			GameObject loot = Make(scoreboard, "Resources", board);
			Make(scoreboard, "BonusResourcesIcon", loot).AddComponent<UISprite>();
			ResourceMeter.Resource[] kinds = { ResourceMeter.Resource.Gold, ResourceMeter.Resource.Stone, ResourceMeter.Resource.Battle,
				ResourceMeter.Resource.ELORating, ResourceMeter.Resource.Gems };
			foreach (string[] grid in new[] { new[] { "ResourcesGrid", "Gold", "Stone", "BattlePoints", "ELODelta", "Gems" },
				new[] { "BonusResourcesGrid", "BonusGold", "BonusStone", "BonusBattlePoints", "BonusEvil", "BonusGem" } })
			{
				GameObject cells = Make(scoreboard, grid[0], loot);
				for (int i = 1; i < grid.Length; i++)
				{
					GameObject go = Obj(grid[i] + "ResourceDisplay", Obj(grid[i], cells, UI), UI);
					UIResourceDisplay display = go.AddComponent<UIResourceDisplay>();
					go.AddComponent<TweenAlpha>().enabled = false;
					UIResourceDisplay.ResourceDisplayElement element = new UIResourceDisplay.ResourceDisplayElement();
					element.Resource = kinds[i - 1];
					element.Text = Obj("Text", go, UI).AddComponent<UILabel>();
					display.Elements = new[] { element };
					Set(scoreboard, go.name, display);
				}
			}
			board.SetActive(false);   // shown when the results arrive
			Button(Obj("ResupplyButton", board, UI), raidUI.gameObject, "OnResupplyClicked");
			Button(Obj("PremiumButton", board, UI), raidUI.gameObject, "OnPremiumClicked");
			Component resupply = HudWindow(raidUI, "ResupplyWindow", hud, "ResupplyWindow");
			Button(Obj("ConfirmButton", resupply.gameObject, UI), resupply.gameObject, "OnConfirmClicked");
			Button(Obj("CloseButton", resupply.gameObject, UI), resupply.gameObject, "OnClosedClicked");
			Component premium = HudWindow(raidUI, "PremiumWindow", hud, "GetDKPremiumWindow");
			Button(Obj("ConfirmButton", premium.gameObject, UI), premium.gameObject, "OnConfirmClicked");
			Button(Obj("CloseButton", premium.gameObject, UI), premium.gameObject, "OnClosedClicked");
		}
	}
}
