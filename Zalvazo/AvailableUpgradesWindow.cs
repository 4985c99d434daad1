/*
 * Builds the full-screen list of upgrade cards: jobs assigned to imps come first, then the offers
 * of the selected tab. Each rebuild collects plain Upgrade records, and DkUtil.PopulateGrid turns
 * them into AvailableUpgradeItem cards, with PopulateUpgradeItem passed as the callback. The list
 * is rebuilt when the window is enabled, when a tab is switched, when any job starts or finishes,
 * and when a card reports an action through OnUpdateUpgrades. The dungeon heart's tier decides
 * whether the training tab and the quick-upgrade toggle are offered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AvailableUpgradesWindow : FullScreenUIWindow
{
    /// <summary>
    /// Data for one card; only the field matching Type is filled.
    /// </summary>
    class Upgrade
    {
        public AvailableUpgradeItem.ItemType Type;

        public Job Job;
        public Building Building;
        public string Creature;
        public string Spell;

        public Upgrade( AvailableUpgradeItem.ItemType type )
        {
            this.Type = type;
        }
    }

    public AvailableUpgradeItem UpgradeItemPrefab;        // Prefab for available upgrades
    public UIGrid UpgradesGrid;           // UI grid that will hold our cards
    public UIDraggablePanel DragPanel;

    public enum SelectorButtonType
    {
        ROOMS,
        TRAPS,
        TRAINING,
        RESEARCH,
    }

    public GameObject QuickUpgradeButton;
    public GameObject TrainingButton;
    public GameObject ResearchButton;
    public GameObject RoomsButtonBackground;
    public GameObject TrapsButtonBackground;
    public GameObject TrainingButtonBackground;
    public GameObject ResearchButtonBackground;

    /// <summary>
    /// Defaults to ROOMS, the first enum value, until a tab is chosen.
    /// </summary>
    SelectorButtonType m_selected;

    /// <summary>
    /// False only until the first rebuild, which leaves the layout alone. Every later rebuild
    /// repositions the grid and resets the scroll panel.
    /// </summary>
    bool mayNeedReposition = false;

    const string c_QUICK_UPGRADE = "QUICK_UPGRADE";
    /// <summary>
    /// Reads as off when there is no dungeon data or no heart, or when the heart tier is below 6.
    /// Otherwise the stored preference is used, which defaults to on when never set. The setter
    /// stores the choice regardless of tier.
    /// </summary>
    public static bool IsQuickUpdate
    {
        get
        {
            DungeonData dungeonData = GameManager.DungeonData;
            if ( dungeonData == null ) {
                return false;
            }
            DungeonData.Building heartBuilding = dungeonData.GetDungeonHeart();
            if ( heartBuilding == null ) {
                return false;
            }
            if ( heartBuilding.tier < 6 ) {
                return false;
            }
            return PlayerPrefs.GetInt( c_QUICK_UPGRADE, 1 ) == 1;
        }
        set
        {
            PlayerPrefs.SetInt( c_QUICK_UPGRADE, value ? 1 : 0 );
        }
    }

    public void SwitchView( SelectorButtonType viewToShow )
    {
        m_selected = viewToShow;
        UpdateSelectors();
        UpdateUpgrades();
    }

    /// <summary>
    /// Updates items in the grid
    /// </summary>
    void PopulateUpgradeItem( AvailableUpgradeItem item, Upgrade data, int index )
    {
        // Type is assigned before any data setter, because those setters refresh their labels
        // according to Type. Every card gets a callback that rebuilds this whole list.
        item.Type = data.Type;
        item.OnUpdateUpgrades = () => UpdateUpgrades();

        switch( item.Type ) {
            case AvailableUpgradeItem.ItemType.JOB:
                if( data.Job == null ) {
                    return;
                }
                // The layout is set from the job's Rushed flag before the job is assigned. A card
                // with no job keeps its previous layout.
                item.SetWorkInProgress( true, data.Job.Rushed );
                item.Job = data.Job;
                break;
            case AvailableUpgradeItem.ItemType.ROOM:
            case AvailableUpgradeItem.ItemType.TRAP:
                item.Building = data.Building;
                item.SetWorkInProgress( false );
                break;
            case AvailableUpgradeItem.ItemType.TRAINING:
                item.CreatureName = data.Creature;
                item.SetWorkInProgress( false );
                break;
            case AvailableUpgradeItem.ItemType.RESEARCH:
                item.Spell = data.Spell;
                item.SetWorkInProgress( false );
                break;
        }
    }

    /// <summary>
    /// Groups buildings by Type in key order, sorts each group by ascending tier, then deals them
    /// out one per type per pass. For example, type a with tiers 2 and 1 and type b with tier 3
    /// come out as a1, b3, a2. This way the lowest tier of every type appears before a second entry
    /// of any type.
    /// </summary>
    void BuildingsUpgradesSort( ref List<Upgrade> buildings )
    {
        SortedList<string, List<Upgrade>> buildingsByType = new SortedList<string, List<Upgrade>>();

        foreach( Upgrade buildingData in buildings ) {
            if( buildingData.Building == null ) {
                continue;
            }

            if( !buildingsByType.ContainsKey( buildingData.Building.Type ) ) {
                buildingsByType[buildingData.Building.Type] = new List<Upgrade>();
            }

            buildingsByType[buildingData.Building.Type].Add( buildingData );
        }

        foreach( KeyValuePair<string, List<Upgrade>> typed in buildingsByType ) {
            typed.Value.Sort( CompareByTier );
        }

        int count = buildings.Count;
        buildings.Clear();
        while( count > 0 ) {
            foreach( KeyValuePair<string, List<Upgrade>> typed in buildingsByType ) {
                if( typed.Value.Count < 1 ) {
                    continue;
                }

                buildings.Add( typed.Value[0] );
                typed.Value.RemoveAt( 0 );
                count--;
            }
        }
    }

    /// <summary>
    /// Ascending tier; used only within one type's group.
    /// </summary>
    static int CompareByTier( Upgrade a, Upgrade b )
    {
        return a.Building.Tier - b.Building.Tier;
    }

    /// <summary>
    /// Updates the list of available upgrades
    /// </summary>
    void UpdateUpgrades()
    {
        // In-progress jobs come first, one per imp index from 0 to num_imps - 1. Imps with no job
        // or a completed job are skipped.
        List<Upgrade> items = new List<Upgrade>();

        if( GameManager.JobManager != null ) {
            for( int i = 0; i < GameManager.CurrentPlayer.num_imps; ++i ) {
                Job job = GameManager.JobManager.GetAssignedJobByWorkerIndex( i );
                if( job == null ) {
                    continue;
                }

                if( job.IsComplete() ) {
                    continue;
                }

                Upgrade progressUpgradeItem = new Upgrade( AvailableUpgradeItem.ItemType.JOB );
                progressUpgradeItem.Job = job;
                items.Add( progressUpgradeItem );
            }
        }

        switch( m_selected ) {
            case SelectorButtonType.ROOMS:
                // Room and trap offers are listed only when a JobManager exists and at least one
                // worker is free.
                if( GameManager.JobManager == null || GameManager.JobManager.CountFreeWorkers < 1 ) {
                    break;
                }

                List<Upgrade> buildings = new List<Upgrade>();
                foreach( Building building in GameManager.Layout.Buildings ) {
                    if( building.IsTrapOrDoor ) {
                        continue;
                    }

                    // Claimable room types still at tier 0 are left out, as are buildings that
                    // cannot upgrade.
                    if( building.IsTypeClaimable && building.Tier == 0 ) {
                        continue;
                    }

                    if( !building.CanUpgrade() ) {
                        continue;
                    }

                    Upgrade item = new Upgrade( AvailableUpgradeItem.ItemType.ROOM );
                    item.Building = building;
                    buildings.Add( item );
                }

                BuildingsUpgradesSort( ref buildings );
                items.AddRange( buildings );
                break;
            case SelectorButtonType.TRAPS:
                if( GameManager.JobManager == null || GameManager.JobManager.CountFreeWorkers < 1 ) {
                    break;
                }

                List<Upgrade> traps = new List<Upgrade>();
                foreach( Building building in GameManager.Layout.Buildings ) {
                    if( !building.IsTrapOrDoor ) {
                        continue;
                    }

                    // Any trap type containing trap_barrier is left out.
                    if( building.Type.Contains( "trap_barrier" ) ) {
                        continue;
                    }

                    if( !building.CanUpgrade() ) {
                        continue;
                    }

                    Upgrade item = new Upgrade( AvailableUpgradeItem.ItemType.TRAP );
                    item.Building = building;
                    traps.Add( item );
                }

                BuildingsUpgradesSort( ref traps );
                items.AddRange( traps );
                break;
            case SelectorButtonType.TRAINING:
                // No training offers are listed while the player already has a creature in
                // training.
                if( !string.IsNullOrEmpty( GameManager.CurrentPlayer.train_creature ) ) {
                    break;
                }

                List<string> creatures = new List<string>();
                creatures.AddRange( DkUtil.GetSummonableCreatures() );
                creatures.AddRange( DkUtil.GetImmortals( DkUtil.ImmortalType.All ) );

                foreach( string creature in creatures ) {
                    TieredCreatureData tieredCreatureData = GameManager.CoreData.GetTieredCreatureData( creature );
                    if( tieredCreatureData == null ) {
                        continue;
                    }

                    uint tier = GameManager.CurrentPlayer.GetCreatureTier( creature );
                    uint maxTier = ( uint )tieredCreatureData.MaxTier;
                    // The target is the next tier capped at maxTier; tier 2 with maxTier 5 gives
                    // 3. A creature already at maxTier is skipped.
                    uint targetTier = System.Math.Min( tier + 1, maxTier );

                    if( tier == maxTier ) {  // already at max tier...don't show it
                        continue;
                    }

                    // make sure it passes the requirements for this tier to be shown
                    if( !string.IsNullOrEmpty( CreatureGrid.GetRequirementText( creature, tier ) ) ) {
                        continue;
                    }

                    // Immortals are listed only when owned. Any creature is listed only if the
                    // player's highest home building tier reaches the target tier's requirement
                    // and the next tier's gold cost is affordable.
                    if( Creature.IsImmortalByName( creature ) && !GameManager.CurrentPlayer.army.OwnsImmortal( creature ) ) {
                        continue;
                    }

                    uint homeBuildingTier = GameManager.CurrentPlayer.GetHighestBuildingTier( tieredCreatureData.home_building );
                    uint requiredHomeBuildingTier = tieredCreatureData.GetTier( ( int )targetTier ).train_required_home_tier;
                    if( homeBuildingTier < requiredHomeBuildingTier ) {
                        continue;
                    }

                    CreatureData data = tieredCreatureData.GetTier( ( int )GameManager.CurrentPlayer.GetCreatureTier( creature ) + 1 );
                    if( data == null ) {
                        continue;
                    }

                    if( data.train_gold_cost > GameManager.CurrentPlayer.gold ) {
                        continue;
                    }

                    Upgrade upgradeItem = new Upgrade( AvailableUpgradeItem.ItemType.TRAINING );
                    upgradeItem.Creature = creature;
                    items.Add( upgradeItem );
                }
                break;
            case SelectorButtonType.RESEARCH:
                // Every spell type is listed without filtering.
                foreach( string spell in GameManager.CoreData.SpellTypes ) {
                    Upgrade upgradeItem = new Upgrade( AvailableUpgradeItem.ItemType.RESEARCH );
                    upgradeItem.Spell = spell;
                    items.Add( upgradeItem );
                }
                break;
        }

        DkUtil.PopulateGrid( UpgradesGrid.transform, UpgradeItemPrefab, items, PopulateUpgradeItem );

        if( mayNeedReposition ) {
            UpgradesGrid.Reposition();
            DragPanel.ResetPosition();
        }
        else {
            mayNeedReposition = true;
        }
    }

    /// <summary>
    /// Without dungeon data or a heart, the buttons keep their current state. Training needs a
    /// training_room and heart tier 4 or more, and the quick-upgrade toggle needs heart tier 6 or
    /// more. The research button stays hidden, and the checkbox is synced to the stored preference.
    /// </summary>
    void EnableButtons()
    {
        DungeonData dungeonData = GameManager.DungeonData;
        if( dungeonData == null ) {
            return;
        }
        DungeonData.Building heartBuilding = dungeonData.GetDungeonHeart();
        if( heartBuilding == null ) {
            return;
        }
        int heartTier = heartBuilding.tier;

        DungeonData.Building building = dungeonData.GetBuildingByType( "training_room" );

        TrainingButton.SetActive( building != null && building.tier >= 0 && !( heartTier < 4 ) );
        ResearchButton.SetActive( false );
        QuickUpgradeButton.SetActive ( heartTier >= 6 );
        UICheckbox checkbox = QuickUpgradeButton.GetComponentInChildren<UICheckbox>();
        if( checkbox != null ) {
            checkbox.isChecked = IsQuickUpdate;
        }
    }

    /// <summary>
    /// Stores the checkbox state through IsQuickUpdate.
    /// </summary>
    void OnQuickUpgrade( bool on )
    {
        IsQuickUpdate = on;
    }

    /// <summary>
    /// The selected tab hides its background, and every other tab shows one.
    /// </summary>
    void UpdateSelectors()
    {
        RoomsButtonBackground.SetActive( m_selected != SelectorButtonType.ROOMS );
        TrapsButtonBackground.SetActive( m_selected != SelectorButtonType.TRAPS );
        TrainingButtonBackground.SetActive( m_selected != SelectorButtonType.TRAINING );
        ResearchButtonBackground.SetActive( m_selected != SelectorButtonType.RESEARCH );
    }

    /// <summary>
    /// Any job starting or finishing rebuilds the list, so the in-progress cards and the
    /// free-worker checks stay current.
    /// </summary>
    void OnJobStarted( Job job )
    {
        UpdateUpgrades();
    }

    void OnJobFinished( Job job )
    {
        UpdateUpgrades();
    }

    protected override void DoStart()
    {
    }

    protected override void DoDestroy()
    {
    }

    /// <summary>
    /// Subscriptions to the static job events are removed again in DoDisable, so a disabled window
    /// stops rebuilding on job changes.
    /// </summary>
    protected override void DoEnable()
    {
        Job.OnAnyJobStartedDelegate += OnJobStarted;
        Job.OnAnyJobFinishedDelegate += OnJobFinished;

        EnableButtons();
        UpdateSelectors();
        UpdateUpgrades();
    }

    protected override void DoDisable()
    {
        Job.OnAnyJobStartedDelegate -= OnJobStarted;
        Job.OnAnyJobFinishedDelegate -= OnJobFinished;
    }

    void CloseButtonClicked()
    {
        // Closes the window through the back key handling.
        BackKeyController.GoBack( BackKeyController.BackKeyCallbackKey.NONE );
    }

    void RoomsSelectorClicked( GameObject selector )
    {
        // Each selector switches the tab and rebuilds the list.
        SwitchView( SelectorButtonType.ROOMS );
    }

    void TrapsSelectorClicked( GameObject selector )
    {
        SwitchView( SelectorButtonType.TRAPS );
    }

    void TrainingSelectorClicked( GameObject selector )
    {
        SwitchView( SelectorButtonType.TRAINING );
    }

    void ResearchSelectorClicked( GameObject selector )
    {
        SwitchView( SelectorButtonType.RESEARCH );
    }
}
