/*
 * Decides which single floating popup to show above each building under the buildings root. The
 * choice is refreshed every UpgradePopupTimer seconds, or on demand through UpdateAllPopups. Each
 * building is checked in a fixed order: first the hide conditions, then upgrade or claim, then
 * research for a library, training for a training room, troop withdrawal for a guild lair and a
 * captured immortal for a guard post. Any other building has its popup hidden. Popups are created
 * lazily from a resource prefab the first time they are needed; after that they are only
 * re-iconed, re-targeted and toggled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupController : MonoBehaviour
{
    /// <summary>
    /// Height above the building and base depth offset of a building popup. CreateBuildingPopup
    /// adds a quarter of the footprint depth to this depth.
    /// </summary>
    private static float m_yWorldOffset = 1.5f;
    private static float m_zWorldOffset = -0.5f;
    public float UpgradePopupTimer = 2.0f;
	public UIAtlas DefaultAtlas;
	public UIAtlas AlternateAtlas;

    /// <summary>
    /// Counts down to the next refresh. Starting at zero makes the first Update refresh at once.
    /// </summary>
    private float m_updateTimer = 0f;

    /// <summary>
    /// Set in Awake, so the instance that awoke most recently wins.
    /// </summary>
    private static PopupController m_instance;
    public static PopupController Instance { get { return m_instance; } }

    private GameObject m_buildingsRoot;
    public static GameObject BuildingsRoot
    {
        // Writes through the instance, so it must be set after Awake has run. Every refresh walks
        // this object's children.
        set { m_instance.m_buildingsRoot = value; }
    }


    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With the default 2 s timer and a 0.016 s frame, the first frame takes the timer to
        // -0.016, refreshes and resets it to 2. Later refreshes come roughly every two seconds.
        m_updateTimer -= Time.deltaTime;
        if (m_updateTimer < 0)
        {
            m_updateTimer = UpgradePopupTimer;
            UpdateUpgradePopups();
        }
    }

    public static void UpdateAllPopups()
    {
        // Does nothing before any instance has awakened.
        if (m_instance != null)
        {
            m_instance.UpdateUpgradePopups();
        }
    }

    private void UpdateUpgradePopups()
    {
        // Also skipped while this component is disabled, so UpdateAllPopups does nothing then
        // either.
        if (GameManager.Layout == null
            || GameManager.CurrentPlayer == null
            || GameManager.BuildManager == null
            || !enabled)
            return;

        Building heart = GameManager.Layout.GetDungeonHeart();

        // Without a dungeon heart, no path check can be made, so every popup keeps its current
        // state.
        if (heart == null)
            return;

        IntVector2 heartTile = heart.Tile;

        foreach (Transform t in m_buildingsRoot.transform)
        {
            BuildingController bc = t.GetComponent<BuildingController>();

            if (bc == null || bc.Building == null)
                continue;

            // Null when the building has no popup yet. The branches below re-read it after
            // creating one.
            PopupBase popupBase = bc.PopUp == null ? null : bc.PopUp.GetComponent<PopupBase>();

            // The popup is hidden if the building is moving or being built, if the build cursor is
            // active, or if a resource icon or secondary timer is already shown above the
            // building.
            if (bc.Building.IsMoving ||bc.HidePopups || GameManager.BuildManager.BuildCursor.Active || bc.Building.IsBuilding ||
                bc.IsResourceIconShowing() || bc.IsSecondaryTimerShowing())
            {
                HidePopup(bc.PopUp);
                continue;
            }

            //CHECK UPGRADABLE
            bool isUpgradable = bc.Building.ShouldShowUpgrade();

            // During the main tutorial, an upgrade is offered only for a claimable type whose
            // controller tier is 0.
            if (isUpgradable && DkUtil.InMainTutorial)
            {
                isUpgradable &= (bc.Building.IsTypeClaimable && bc.Tier == 0);
            }

            // This branch comes first, so an upgradable library, training room, guild lair or
            // guard post shows the upgrade or claim popup instead of its own.
            if (isUpgradable)
            {
                bool shouldBeDisplayed = true;

                bool isClaimable = bc.Building.IsTypeClaimable;
                if (isClaimable)
                {
                    // A claimable building is offered only when the large path grid links it to
                    // the heart tile.
                    shouldBeDisplayed &= GameManager.Layout.LargePathGrid.HasPath(heartTile, bc.Building.Tile);
                }

                if (shouldBeDisplayed)
                {
                    //Show Upgrade/Claim Popup
                    string sprite = (isClaimable && bc.Building.Tier == 0) ? "icon_claim" : "icon_upgrade";

                    //Create popup if it doesn't exist for some reason
                    if (bc.PopUp == null)
                    {
                        CreateBuildingPopup(bc, sprite, "OnUpgradeOrClaim");
                        popupBase = bc.PopUp.GetComponent<PopupBase>();
                    }

                    //Update icon and click action
                    else
                    {
                        // The default atlas is passed, so a popup that last showed an
                        // alternate-atlas icon switches back.
                        popupBase.SetIcon(sprite, DefaultAtlas);
                        popupBase.ButtonMsg.functionName = "OnUpgradeOrClaim";
                    }
                    bc.PopUp.SetActive(true);
                    bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(false);
                }
                else
                {
                    HidePopup(bc.PopUp);
                }
            }

            //CHECK RESEARCHABLE
            else if (bc.Building.Type == "library")
            {
                // Shown only while the player has no research spell set and at least one spell can
                // be researched and paid for.
                if (CanPlayerResearchSpells())
                {
                    //Create popup if it doesn't exist for some reason
                    if (bc.PopUp == null)
                    {
                        CreateBuildingPopup(bc, "icon_spellbook", "OnResearch");
                        popupBase = bc.PopUp.GetComponent<PopupBase>();
                    }

                    //Update icon and click action
                    else
                    {
                        popupBase.SetIcon("icon_spellbook");
                        popupBase.ButtonMsg.functionName = "OnResearch";
                    }

                    bc.PopUp.SetActive(true);
                    if (BadgeController.IsBadgeEnabled("library_button"))
                    {
                        bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(true);
                    }
                    else
                    {
                        bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(false);
                    }
                }
                else
                {
                    HidePopup(bc.PopUp);
                }
            }

            //CHECK TRAINABLE
            else if (bc.Building.Type == "training_room")
            {
                // True when the player's train_creature is empty. The popup needs this and also a
                // creature that can be trained.
                bool hasTrainingCreature = string.IsNullOrEmpty(GameManager.CurrentPlayer.train_creature);

                if (hasTrainingCreature && CanPlayerTrainCreatures())
                {
                    //Create popup if it doesn't exist for some reason
                    if (bc.PopUp == null)
                    {
                        CreateBuildingPopup(bc, "icon_train", "OnTrain");
                        popupBase = bc.PopUp.GetComponent<PopupBase>();
                    }

                    //Update icon and click action
                    else
                    {
                        popupBase.SetIcon("icon_train");
                        popupBase.ButtonMsg.functionName = "OnTrain";
                    }

                    bc.PopUp.SetActive(true);
                    if (BadgeController.IsBadgeEnabled("training_button"))
                    {
                        bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(true);
                    }
                    else
                    {
                        bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(false);
                    }
                }

                else
                {
                    HidePopup(bc.PopUp);
                }
            }

            //CHECK GUILD WITHDRAW
            else if (bc.Building.Type == "guild_lair")
            {
                bool canWithdrawGuild = CanWithdrawTroops();

                if (canWithdrawGuild)
                {
                    //Create popup if it doesn't exist for some reason
                    if (bc.PopUp == null)
                    {
                        // The withdraw icon comes from the alternate atlas, both when the popup is
                        // created and when it is updated.
                        CreateBuildingPopup(bc, "icon_context_guilds_withdraw", "OnWithdrawTroops", AlternateAtlas);
                        popupBase = bc.PopUp.GetComponent<PopupBase>();
                    }
                    //Update icon and click action
                    else
                    {
                        popupBase.SetIcon("icon_context_guilds_withdraw", AlternateAtlas);
                        popupBase.ButtonMsg.functionName = "OnWithdrawTroops";
                    }

                    // popupBase is assigned in both branches, so the badge can be hidden through
                    // it directly.
                    popupBase.Badge.SetActive(false);

                    bc.PopUp.SetActive(true);
                }
                else
                {
                    HidePopup(bc.PopUp);
                }
            }

            //CHECK GUARD POST
            else if (bc.Building.Type == "guard_post")
            {
                // Shown whenever the player has a last captured immortal. The badge follows the
                // immortals button badge.
                if (IsImmortalCaptured())
                {
                    //Create popup if it doesn't exist for some reason
                    if (bc.PopUp == null)
                    {
                        CreateBuildingPopup(bc, "icon_imp_collection", "OnCapturedImmortal");
                        popupBase = bc.PopUp.GetComponent<PopupBase>();
                    }

                    //Update icon and click action
                    else
                    {
                        popupBase.SetIcon("icon_imp_collection");
                        bc.PopUp.SetActive(true);
                        popupBase.ButtonMsg.functionName = "OnCapturedImmortal";
                    }
                    if (BadgeController.IsBadgeEnabled("immortals_button"))
                    {
                        bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(true);
                    }
                    else
                    {
                        bc.PopUp.GetComponent<PopupBase>().Badge.SetActive(false);
                    }
                }
                else
                {
                    HidePopup(bc.PopUp);
                }
            }

            //NO POPUP
            else
            {
                HidePopup(bc.PopUp);
            }
        }
    }

    private GameObject CreatePopup(string prefab, Vector3 worldTarget, string iconSprite, string message, GameObject messageTarget, GameObject attachObject, UIAtlas atlas = null)
    {
        // The prefab is loaded from Resources by path and placed on the popup panel before it is
        // configured.
        GameObject popup = (GameObject)Instantiate(Resources.Load(prefab));
		PanelManager.AddToPanel(popup, PanelManager.Panel.Popup);

        PopupBase popupBase = popup.GetComponent<PopupBase>();
        if (popupBase != null)
        {
            FloatingUIController fuc = popupBase.FloatingUIController;
            // The popup follows attachObject, or this controller's own object when none is given,
            // offset by worldTarget.
            fuc.AttachedObject = attachObject != null ? attachObject : gameObject;
            fuc.worldOffset = worldTarget;

			if(atlas == null){
				popupBase.SetIcon(iconSprite, DefaultAtlas);
			} else {
				popupBase.SetIcon(iconSprite, atlas);
			}

            popupBase.ButtonMsg.functionName = message;
            // Button messages go to messageTarget, or to the popup itself when none is given.
            // Building popups pass null here.
            popupBase.ButtonMsg.target = messageTarget == null ? popup : messageTarget;
        }

        return popup;
    }

    private void CreateBuildingPopup(BuildingController building, string iconSprite, string message, UIAtlas atlas = null)
    {
        //Create popup
        float footprintSizeZ = building.Building.TileFootprint.y;
        // For example, a footprint depth of 4 gives a target of (0, 1.5, 0.5).
        Vector3 worldTarget = new Vector3(0f, m_yWorldOffset, (footprintSizeZ / 4f) + m_zWorldOffset);
		building.PopUp = CreatePopup("UI/GenericPopup", worldTarget, iconSprite, message, null, building.gameObject, atlas);
        building.PopUp.GetComponent<FloatingUIController>().UpdatePosition(true);
        // Named after the building type, for example "library_popup".
        building.PopUp.name = building.Building.Type + "_popup";

        // The added BuildingPopup keeps a back-reference to its building.
        BuildingPopup bp = building.PopUp.AddComponent<BuildingPopup>();
        bp.building = building;
    }


    private void DeactivatePopup(GameObject popup)
    {
        if (popup != null)
        {
            Destroy(popup);
            popup = null;
        }
    }

    private void HidePopup(GameObject popup)
    {
        if (popup != null)
            popup.SetActive(false);
    }

    private bool CanPurchase(Currency currency)
    {
        // Gold and stone are checked against the player's MaxGold and MaxStone, dreadstones
        // against the current dreadstones, and battle costs against combat_points_deductable.
        // Other currency types always pass.
        if (currency.currencyType == ResourceMeter.Resource.Gold &&
            GameManager.CurrentPlayer.MaxGold < currency.amount)
            return false;
        if (currency.currencyType == ResourceMeter.Resource.Stone &&
            GameManager.CurrentPlayer.MaxStone < currency.amount)
            return false;
        if (currency.currencyType == ResourceMeter.Resource.Dreadstones &&
            GameManager.CurrentPlayer.dreadstones < currency.amount)
            return false;
        if (currency.currencyType == ResourceMeter.Resource.Battle &&
            GameManager.CurrentPlayer.combat_points_deductable < currency.amount)
            return false;
        return true;
    }

    private bool CanPlayerResearchSpells()
    {
        // Returns false while research_spell is set. Otherwise it returns true at the first spell
        // type that can be researched and afforded.
        if (GameManager.CoreData == null || GameManager.CurrentPlayer == null || !string.IsNullOrEmpty(GameManager.CurrentPlayer.research_spell))
            return false;
        List<string> spellTypes = GameManager.CoreData.SpellTypes;
        for (int i = 0; i < spellTypes.Count; i++)
        {
            TieredSpellData tsd = GameManager.CoreData.GetTieredSpellData(spellTypes[i]);
            if (tsd != null && tsd.CanResearch() && CanPurchase(tsd.GetResearchCost()))
            {
                return true;
            }
        }
        return false;
    }

    private bool CanPlayerTrainCreatures()
    {
        if (GameManager.CoreData == null || GameManager.CurrentPlayer == null) return false;

        List<string> creatures = DkUtil.GetDeployableCreatures();

        foreach (string creatureType in creatures)
        {
            
            TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData(creatureType);
            int tier = (int)GameManager.CurrentPlayer.GetCreatureTier(creatureType);

            // Creatures already at their last tier are skipped: with three tiers, a creature at
            // tier 2 is never checked.
            if (tier == tcd.tiers.Count - 1)
            {
                continue;
            }

            // Only a tier-0 creature must also meet the requirements of its current tier.
            if (tier == 0)
            {
                CreatureData cd = tcd.GetTier(tier);
                if (!cd.requirements.MeetsRequirements(GameManager.CurrentPlayer))
                {
                    continue;
                }
            }

            CreatureData ncd = tcd.GetTier(tier + 1);
            // Training to the next tier needs two things: the highest tier of the home building
            // must reach the next tier's train_required_home_tier, and the train cost must be
            // affordable.
            if (GameManager.DungeonData.GetHighestBuildingTier(tcd.home_building) >= ncd.train_required_home_tier && CanPurchase(ncd.GetTrainCost()))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsImmortalCaptured()
    {
        return GameManager.CurrentPlayer.LastCapturedImmortal != null;
    }

    private bool CanWithdrawTroops()
    {
        if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS))
        {
            if (GameManager.GuildData.IsInGuild() && GameManager.CreatureManager != null)
            {
                uint popCap = GameManager.DungeonData.GuildPopCap;
                uint currentPop = GameManager.CreatureManager.GetTotalGuildSpawnedPopulation();

                // Withdrawal needs the spawned guild population to be below the cap, plus either
                // deposited army population or available troops. For example, a cap of 20 with 20
                // spawned returns false.
                return (currentPop < popCap && (GameManager.GuildArmy.GetArmyDepositedPop() > 0 || GameManager.GuildData.TroopsAvailable));
            }
        }
        return false;
    }
}
