/*
 * Pre-raid confirmation panel: it lists the player's deployable army in a scrollable grid, shows
 * the raid's cost on the ready button, and reports the player's choice through OnReadyCompleted.
 * The owner passes the selected raid in with SetRaidData. On enable, the view rebuilds the army
 * grid, positions the ready buttons around an optional cave-in warning, and picks the cost display
 * and button audio from the raid's mode and currency. Of the ready, close and summon handlers,
 * only ready raises OnReadyCompleted with true. On disable, the view destroys the grid's buttons,
 * so each enable starts from an empty grid.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class RaidReadyView : MonoBehaviour, IRaidSelectView
{
    public UIGrid ArmyGrid;
    public UIDraggablePanel ArmyDragPanel;
    public GameObject Content;
    public GameObject ContentBackground;
    public DeployButton ButtonPrefab;
    public GameObject SummonButton;
    public UILabel Cost;
    public GameObject Gem;
    public GameObject Gold;
    public GameObject PveReadyButton;
    public GameObject ReadyButton;
    public GameObject ResourceFooter;
    public GameObject CaveInLossPrompt;

    /// <summary>
    /// Added to the ready buttons' original height when the cave-in warning is shown, to make room
    /// for it.
    /// </summary>
    public float CaveInButtonOffset = -17f;

    /// The image on the summon button which we need to change the color
    /// to match the state of the button.
    public UISprite SummonBorder;
    public Color SummonEnabledColor;
    public Color SummonDisabledColor;

    /// <summary>
    /// Stored as BuildUIController's last raid state each time the view is enabled.
    /// </summary>
    public BuildUIController.RaidState WindowType;

    public event Action<bool> OnReadyCompleted;

    /// <summary>
    /// Set by SetRaidData. SetArmy and ShowCaveInLossPrompt read it directly, so it must be set
    /// before the view is enabled with a player present.
    /// </summary>
    private SelectedRaid m_raidData;
    private UIButtonAudioEvent m_buttonSpendAudio;

    /// <summary>
    /// Lazily finds and caches the first audio event component under the ready button, inactive
    /// children included. If none exists it returns null and searches again on the next call.
    /// </summary>
    public UIButtonAudioEvent ButtonSpendAudio
    {
        get
        {
            if (m_buttonSpendAudio != null)
            {
                return m_buttonSpendAudio;
            }

            UIButtonAudioEvent[] choices = ReadyButton.GetComponentsInChildren<UIButtonAudioEvent>(true);
            if (choices.Length <= 0)
            {
                return null;
            }

            m_buttonSpendAudio = choices[0];

            return m_buttonSpendAudio;
        }
    }

    /// <summary>
    /// The ready button's original local y, captured in Awake so cave-in offsets are always applied
    /// from it rather than stacking across enables.
    /// </summary>
    private float m_readyButtonHeightOffset;

    private void Awake()
    {
        // Grid children are sorted by DeployWindow.SortByOrderValue; PopulateCreature sets each
        // button's OrderValue.
        ArmyGrid.SortFunction = DeployWindow.SortByOrderValue;
        if (ReadyButton)
        {
            m_readyButtonHeightOffset = ReadyButton.transform.localPosition.y;
        }
    }

    private void OnEnable()
    {
        BuildUIController.LastRaidState = WindowType;

        if (GameManager.CurrentPlayer != null)
        {
            SetArmy(GameManager.CurrentPlayer.army);
            ShowCaveInLossPrompt();
        }

        // Runs even without a player. With no raid data set, it does nothing.
        UpdateReadyButton();
    }

    private void OnDisable()
    {
        Hide();
        // Clearing the grid here means the next OnEnable repopulates it from the current army.
        DkUtil.DestroyAllChildren(ArmyGrid.transform);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        AudioController.PostEvent(AudioController.Ui.ShowStats, 0);
    }

    /// <summary>
    /// Shows the cave-in warning only for a PvP raid while the player's cave-in boost is active,
    /// and moves both ready buttons to match. For example, an original y of 40 with an offset of
    /// -17 puts them at 23, and without the warning they return to 40.
    /// </summary>
    private void ShowCaveInLossPrompt()
    {
        if (CaveInLossPrompt == null)
        {
            return;
        }

        float buttonOffset = 0f;
        if (GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_CAVE_IN) &&
            m_raidData.m_mode == SelectedRaid.RaidMode.PVP_RAID)
        {
            CaveInLossPrompt.SetActive(true);
            buttonOffset = m_readyButtonHeightOffset + CaveInButtonOffset;
        }
        else
        {
            CaveInLossPrompt.SetActive(false);
            buttonOffset = m_readyButtonHeightOffset;
        }

        if (ReadyButton)
        {
            Vector3 buttonPosition = ReadyButton.transform.localPosition;
            buttonPosition.y = buttonOffset;
            ReadyButton.transform.localPosition = buttonPosition;
        }

        if (PveReadyButton)
        {
            Vector3 buttonPosition = PveReadyButton.transform.localPosition;
            buttonPosition.y = buttonOffset;
            PveReadyButton.transform.localPosition = buttonPosition;
        }
    }

    public void SetRaidData(SelectedRaid data)
    {
        m_raidData = data;
    }

    public void StartRaid(SelectedRaid data)
    {
    }

    private void OnReadyClicked()
    {
        if (OnReadyCompleted != null)
        {
            OnReadyCompleted(true);
        }
    }

    /// <summary>
    /// Navigates back before telling listeners the raid was not confirmed.
    /// </summary>
    private void OnClosedClicked()
    {
        BackKeyController.GoBack();
        if (OnReadyCompleted != null)
        {
            OnReadyCompleted(false);
        }
    }

    /// <summary>
    /// Listeners receive false before the summon screen opens.
    /// </summary>
    private void OnSummonClicked()
    {
        if (OnReadyCompleted != null)
        {
            OnReadyCompleted(false);
        }
        BuildUIController.OpenSummonClicked();
    }

    #region Creature Populate Functions

    private void UpdateReadyButton()
    {
        if (m_raidData != null)
        {
            uint amount = 0;
            DungeonCubeResourceType currencyType;

            RaidSelectUtils.GetRaidCost(m_raidData.m_mode, out amount, out currencyType, m_raidData.m_revengeID);

            //Set to none for poverty sake
            if (amount == 0)
            {
                currencyType = DungeonCubeResourceType.DCRT_NONE;
            }

            // A zero cost always ends up in the DCRT_NONE case, which shows the PvE ready button
            // with no price. Currency types other than these three match no case and leave the
            // buttons unchanged.
            switch (currencyType)
            {
                case DungeonCubeResourceType.DCRT_GOLD:
                    {
                        Gold.SetActive(true);
                        Gem.SetActive(false);
                        Cost.text = string.Format("{0}", amount);
                        // The price turns red when it exceeds the player's gold, but the ready
                        // button stays active.
                        Cost.color = amount > GameManager.CurrentPlayer.gold ? Color.red : Color.white;
                        ReadyButton.SetActive(true);
                        PveReadyButton.SetActive(false);

                        // Gold raids pick the click sound and voice line by mode. PvP gets both,
                        // test raids get only a voice line, and other modes get only the spend
                        // sound.
                        if (m_raidData.m_mode == SelectedRaid.RaidMode.PVP_RAID)
                        {
                            SetReadyButtonAudio(AudioController.Ui.SpendGold, AudioController.Voice.RaidPVP);
                        }
                        else if (m_raidData.m_mode == SelectedRaid.RaidMode.TEST_SELF)
                        {
                            SetReadyButtonAudio(string.Empty, AudioController.Voice.RaidSelfTest);
                        }
                        else if (m_raidData.m_mode == SelectedRaid.RaidMode.TEST_GUILD)
                        {
                            SetReadyButtonAudio(string.Empty, AudioController.Voice.RaidGuildTest);
                        }
                        else if (m_raidData.m_mode == SelectedRaid.RaidMode.TEST_FRIEND)
                        {
                            SetReadyButtonAudio(string.Empty, AudioController.Voice.RaidGuildTest);
                        }
                        else
                        {
                            SetReadyButtonAudio(AudioController.Ui.SpendGold, string.Empty);
                        }
                    } break;
                case DungeonCubeResourceType.DCRT_GEMS:
                    {
                        Gold.SetActive(false);
                        Gem.SetActive(true);
                        Cost.text = string.Format("{0}", amount);
                        Cost.color = amount > GameManager.CurrentPlayer.gems ? Color.red : Color.white;
                        ReadyButton.SetActive(true);
                        PveReadyButton.SetActive(false);

                        // Gem raids always use the gem spend sound, and only exclusive raids add a
                        // voice line.
                        if (m_raidData.m_mode == SelectedRaid.RaidMode.EXCLUSIVE_RAID)
                        {
                            SetReadyButtonAudio(AudioController.Ui.SpendGems, AudioController.Voice.RaidSurvival);
                        }
                        else
                        {
                            SetReadyButtonAudio(AudioController.Ui.SpendGems, null);
                        }
                    } break;
                case DungeonCubeResourceType.DCRT_NONE:
                    {
                        Gold.SetActive(false);
                        Gem.SetActive(false);
                        PveReadyButton.SetActive(true);
                        ReadyButton.SetActive(false);
                    } break;
            }

            if (ResourceFooter != null)
            {
                // The footer appears only when the raid costs something.
                ResourceFooter.SetActive(amount != 0);
            }
        }
    }

    /// <summary>
    /// Fills one grid button from an army entry tuple: the creature, the minion type, the owning
    /// army and the sort order value.
    /// </summary>
    private void PopulateCreature(DeployButton deployButton, Tuple<ArmyData.ArmyCreature, MinionType, ArmyData, int> creatureData, int index)
    {
        deployButton.Visible = true;
        // These buttons are display-only, so presses are disabled.
        deployButton.Pressable = false;
        deployButton.SetArmyCreature(creatureData.First, creatureData.Second, creatureData.Third);
        deployButton.OrderValue = creatureData.Fourth;
        deployButton.transform.localPosition = new Vector3(75, 0, 0);
        // Only the active immortal entry shows a timer.
        deployButton.TimerEnabled = creatureData.Second == MinionType.MT_ACTIVE_IMMORTAL;

        //need to scroll properly.
        UIDragPanelContents contents = deployButton.gameObject.AddComponent<UIDragPanelContents>();
        // Pointing the added contents at ArmyDragPanel lets drags that start on a button scroll
        // the army panel.
        contents.draggablePanel = ArmyDragPanel;
        deployButton.DragPanelContents = contents;
    }

    /// <summary>
    /// Builds the list of deployable entries and fills the grid, then updates the summon button and
    /// schedules the layout pass.
    /// </summary>
    private void SetArmy(ArmyData data)
    {
        List<Tuple<ArmyData.ArmyCreature, MinionType, ArmyData, int>> armyList = new List<Tuple<ArmyData.ArmyCreature, MinionType, ArmyData, int>>();

        // Special entries are added first, with fixed order values -3, -2 and -1. They are the
        // active immortal, an available captured immortal, and the guild banner when that system
        // is enabled and guild troops are available.
        if (!m_raidData.IsPlayerOnDefense)  // can only deploy some special minion types in offense
        {
            if (data.HasActiveImmortal())
            {
                ArmyData.ArmyCreature immortal = new ArmyData.ArmyCreature();
                immortal.creature = data.active_immortal;
                immortal.count = 1; // only one active immortal can be deployed
                armyList.Add(Tuple.Create(immortal, MinionType.MT_ACTIVE_IMMORTAL, data, -3));
            }

            if (data.HasAvailableCapturedImmortal())
            {
                ArmyData.ArmyCreature capturedImmortal = new ArmyData.ArmyCreature();
                capturedImmortal.creature = data.CapturedImmortalType;
                capturedImmortal.count = 1; // only one captured immortal can be deployed
                armyList.Add(Tuple.Create(capturedImmortal, MinionType.MT_CAPTURED_IMMORTAL, data, -2));
            }
            // check whether we can deploy guild banner
            if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.DEPLOY_GUILD_BANNER) &&
                data.HasAvailableTroops(ArmyType.ARMY_GUILD))
            {
                ArmyData.ArmyCreature guildBanner = new ArmyData.ArmyCreature();
                guildBanner.creature = "skeleton_banner";
                guildBanner.count = 1; // only one guild banner can be deployed
                armyList.Add(Tuple.Create(guildBanner, MinionType.MT_GUILD_BANNER_HOLDER, data, -1));
            }
        }

        foreach (ArmyData.ArmyCreature creature in data.army_list)
        {
            // Each regular army entry gets its order value from DeployWindow's layout helper for
            // that creature.
            armyList.Add(Tuple.Create(creature, MinionType.MT_MINION, data, DeployWindow.GetLayoutDisplayOrderValueHelper(creature.creature)));
        }

        DkUtil.PopulateGrid(ArmyGrid.transform, ButtonPrefab, armyList, PopulateCreature);
        
        uint numCreaturesInDungeon = GameManager.CreatureManager.GetTotalPopulation();
        uint popCap = GameManager.DungeonData.PopCap;
        // Summoning is allowed only below the dungeon's population cap; for example, 20 creatures
        // with a cap of 20 disables it.
        bool summonEnabled = numCreaturesInDungeon < popCap;
        SetSummonButtonEnabled(summonEnabled);

        ArmyGrid.Reposition();

        // Layout waits for the end of the frame so the repositioned grid's bounds are current.
        StartCoroutine(Layout());
    }

    /// Sets the effective state of the button (enabled, disabled)
    /// and the corresponding graphical appearance of this state as well.
    ///
    /// @param [in] summonEnabled - A boolean indicating whether the button
    ///     is enabled.
    private void SetSummonButtonEnabled(bool summonEnabled)
    {
        if (SummonBorder != null)
        {
            SummonBorder.color = summonEnabled ? SummonEnabledColor : SummonDisabledColor;
        }

        // Disabling the collider stops the button from receiving clicks, while the border color
        // and grayscale only change its look.
        BoxCollider button = SummonButton.GetComponentInChildren<BoxCollider>();
        if (button != null)
        {
            button.enabled = summonEnabled;
        }

        UISprite[] sprites = SummonButton.GetComponentsInChildren<UISprite>();
        if (sprites != null)
        {
            foreach (UISprite sprite in sprites)
            {
                sprite.grayscale = !summonEnabled;
            }
        }
    }

    /// <summary>
    /// Resets the drag panel's scroll position. If the grid is narrower than the panel's visible
    /// width (clipRange.z), it centers the content; otherwise it puts the content back at the
    /// origin so it can be scrolled.
    /// </summary>
    private IEnumerator Layout()
    {
        yield return new WaitForEndOfFrame();

        ArmyDragPanel.relativePositionOnReset = new Vector2(0f, 0.5f);
        ArmyDragPanel.ResetPosition();

        Bounds gridBounds = NGUIMath.CalculateRelativeWidgetBounds(ArmyDragPanel.transform, ArmyGrid.transform);
        Vector4 clipRange = ArmyDragPanel.panel.clipRange;

        if (gridBounds.size.x < clipRange.z)
        {
            Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(Content.transform);

            Vector3 contentPosition = Content.transform.localPosition;
            // Shifting by the negative bounds center moves the content's center to the origin,
            // plus a fixed 8.5 offset.
            contentPosition.x = -contentBounds.center.x + 8.5f;
            Content.transform.localPosition = contentPosition;
        }
        else
        {
            Content.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Sets the click and voice events on the cached ready-button audio component, and does nothing
    /// when none is found.
    /// </summary>
    private void SetReadyButtonAudio(string audioClickedString, string audioVoiceString)
    {
        UIButtonAudioEvent button = ButtonSpendAudio;
        if (button != null)
        {
            button.ClickedEvent = audioClickedString;
            button.ClickedVoice = audioVoiceString;
        }
    }

    #endregion
}
