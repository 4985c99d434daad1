using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents the UI for switching the cursor mode to deploy new minions.
/// </summary>
public class DeployWindow : MonoBehaviour
{
    /// <summary>
    /// The deploy button prefab to use when creating buttons to deploy troops
    /// </summary>
    public DeployButton ButtonPrefab;

    /// <summary>
    /// Grid to add new buttons to
    /// </summary>
    public UIGrid Grid;

    /// <summary>
    /// UI object holding the background sprite to resize
    /// </summary>
    public GameObject Background;

    /// <summary>
    /// UI object holding the divider line sprite between active/passive battle troops and immortals
    /// </summary>
    public GameObject DividerLine;

    /// <summary>
    /// The tween to play when the window is revealed
    /// </summary>
    public TweenPosition RevealTween;

    /// <summary>
    /// The tween to play when the window is being hiden
    /// </summary>
    public TweenPosition HideTween;

    /// <summary>
    /// The fast forward widget
    /// </summary>
    public FastForwardButton FastForward;

    /// <summary>
    /// The next button
    /// </summary>
    public GameObject NextButton;

    /// <summary>
    /// Minimum number of slots to display empty slots to fill out the minimum.
    /// </summary>
    public int MinimumSlotsToDisplay;

    /// <summary>
    /// Is the window showing?
    /// </summary>
    public bool Showing
    {
        // Closed only changes when a tween finishes, so setting this while a tween is running can
        // start the same tween again.
        get { return !closed; }

        set
        {
            if (closed && value)
            {
                Reveal();
            }
            else if (!closed && !value)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Maintain a reference to the player's army data used when spawning creatures from the radio group.
    /// </summary>
    ArmyData army;

    /// <summary>
    /// Remember if user has closed the window or not
    /// </summary>
    bool closed = true;

    /// <summary>
    /// Keep track of which button is currently selected so
    /// we know which creature to send out.
    /// </summary>
    int currentlySelected = -1;

    /// <summary>
    /// Maintain a group of button buttons that will fire off the events to spawn creatures
    /// </summary>
    List<DeployButton> radioButtonGroup = new List<DeployButton>();

    /// <summary>
    /// Called to let us know when this component has been loaded and created.
    /// </summary>
    void Start()
    {
        if (MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon || DkUtil.IsCurrentGameState<PvpReplayState>())
        {
            transform.parent.gameObject.SetActive(false);
            return;
        }

        RegisterForEvents(true);

        FastForward.gameObject.SetActive(false);
        // The next button only appears for PvP raids; the replay check repeats the early return
        // above, so it always holds here.
        NextButton.gameObject.SetActive(!DkUtil.IsCurrentGameState<PvpReplayState>() && GameManager.CombatType == dkprotocol.CombatType.PVP_RAID);

        // Index 0 is provisional; CreateButton advances it once per non-minion button, and Start
        // or SetArmy may reset it to -1.
        currentlySelected = 0;  // auto select first button

        if (DkUtil.InMainTutorial && GameManager.PvpPlayer != null && !GameManager.PvpPlayer.IsPVEAttackRaidPlayer)            
        {
            Grid.gameObject.SetActive(false);
            Background.SetActive(false);
            DividerLine.SetActive(false);
        }
        else
        {
            Grid.SortFunction = SortByOrderValue;
            
            // Create the deploy buttons using the player's army layout
            SetArmy(GameManager.CurrentPlayer.army);
        }

        // With no buttons, or during the main tutorial, nothing may be auto-selected, so Reveal
        // has no button to press.
        if (DkUtil.InMainTutorial || radioButtonGroup.Count == 0)
        {
            currentlySelected = -1;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Called before this component is destroyed.  Used to unregister for events.
    /// </summary>
    void OnDestroy()
    {
        RegisterForEvents(false);
    }

    /// <summary>
    /// Called when the next button is pressed.
    /// </summary>
    void OnNextButtonClicked()
    {
        RaidUIController.NextRaidClicked();
        AudioController.Gamestats.DungeonsSkipped++;
        if (AudioController.Gamestats.DungeonsSkipped == AudioController.Gamestats.LongScoutSkipNumber)
        {
            AudioController.PostEvent(AudioController.Voice.ScoutLong);
        }
    }

    /// <summary>
    /// The called when the reveal tween has finished.
    /// </summary>
    void OnRevealTweenFinished()
    {
        closed = false;
    }

    /// <summary>
    /// The called when the hide tween has finished.
    /// </summary>
    void OnHideTweenFinished()
    {
        closed = true;
    }

    /// <summary>
    /// Called when the user presses a radio button; selects it and deselects the others.
    /// </summary>
    void OnRadioPressed(DeployButton pressedButton)
    {
        if (pressedButton == null || pressedButton.IsEnabled == false)
        {
            return;
        }
        
        // Find the new selected button index
        currentlySelected = radioButtonGroup.IndexOf(pressedButton);

        // Turn off the rest of the previously selected buttons.
        foreach (DeployButton button in radioButtonGroup)
        {
            if (button != pressedButton)
            {
                button.SetSelected(false);                
            }
        }
    }

    void DeployButton_onCreatureDepleted(DeployButton button)
    {
        button.SetSelected(false);
        currentlySelected = -1;
    }
    
    /// <summary>
    /// Called when the combat manager enters combat start
    /// </summary>
    void CombatManager_OnCombatStart()
    {
        // Unsubscribes itself so this runs only for the first combat start.
        GameManager.CombatManager.OnCombatStart -= new System.Action(CombatManager_OnCombatStart);
        NextButton.gameObject.SetActive(false);
        // don't show the FastForward button during any tutorial
        FastForward.gameObject.SetActive(!DkUtil.InAnyTutorial);
    }

    public void ChangeFFParent(Transform newParent)
    {
        FastForward.transform.parent = newParent.transform;
        FastForward.transform.localPosition = Vector3.zero;
        FastForward.transform.localScale = Vector3.one;
    }

    public void SelectCreature(Creature creature)
    {
        for (int i = 0; i < radioButtonGroup.Count; i++)
        {
            DeployButton button = radioButtonGroup[i];
            if (button.ControlledCreature == creature)
            {
                button.OnPress(true);
            }
        }
    }

    /// <summary>
    /// Creates the deploy buttons for the given army
    /// </summary>
    void SetArmy(ArmyData data)
    {
        int numCreatures = 0;
        this.army = data;

        // if you are defending, no active/captured immortal
        if (GameManager.DefenseRaid == null)
        {
            // Create active immortal deploy button
            if (army.HasAvailableActiveImmortal())
            {
                ArmyData.ArmyCreature activeImmortalButtonData = new ArmyData.ArmyCreature();
                activeImmortalButtonData.creature = data.active_immortal;
                activeImmortalButtonData.count = 1;

                DeployButton activeImmortalButton = CreateButton(activeImmortalButtonData, MinionType.MT_ACTIVE_IMMORTAL, army);
                // Active immortal sorts lowest, captured immortal next (-10000), banner after
                // (-1000), then minions by store display order, with empty slots at 1000.
                activeImmortalButton.OrderValue = -100000;
                numCreatures++;
            }

            // Create captured immortal deploy button
            if (army.HasAvailableCapturedImmortal())
            {
                ArmyData.ArmyCreature capturedImmortalButtonData = new ArmyData.ArmyCreature();
                capturedImmortalButtonData.creature = data.CapturedImmortalType;
                capturedImmortalButtonData.count = 1;

                DeployButton capturedImmortalButton = CreateButton(capturedImmortalButtonData, MinionType.MT_CAPTURED_IMMORTAL, army);
                capturedImmortalButton.OrderValue = -10000; // this ordering value is in between the active immortal and the other deployable minions
                numCreatures++;
            }

            if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.DEPLOY_GUILD_BANNER))
            {
                if (army.HasAvailableTroops(ArmyType.ARMY_GUILD))
                {
                    ArmyData.ArmyCreature guildBannerButtonData = new ArmyData.ArmyCreature();
                    guildBannerButtonData.creature = "skeleton_banner";
                    guildBannerButtonData.count = 1;

                    DeployButton guildBannerButton = CreateButton(guildBannerButtonData, MinionType.MT_GUILD_BANNER_HOLDER, army);
                    guildBannerButton.OrderValue = -1000;
                    numCreatures++;
                }
            }
        }

        // Create buttons for the player's creatures
        foreach (ArmyData.ArmyCreature armyData in army.army_list)
        {
            CreateButton(armyData, MinionType.MT_MINION, army);
            numCreatures++;
        }

        // add "empty" slots to meet minimum slots to show
        for (int i = numCreatures; i < MinimumSlotsToDisplay; ++i)
        {
            CreateButton(null, MinionType.MT_MINION, army);
        }

        Grid.Reposition();

        DkUtil.CenterGridHorizontally(Grid, MinimumSlotsToDisplay);
        
        // sort by display order ascending, matching the grid
        // (lower display number should be first)
        radioButtonGroup.Sort((a, b) => -CompareDeployButtons(a, b));
        
        // Clears the selection when the army has no deployable troops of either type left.
        if (!army.HasAvailableTroops(ArmyType.ARMY_BOTH))
        {
            currentlySelected = -1;
        }
        
        // NGUI only settles widget sizes after a frame, so resizing and revealing are delayed
        // rather than done now.
        Invoke("ResizeWindow", 0.01f); // Use a delay to know the size after NGUI has updated		
    }

    DeployButton CreateButton(ArmyData.ArmyCreature creature, MinionType minionType, ArmyData armyData)
    {
        // Each hero or banner button bumps the selection by one, before radioButtonGroup is
        // sorted, so the resulting index depends on how many special buttons were made.
        if (minionType != MinionType.MT_MINION)
        {
            ++currentlySelected;
        }

        var instance = NGUITools.AddChild(Grid.gameObject, ButtonPrefab.gameObject);
        DeployButton currentButton = instance.GetComponent<DeployButton>();
        this.radioButtonGroup.Add(currentButton);
        Transform currentTransform = currentButton.transform;

        currentButton.Visible = true;
        currentButton.Pressable = true;


        if (creature != null)
        {
            currentButton.SetArmyCreature(creature, minionType, armyData);
            currentTransform.name = currentButton.CreatureType; // try to keep the order of the buttons "sorted" by putting the creature type at the name
            // Minions with no store layout get -1, placing them ahead of ones with a display order
            // of zero or more.
            currentButton.OrderValue = GetLayoutDisplayOrderValueHelper(creature.creature);
            currentButton.OnPressed += OnRadioPressed;
            currentButton.OnDeploy += DeployCreature;
            currentButton.OnCreatureDepleted += DeployButton_onCreatureDepleted;
        }
        else
        {
            currentButton.SetEmptySlot();
            currentTransform.name = "EmptySlot"; // try to keep the order of the buttons "sorted" by putting the creature type at the name
            currentButton.OrderValue = 1000; // move empty slots to the bottom
            currentButton.Pressable = false;
        }

        currentButton.gameObject.SetActive(true);

        currentButton.TimerEnabled = false;
        
        // add icons to minions that have tutorials attached to them
        if (creature != null)
        {
            var tierData = GameManager.CoreData.GetTieredCreatureData(creature.creature);
            // Buttons for creatures with deploy tutorial sequences get a UIExceptionObject
            // carrying those sequence ids.
            var tutorialIDs = tierData.deploy_tutorial_sequences;
            if( tutorialIDs != null && tutorialIDs.Count > 0)
            {
                var tutorialObj = currentButton.gameObject.AddComponent<UIExceptionObject>();
                tutorialObj.tutorialSequences = tutorialIDs.ToArray();
            }
        }
        return currentButton;
    }


    /// <summary>
    /// Resizes the window to fit the button count
    /// </summary>
    void ResizeWindow()
    {
        // Reposition the grid
        Grid.Reposition();
        Reveal();
    }

    /// <summary>
    /// Deploys this creature and removes it from the player's army.
    /// </summary>
    /// <param name="button">The button that holds the reference to the creature that should be spawned.</param>
    /// <param name="spawnPoint">The tile that we should spawn this creature on.</param>
    void DeployCreature(DeployButton button, IntVector2 spawnPoint)
    {
        if (GameManager.CombatManager != null && GameManager.CreatureManager != null)
        {
            // make sure tutorial lets us deploy
            if(MonoSingleton<TutorialController>.Instance != null && !MonoSingleton<TutorialController>.Instance.CanDeployCreature())
            {
                return;
            }

            // If in PVP, start combat timer if combat timer isn't already started.  PVE starts combat on the first building attack.
            if (DkUtil.IsCurrentGameState<PvpRaidState>())
            {
                GameManager.CombatManager.StartCombat(CombatManager.CombatStartReason.DEPLOY_MINION);
            }

            IntVector3 position = new IntVector3(spawnPoint.x, 0, spawnPoint.y);
            // Tile to world units: each tile is 100 units and the spawn sits at its centre, so
            // tile (3,7) becomes (350,0,750).
            position = position * 100 + new IntVector3(50, 0, 50);

            if (button.MinionType == MinionType.MT_MINION)
            {
                int tier = (int)GameManager.CurrentPlayer.GetCreatureTier(button.CreatureType);

                TelemetryManager.LogDeployMinion(button.CreatureType, button.MinionType.ToString(),
                    (GameManager.DefenseRaid == null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive).ToString(), tier);

                GameManager.CreatureManager.SpawnCreature(button.CreatureType, SpawnType.ST_DEPLOY, position, (GameManager.DefenseRaid == null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive), tier, null, MinionType.MT_MINION);
                // Only ordinary minions are removed from the army here; special buttons track
                // their remaining use via DecrementCount.
                GameManager.CurrentPlayer.army.Remove(button.CreatureType, ArmyType.ARMY_USER);
            }
            else
            {
                uint tier = 0;
                
                if(button.MinionType == MinionType.MT_ACTIVE_IMMORTAL)
                {
                    tier = GameManager.CurrentPlayer.GetCreatureTier(button.CreatureType);
                }
                else if (button.MinionType == MinionType.MT_CAPTURED_IMMORTAL)
                {
                    // we are using the captured boss here - remove from the army on deploy
                    tier = GameManager.CurrentPlayer.army.captured_immortal.tier;
                    // A captured immortal is single-use, so it is cleared from the army as soon as
                    // it is deployed.
                    GameManager.CurrentPlayer.army.captured_immortal = null;
                }
                else if(button.MinionType == MinionType.MT_GUILD_BANNER_HOLDER)
                {
                    // The banner holder's tier comes from the highest guild lair tier.
                    tier = GameManager.CurrentPlayer.GetHighestBuildingTier("guild_lair");
                    var creatureCoreData = GameManager.CoreData.GetTieredCreatureData("skeleton_banner");
                    if(creatureCoreData != null)
                    {
                        creatureCoreData.ClampTier((int)tier);
                    }
                }

                TelemetryManager.LogDeployMinion(button.CreatureType, button.MinionType.ToString(),
                    (GameManager.DefenseRaid == null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive).ToString(), (int)tier);
                        
                button.ControlledCreature = GameManager.CreatureManager.SpawnCreature(button.CreatureType, SpawnType.ST_DEPLOY, position, (GameManager.DefenseRaid == null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive), (int)tier, null, button.MinionType);
            }

            button.DecrementCount();
        }

        // Drops the selection once the selected button has become unselected, for example after
        // its last creature was deployed.
        if (this.currentlySelected >= 0 && !(this.radioButtonGroup[this.currentlySelected].Selected))
        {
            this.currentlySelected = -1;
        }
    }
        
    /// <summary>
    /// Plays the reveal tween
    /// </summary>
    void Reveal()
    {
        // Re-presses the remembered button so the selection is restored whenever the window
        // reappears.
        if (currentlySelected >= 0 && currentlySelected < this.radioButtonGroup.Count)
        {
            this.radioButtonGroup[currentlySelected].OnPress(true);
        }

        // Enable the reveal tween
        RevealTween.enabled = true;

        // Reset and play the reveal tween
        RevealTween.Reset();
        RevealTween.Play(true);

        AudioController.PostEvent(AudioController.UiPanels.MinionOpen);
    }

    /// <summary>
    /// Plays the hide tween
    /// </summary>
    void Hide()
    {
        GameManager.CombatController.CurrentDeployButton = null;
        // Passing null leaves currentlySelected as it is but deselects every button.
        this.OnRadioPressed(null);
        HideTween.enabled = true;
        // Reset and play the close tween
        HideTween.Reset();
        HideTween.Play(true);

        AudioController.PostEvent(AudioController.UiPanels.MinionClose);
    }

    /// <summary>
    /// Registers or unregisters this class for events.
    /// </summary>
    void RegisterForEvents(bool register)
    {
        if (register)
        {
            // CombatManager must exist here; CreatureManager may be null and is checked.
            GameManager.CombatManager.OnCombatStart += CombatManager_OnCombatStart;
            if (GameManager.CreatureManager != null)
            {
                 GameManager.CreatureManager.CreatureSpawned += CreatureManager_CreatureSpawned;
            }
        }
        else
        {
            if (GameManager.CreatureManager != null)
            {
                GameManager.CreatureManager.CreatureSpawned -= CreatureManager_CreatureSpawned;
            }
        }
    }

    /// <summary>
    /// Store the current building we are attacking when deploying the creature.
    /// </summary>
    void CreatureManager_CreatureSpawned(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding)
    {
        if (spawnType == SpawnType.ST_DEPLOY && GameManager.Layout != null)
        {
            Building building = GameManager.Layout.GetBuildingOn(creature.Tile);
            if (building != null)
            {
                creature.LastBuildingAttacked = building;
            }
        }
    }

    public static int GetLayoutDisplayOrderValueHelper(string creature)
    {
        TieredCreatureData tier = GameManager.CoreData.GetTieredCreatureData(creature);
        if (tier != null && tier.store_layout != null) return tier.store_layout.display_order;

        return -1;
    }

    /// <summary>
    /// Descending order: a higher OrderValue comes first.
    /// </summary>
    static int CompareDeployButtons(DeployButton a, DeployButton b)
    {
        int comparison = b.OrderValue.CompareTo(a.OrderValue);
        
        return comparison;
    }

    public static int SortByOrderValue(Transform a, Transform b)
    {
        DeployButton aDeploy = a.GetComponent<DeployButton>();
        DeployButton bDeploy = b.GetComponent<DeployButton>();

        // Negated, so the grid lays buttons out in ascending OrderValue.
        return -CompareDeployButtons(aDeploy, bDeploy);
    }
}
