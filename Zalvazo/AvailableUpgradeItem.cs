/*
 * Drives one card of the upgrades list, showing either a job in progress or an offered upgrade for
 * a building, creature or spell. Type must be set before the Job, Building, CreatureName or Spell
 * setter runs, because each setter refreshes the card's labels by switching on Type. For a job,
 * the card ticks the job's timer each frame and listens to its TimerUpdated event to show the time
 * left and the rush price. Clicking purchase either rushes the job, possibly after a cancellable
 * countdown, or performs or opens the matching upgrade. Afterwards OnUpdateUpgrades asks the owner
 * to rebuild its list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.ComponentModel;

public class AvailableUpgradeItem : MonoBehaviour
{
    public GameObject BackgroundBlue;
    public GameObject BackgroundGreen;
    public GameObject ImpHead;
    public GameObject UpgradeIconAnchor;
    public GameObject CancelButton;
    public GameObject PurchaseButton;
    public UISlider RushSlider;
    public UILabel Description;
    public UILabel Name;
    public UIResourceDisplay CostGold;
    public UIResourceDisplay CostStone;
    public UIResourceDisplay CostGems;
    public UIResourceDisplay CostBattles;
    public UISprite UpgradeIcon;

    public enum ItemType
    {
        JOB, ROOM, TRAP, TRAINING, RESEARCH
    }
    public ItemType Type { get; set; }
    public System.Action OnUpdateUpgrades { get; set; }

    Job m_job;
    Building m_building;
    string m_creature;
    string m_spell;
    /// <summary>
    /// Seconds left in the rush countdown. Any value above zero means the countdown is running;
    /// zero means no rush is pending.
    /// </summary>
    float m_rushTimer = 0;

    void Update()
    {
        // Advances the job's timer every frame while this card is enabled and holds a timed job.
        if( m_job != null && m_job.Timer != null ) {
            m_job.Timer.Update();
        }

        // While the countdown runs, the slider shows the fraction left; with rush_timer_s of 4 and
        // 1 second elapsed, it reads 0.75. In the frame the countdown crosses zero, the rush is
        // committed once: the card detaches from the timer, accelerates the job and asks for a
        // rebuild. A cancel zeroes the timer first, so this branch is skipped and nothing is
        // accelerated.
        if( IsRushCancelTimerShowing ) {
            m_rushTimer -= Time.deltaTime;
            if( !IsRushCancelTimerShowing ) {
                // perform update to actually do the update
                RegisterJobEvents( false );
                m_job.Accelerate();
                if( OnUpdateUpgrades != null ) {
                    OnUpdateUpgrades();
                }
            }
            else {
                RushSlider.sliderValue = m_rushTimer / GameManager.CoreData.rush_timer_s;
            }
        }
    }

    /// <summary>
    /// Detaches the timer handler so a disabled card stops receiving TimerUpdated calls.
    /// </summary>
    void OnDisable()
    {
        RegisterJobEvents( false );
    }

    /// <summary>
    /// on switches between the green in-progress look with the imp head and the blue offer look
    /// with the icon. rush swaps the purchase button for a cancel button and hides the description.
    /// The slider appears only when both flags are set.
    /// </summary>
    public void SetWorkInProgress( bool on, bool rush = false )
    {
        BackgroundBlue.SetActive( !on );
        BackgroundGreen.SetActive( on );
        ImpHead.SetActive( on );
        UpgradeIconAnchor.SetActive( !on );
        CancelButton.SetActive( rush );
        PurchaseButton.SetActive( !rush );
        RushSlider.gameObject.SetActive( on && rush );
        Description.gameObject.SetActive( !rush );
    }

    /// <summary>
    /// Each cost setter fills its display and then makes it the only visible cost, so the last
    /// setter called wins.
    /// </summary>
    public void SetCostGold( int amount )
    {
        CostGold.SetResource( ResourceMeter.Resource.Gold, amount );
        SelectCostType( ResourceMeter.Resource.Gold );
    }

    public void SetCostStone( int amount )
    {
        CostStone.SetResource( ResourceMeter.Resource.Stone, amount );
        SelectCostType( ResourceMeter.Resource.Stone );
    }

    public void SetCostGems( int amount )
    {
        CostGems.SetResource( ResourceMeter.Resource.Gems, amount );
        SelectCostType( ResourceMeter.Resource.Gems );
    }

    public void SetCostBattles( int amount )
    {
        CostBattles.SetResource( ResourceMeter.Resource.Battle, amount );
        SelectCostType( ResourceMeter.Resource.Battle );
    }

    public float sliderValue
    {
        set { RushSlider.sliderValue = value; }
    }

    /// <summary>
    /// Unsubscribes from the previous job's timer before swapping, so the old timer stops calling
    /// this card. Subscribing to the new job fills in the description and gem cost at once.
    /// Resetting m_rushTimer drops any countdown left over from the previous job.
    /// </summary>
    public Job Job
    {
        set
        {
            RegisterJobEvents( false );
            m_job = value;
            UpdateName();
            RegisterJobEvents( true );

            m_rushTimer = 0;
        }
    }

    /// <summary>
    /// This setter and the two below refresh all four displays, so Type must already match the kind
    /// of value being assigned.
    /// </summary>
    public Building Building
    {
        set
        {
            m_building = value;
            UpdateName();
            UpdateDescription();
            UpdateCost();
            UpdateIcon();
        }
    }

    public string CreatureName
    {
        set
        {
            m_creature = value;
            UpdateName();
            UpdateDescription();
            UpdateCost();
            UpdateIcon();
        }
    }

    public string Spell
    {
        set
        {
            m_spell = value;
            UpdateName();
            UpdateDescription();
            UpdateCost();
            UpdateIcon();
        }
    }

    /// <summary>
    /// Zeroing the timer stops the countdown before Update can commit the rush. The card then
    /// returns to the in-progress layout, with the purchase button shown and the slider hidden.
    /// </summary>
    void OnCancelRushClicked()
    {
        m_rushTimer = 0;
        SetWorkInProgress( true );
    }

    /// <summary>
    /// Switches to the rush layout first, then compares the job's gem price with the player's gems.
    /// If the player can afford it, DkUtil.ShouldShowRushCancelTimer decides between starting the
    /// countdown and accelerating at once. Otherwise the gems prompt opens.
    /// </summary>
    void OnRushClicked()
    {
        if( GameManager.CurrentPlayer == null ) {
            return;
        }

        SetWorkInProgress( true, true );
        if( m_job.RushGems() <= GameManager.CurrentPlayer.gems ) {

            if( DkUtil.ShouldShowRushCancelTimer( m_job.RushGems() ) ) {
                StartRushCancelTimer();
            }
            else {
                // perform update to actually do the update
                RegisterJobEvents( false );
                m_job.Accelerate();
                if( OnUpdateUpgrades != null ) {
                    OnUpdateUpgrades();
                }
            }
        }
        else {
            DialogWindow.ShowGemsPrompt();
        }
    }

    bool IsRushCancelTimerShowing
    {
        get { return m_rushTimer > 0f; }
    }

    void StartRushCancelTimer()
    {
        m_rushTimer = GameManager.CoreData.rush_timer_s;
    }

    /// <summary>
    /// A job card always takes the rush path. For other types, quick upgrade acts immediately and
    /// then triggers a rebuild, while the normal path moves to the screen where the upgrade is
    /// made. A card whose data is missing does nothing.
    /// </summary>
    void OnPurchaseClicked()
    {
        if( Type == ItemType.JOB ) {
            if( m_job == null ) {
                return;
            }

            OnRushClicked();
        }
        else {
            // Check if its quick upgrade or move to window

            if( AvailableUpgradesWindow.IsQuickUpdate ) {

                // Research only passes the spell check here and then triggers the rebuild; no
                // research action is taken.
                switch( Type ) {
                    case ItemType.ROOM:
                    case ItemType.TRAP:
                        if( m_building == null ) {
                            return;
                        }
                        GameManager.BuildManager.UpgradeBuilding( m_building );
                        break;
                    case ItemType.TRAINING:
                        if( string.IsNullOrEmpty( m_creature ) ) {
                            return;
                        }

                        GameManager.CurrentPlayer.TrainCreature( m_creature );
                        break;
                    case ItemType.RESEARCH:
                        if( string.IsNullOrEmpty( m_spell ) ) {
                            return;
                        }
                        break;
                }

                if( OnUpdateUpgrades != null ) {
                    OnUpdateUpgrades();
                }
            }
            else {
                switch( Type ) {
                    case ItemType.ROOM:
                    case ItemType.TRAP:
                        if( m_building == null ) {
                            return;
                        }
                        // With no CameraController, the click does nothing. Otherwise the camera
                        // moves to the building, and the upgrade window is opened by the callback
                        // passed to CenterAndZoom. Meanwhile the building is selected and this
                        // screen is closed through the back key straight away.
                        CameraController cameraController = ( CameraController )FindObjectOfType( typeof( CameraController ) );
                        if( !cameraController ) {
                            return;
                        }
                        cameraController.CenterAndZoom( m_building.BuildingController.CenterPosition, 10.0f, 1.0f, () => OpenUpgradeWindow() );
                        GameManager.BuildController.SelectBuilding( m_building );
                        BackKeyController.GoBack( BackKeyController.BackKeyCallbackKey.NONE );
                        break;
                    case ItemType.TRAINING:
                        if( string.IsNullOrEmpty( m_creature ) ) {
                            return;
                        }

                        // The training room screen opens only if the layout holds at least one
                        // training_room. The creature is then preselected if a TrainingRoomWindow
                        // can be found.
                        List<Building> buildings = null;
                        buildings = GameManager.Layout.GetAllBuildingsOfType( "training_room" );

                        if( buildings != null && buildings.Count > 0 ) {
                            BackKeyController.GoBack( BackKeyController.BackKeyCallbackKey.NONE );
                            BuildUIController.OpenTrainingRoomClicked();

                            TrainingRoomWindow window = FindObjectOfType( typeof( TrainingRoomWindow ) ) as TrainingRoomWindow;
                            if( window == null ) {
                                return;
                            }

                            window.SelectCreature( m_creature );
                        }
                        break;
                    case ItemType.RESEARCH:
                        break;
                }
            }
        }
    }

    void OpenUpgradeWindow()
    {
        BuildUIController.OpenUpgradeWindowClicked( m_building );
    }

    /// <summary>
    /// For a job, only the dig and build states set a name; any other state leaves the previous
    /// text. The cast to BuildJob throws if a Build-state job is of another type. The level shown
    /// is NumericTier + 1, so tier 2 shows level 3.
    /// </summary>
    void UpdateName()
    {
        switch( Type ) {
            case ItemType.JOB:
                if( m_job == null ) {
                    return;
                }

                if( m_job.CreatureState == CreatureState.Dig ) {
                    Name.text = StringTables.Ui["IMP_WINDOW_DIGGING"];
                }
                else if( m_job.CreatureState == CreatureState.Build ) {
                    BuildJob buildJob = ( BuildJob )m_job;
                    Name.text = DkUtil.GetBuildingDisplayName( buildJob.Building.Type ) + " - " + StringTables.Ui["LEVEL_FORMAT", buildJob.Building.NumericTier + 1];
                }
                break;
            case ItemType.ROOM:
            case ItemType.TRAP:
                if( m_building == null ) {
                    return;
                }
                Name.text = DkUtil.GetBuildingDisplayName( m_building.Type );
                break;
            case ItemType.TRAINING:
                if( string.IsNullOrEmpty( m_creature ) ) {
                    return;
                }
                Name.text = StringTables.Creature["CREATURE_" + m_creature.ToUpper()];
                break;
            case ItemType.RESEARCH:
                if( string.IsNullOrEmpty( m_spell ) ) {
                    return;
                }
                Name.text = DkUtil.GetSpellDisplayName( m_spell );
                break;
        }
    }

    /// <summary>
    /// Job cards take their description from UpdateTimer instead.
    /// </summary>
    void UpdateDescription()
    {
        if( Type == ItemType.JOB ) {
            return;
        }

        switch( Type ) {
            case ItemType.ROOM:
            case ItemType.TRAP:
                if( m_building == null ) {
                    return;
                }
                Description.text = StringTables.Ui["AVAILABLE_UPGRADES_UPGRADE_TO_LEVEL", m_building.NumericTier + 1];
                break;
            case ItemType.TRAINING:
                if( string.IsNullOrEmpty( m_creature ) ) {
                    return;
                }
                // Adds two to the player's current creature tier, so a creature at tier 0 reads as
                // training to level 2; research adds two to the spell tier the same way.
                Description.text = StringTables.Ui["AVAILABLE_UPGRADES_TRAIN_TO_LEVEL", GameManager.CurrentPlayer.GetCreatureTier( m_creature ) + 1u + 1u];
                break;
            case ItemType.RESEARCH:
                if( string.IsNullOrEmpty( m_spell ) ) {
                    return;
                }
                int spellTier = GameManager.CurrentPlayer.GetSpellTier( m_spell ) + 1 + 1;
                Description.text = StringTables.Ui["AVAILABLE_UPGRADES_RESEARCH_TO_LEVEL", spellTier];
                break;
        }
    }

    /// <summary>
    /// Building costs come from the data for the next tier, Tier + 1. A combat_score requirement
    /// takes priority and shows as battles, using the required rank's value. Otherwise the first
    /// positive cost among gold, stone and combat points is shown. If none applies, the previous
    /// cost display stays. Training shows the next tier's gold cost, and research sets no cost.
    /// </summary>
    void UpdateCost()
    {
        if( Type == ItemType.JOB ) {
            return;
        }

        switch( Type ) {
            case ItemType.ROOM:
            case ItemType.TRAP:
                if( m_building == null ) {
                    return;
                }
                BuildingData buildingData = GameManager.CoreData.GetBuildingData( m_building.Type, m_building.Tier + 1 );
                if( buildingData == null ) {
                    return;
                }

                RequirementsData.Requirement req = buildingData.requirements.requirements.Find( ( r ) => { return r.key.Equals( "combat_score" ); } );
                if( req != null ) {
                    AchievementsData.Rank rank = GameManager.CoreData.Achievements.GetAchievementRank( "combat_score", req.rank );
                    if( rank != null ) {

                        SetCostBattles(( int )rank.value);
                    }
                }
                else if( buildingData.gold_cost > 0 ) {
                    SetCostGold(( int )buildingData.gold_cost );
                }
                else if( buildingData.stone_cost > 0 ) {
                    SetCostStone(( int )buildingData.stone_cost );
                }
                else if( buildingData.combat_points_cost > 0 ) {
                    SetCostBattles(( int )buildingData.combat_points_cost );
                }
                break;
            case ItemType.TRAINING:
                TieredCreatureData creatureData = GameManager.CoreData.GetTieredCreatureData( m_creature );
                if( creatureData == null ) {
                    return;
                }
                CreatureData data = creatureData.GetTier( ( int )GameManager.CurrentPlayer.GetCreatureTier( m_creature ) + 1 );
                if( data == null ) {
                    return;
                }
                SetCostGold(( int )data.train_gold_cost );
                break;
        }
    }

    /// <summary>
    /// Builds the sprite name from the type: room type x gives icons_crop_room_x_med. Doors get a
    /// fixed sprite, and other traps use icons_crop_ plus the type plus _med. Immortals use the
    /// _med form, and other creatures use icons_crop_creature_ plus the name.
    /// </summary>
    void UpdateIcon()
    {
        if( Type == ItemType.JOB ) {
            return;
        }

        switch( Type ) {
            case ItemType.ROOM:
                if( m_building == null ) {
                    return;
                }
                UpgradeIcon.spriteName = "icons_crop_room_" + m_building.Type + "_med";
                break;
            case ItemType.TRAP:
                if( m_building == null ) {
                    return;
                }
                if( m_building.Type == "door" ) {
                    UpgradeIcon.spriteName = "icons_crop_trap_door_med";
                }
                else {
                    UpgradeIcon.spriteName = "icons_crop_" + m_building.Type + "_med";
                }
                break;
            case ItemType.TRAINING:
                if( string.IsNullOrEmpty( m_creature ) ) {
                    return;
                }
                if( Creature.IsImmortalByName( m_creature ) ) {
                    UpgradeIcon.spriteName = "icons_crop_" + m_creature + "_med";
                }
                else {
                    UpgradeIcon.spriteName = "icons_crop_creature_" + m_creature;
                }
                break;
            case ItemType.RESEARCH:
                if( string.IsNullOrEmpty( m_spell ) ) {
                    return;
                }
                UpgradeIcon.spriteName = DkUtil.GetSpellSpriteName( m_spell );
                break;
        }
    }

    /// <summary>
    /// Does nothing when there is no job or the job has no timer. Registering also calls
    /// UpdateTimer once, so the card shows current values without waiting for an event. Removing a
    /// handler that was never added has no effect in C#, so the Job setter and OnDisable can call
    /// this freely.
    /// </summary>
    void RegisterJobEvents( bool register )
    {
        if( m_job == null || m_job.Timer == null ) {
            return;
        }

        if( register ) {
            m_job.Timer.TimerUpdated += UpdateTimer;
            UpdateTimer( m_job.Timer );
        }
        else {
            m_job.Timer.TimerUpdated -= UpdateTimer;
        }
    }

    void UpdateTimer( Timer timer )
    {
        // Shows the time left and switches the visible cost to the job's current rush price in
        // gems.
        Description.text = StringTables.Ui["AVAILABLE_UPGRADES_TIME_REMAINING"] + DkUtil.FormatTimerTextS( timer.TimeLeft, true );
        SetCostGems( ( int )m_job.RushGems() );
    }

    /// <summary>
    /// Only the display matching type stays active.
    /// </summary>
    void SelectCostType( ResourceMeter.Resource type )
    {
        CostGold.gameObject.SetActive( type == ResourceMeter.Resource.Gold );
        CostStone.gameObject.SetActive( type == ResourceMeter.Resource.Stone );
        CostGems.gameObject.SetActive( type == ResourceMeter.Resource.Gems );
        CostBattles.gameObject.SetActive( type == ResourceMeter.Resource.Battle );
    }
}
