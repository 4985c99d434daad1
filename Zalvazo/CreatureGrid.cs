/*
 * Builds a scrollable grid of creature buttons, split into a minion section and an optional
 * immortal section, and passes button events outward through three callbacks. Start calls
 * Initialize, which fills the grids only while the button list is empty, so buttons are built once
 * per component. InitializeButton wires each button so that summon and info clicks come back here.
 * Info clicks also open InfoPanel, and a background click closes that panel before it reports a
 * deselect. The static GetRequirementText is also used by the button and the info panel to choose
 * the requirement text for a creature tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreatureGrid : MonoBehaviour
{
    /// <summary>
    /// Pairs the collapsible table wrapping a section with the grid holding its buttons; the table
    /// handles expanding and layout reset, the grid holds the button children.
    /// </summary>
    [System.Serializable] public class CollapsibleGrid {
        public CollapsibleTable Table;
        public UIGrid Grid;
    }
    
    public UIDraggablePanel DragPanel;
    public CreatureGridButton ButtonPrefab;
    public CollapsibleGrid MinionGrid;
    /// <summary>
    /// Every use checks this and its Table for null, so the immortal section can be left
    /// unassigned.
    /// </summary>
    public CollapsibleGrid ImmortalGrid;
    public CreatureGridInfo InfoPanel;

    /// <summary>
    /// Filled by InitializeButton as each button is set up; an empty list tells Initialize that the
    /// grids have not been built yet.
    /// </summary>
    protected readonly List<CreatureGridButton> m_buttons = new List<CreatureGridButton>();
    public List<CreatureGridButton> Buttons { get { return m_buttons; } }

    public Action<string> CreatureClicked;
    public Action CreatureDeselected;
    public Action<string> CreatureInfoClicked;

	void Start()
	{
        Initialize();
	}

    void OnEnable()
    {
        // On the first activation OnEnable runs before Start, so the list is still empty and the
        // empty tables are not expanded.
        if(m_buttons.Count > 0)
        {
            if(MinionGrid.Table != null)
            {
                MinionGrid.Table.Expand();
            }

            if(ImmortalGrid != null && ImmortalGrid.Table != null)
            {
                ImmortalGrid.Table.Expand();
            }
        }
    }
    
    void OnDisable()
    {
        // Show toggles the info panel's GameObject, so the panel is closed whenever the grid is
        // turned off.
        InfoPanel.Show = false;
    }

    public void Initialize()
    {
        if(m_buttons.Count == 0)
        {
            InitializeButtons();
        }
    }

    void OnCreatureClicked(CreatureGridButton button)
    {
        if(CreatureClicked != null)
        {
            CreatureClicked(button.Creature);
        }
    }

    void OnCreatureInfoClicked(CreatureGridButton button)
    {
        if (CreatureInfoClicked != null)
        {
            CreatureInfoClicked(button.Creature);
        }

        InfoPanel.Show = true;
        // The button's own Tier is passed, so the panel describes the tier the button shows rather
        // than looking up the player's tier.
        InfoPanel.SetCreature(button.Creature, button.Tier);
    }

    void OnBackgroundClicked()
    {
        // A background click works in two steps: the first closes an open info panel, and only a
        // click while the panel is already hidden raises CreatureDeselected.
        if (InfoPanel.Show)
        {
            InfoPanel.Show = false;
        }
        else if (CreatureDeselected != null)
        {
            CreatureDeselected();
        }
    }

    protected virtual void InitializeButtons()
    {
        m_buttons.Clear();
        // Minion buttons come from the summonable creature list; InitializeButton is passed as the
        // per-item setup callback and appends each button to m_buttons.
        DkUtil.PopulateGrid<string, CreatureGridButton>(MinionGrid.Grid.transform, ButtonPrefab, DkUtil.GetSummonableCreatures(), InitializeButton);
        MinionGrid.Grid.Reposition();
        NGUITools.MarkParentAsChanged(MinionGrid.Grid.gameObject);

        if(ImmortalGrid != null && ImmortalGrid.Table != null && ImmortalGrid.Grid != null)
        {
            // Immortal buttons use the same prefab and callback and land in the same m_buttons
            // list, so callers see one combined list.
            DkUtil.PopulateGrid<string, CreatureGridButton>(ImmortalGrid.Grid.transform, ButtonPrefab, DkUtil.GetImmortals(DkUtil.ImmortalType.All), InitializeButton);
            ImmortalGrid.Grid.Reposition();
            NGUITools.MarkParentAsChanged(ImmortalGrid.Grid.gameObject);
            // Invoked with zero delay rather than called directly, so the table reset runs later
            // instead of inside this setup pass. This runs only when the immortal section exists.
            Invoke("UpdateTableBounds", 0.0f);
        }
    }

    protected void InitializeButton(CreatureGridButton button, string creature, int index)
    {
        button.SetCreature(creature);
        button.Clicked = OnCreatureClicked;
        button.InfoClicked = OnCreatureInfoClicked;

        // During any tutorial, a creature whose store layout lists tutorial sequences gets a
        // UIExceptionObject on its button, added if absent and anchored to the border. Other
        // creatures have any existing one destroyed.
        if (DkUtil.InAnyTutorial)
        {
            UIExceptionObject exception = button.Button.GetComponent<UIExceptionObject>();
            TieredCreatureData tieredCreature = GameManager.CoreData.GetTieredCreatureData(creature);

            if (tieredCreature.store_layout.tutorial_sequences != null)
            {
                if (exception == null)
                {
                    exception = button.Button.gameObject.AddComponent<UIExceptionObject>();
                }

                exception.tutorialSequences = tieredCreature.store_layout.tutorial_sequences.ToArray();
                exception.anchorWidget = button.Border;

                // Runs once for each button whose creature has tutorial sequences.
                MonoSingleton<TutorialController>.Instance.ShowExceptionTutorial();
            }
            else if(exception != null)
            {
                Destroy(exception);
            }
        }

        // Both drag-content components are pointed at DragPanel only when all three exist, so a
        // drag on the button or on its disabled overlay scrolls the grid.
        if(button.ButtonDragPanelContents != null && button.DisabledOverlayDragPanelContents != null && DragPanel != null)
        {
            button.ButtonDragPanelContents.draggablePanel = DragPanel;
            button.DisabledOverlayDragPanelContents.draggablePanel = DragPanel;
        }

        m_buttons.Add(button);
    }

    protected void UpdateTableBounds()
    {
        //  Need to wait for the bounds to be updated first
        MinionGrid.Table.MarkAsChanged(CollapsibleTable.ResetType.RESET_POSITION);

        if(ImmortalGrid != null && ImmortalGrid.Table != null)
        {
            ImmortalGrid.Table.MarkAsChanged(CollapsibleTable.ResetType.RESET_POSITION);
        }
    }
    
    /// <summary>
    /// Tries three sources in order and keeps the first non-empty text: the tier's own
    /// requirements, then tier 0's requirements, then a home-building check. A null or empty result
    /// means no requirement applies.
    /// </summary>
    public static string GetRequirementText(string creature, uint tier)
    {
        String requirementString;
        TieredCreatureData tieredData = GameManager.CoreData.GetTieredCreatureData(creature);
        CreatureData tierData = tieredData.GetTier((int)tier);
        requirementString = RequirementsData.GetRequirementString(tierData.requirements);
        if (String.IsNullOrEmpty(requirementString))
        {
            //if the tier doesn't have a station requirement, check if the base tier does
            if (tier > 0)
            {
                CreatureData baseTierData = tieredData.GetTier(0);
                requirementString = RequirementsData.GetRequirementString(baseTierData.requirements);
            }

            if (String.IsNullOrEmpty(requirementString))
            {
                //if neither the tier nor the base tier have a requirement, check the home station/tier requirement
                int buildingCount = GameManager.CurrentPlayer.Dungeon.GetBuildingCount(tieredData.home_building);
                uint stationTier = GameManager.CurrentPlayer.GetHighestBuildingTier(tieredData.home_building);

                uint requiredTier = tierData.train_required_home_tier;
                // Building text is produced only when the player owns none of the home building or
                // when its highest tier is below train_required_home_tier.
                if (buildingCount <= 0 || stationTier < requiredTier)
                {
                    // Claimable buildings count their tiers one lower so their creatures show the proper requirements
                    if (DkUtil.IsTypeClaimable(tieredData.home_building) && requiredTier > 0)
                    {
                        // A required tier of 0 is left at 0 and takes the build branch below.
                        requiredTier = requiredTier - 1;
                    }

                    // For example, a claimable home building with required tier 2 drops to 1 and
                    // asks for building level 2, which is requiredTier + 1. A claimable required
                    // tier of 1 drops to 0 and asks for the building to be built. A non-claimable
                    // required tier of 2 asks for level 3.
                    if (requiredTier == 0)
                    {
                        requirementString = StringTables.Ui["REQUIREMENT_BUILDING_BUILD_BY_BUILDING", DkUtil.GetBuildingDisplayName(tieredData.home_building)];
                    }
                    else
                    {
                        requirementString = StringTables.Ui["TRAINING_ROOM_REQUIRES_BUILDING_LEVEL", DkUtil.GetBuildingDisplayName(tieredData.home_building), requiredTier + 1];
                    }
                }
            }
        }

        return requirementString;
    }
}
