/*
 * Action panel for the selected building. SetUnit binds a Building, and Refresh works out from its
 * type, tier, build state and the rush timer which buttons show, then centres the visible buttons
 * and places the name label. Refresh runs again on the building's upgrade and cancel events and on
 * gold, stone, worker, cube and guild changes; these handlers stay subscribed only while the panel
 * is enabled. A rush may go through a countdown: while m_rushTimer is above zero, Update ticks it
 * down and rushes the job when it runs out, unless the player cancels first. Most click handlers
 * open BuildUIController windows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitInfo : MonoBehaviour
{
    public NameAndLevelDisplay  UnitName                    = null;
    public float                UnitNameRushOffset          = 50.0f;
    public UIGrid               ButtonGrid                  = null;
    public UIButton             UpgradeButton               = null;
    public UIButton             RushButton                  = null;
    public UIButton             CancelRushButton            = null;
    public UIButton             LibraryButton               = null;
    public UIButton             CancelButton                = null;
    public UIButton             TrainingRoomButton          = null;
    public UIButton             TrapsButton                 = null;
    public UIButton             ImmortalsButton             = null;
    public UIButton             WithdrawTroopsButton        = null;
    public UIButton             GuildLairButton             = null;
    public UIButton             InfoButton                  = null;
    public UIButton             SummonButton                = null;
    public UIButton             RearmButton                 = null;
    public UIButton             RearmAllButton              = null;
    public UIButton             BolsterButton               = null;
    public Color                EnoughResourceColor         = Color.black;
    public Color                NotEnoughResourceColor      = Color.black;
    public UIPanel              Panel                       = null;
    public TweenAlpha           PanelTween                  = null;
    public GameObject           RushTimer                   = null;
    public UISlider             RushTimerSlider             = null;
    public UILabel              RushCost                    = null;

    /// <summary>
    /// Format string for the rush gem cost label, read from the string table when the component is
    /// created.
    /// </summary>
    private string  RUSH_COST_FORMAT = StringTables.Ui["GENERIC_NUMBER_FORMAT"];
    private Building    m_unit = null;
    private float       m_rushTimer         = 0.0f;
    private float       m_unitNameStartingHeight = 0;


    private void Awake()
    {
      // The name label's resting height is saved once, so Refresh can raise the label by
      // UnitNameRushOffset and later return it to exactly this height.
      m_unitNameStartingHeight = UnitName.transform.localPosition.y;
    }

    private void Update()
    {
      // Rewritten every frame from the current job's rush cost, not only when Refresh runs.
      RushCost.text = m_rushCost;

      if (IsRushCancelTimerShowing)
        {
            m_rushTimer -= Time.deltaTime;

            // The countdown has run out, so the job is rushed just as if the player had confirmed.
            if (!IsRushCancelTimerShowing)
            {
                RushBuilding();
            }
            else
            {
                // Slider shows the fraction of the countdown left: with rush_timer_s 3 and 1.2
                // seconds remaining, the value is 0.4.
                RushTimerSlider.sliderValue = m_rushTimer / GameManager.CoreData.rush_timer_s;
            }
        }
    }


    private void OnEnable()
    {
        // Subscribes before Reveal and Refresh, so the panel tracks changes from the moment it is
        // shown.
        RegisterForUnitEvents(true);

        Reveal();
        Refresh();
    }


    private void OnDisable()
    {
        RegisterForUnitEvents(false);

        if (IsRushCancelTimerShowing)
        {
            // Stops the countdown without a refresh because the panel is being disabled; the
            // pending rush is dropped, not carried out.
            StopRushCancelTimer(false);
        }
    }


    public void SetUnit(Building building)
    {
        // Switching to a different building drops a running countdown, so it cannot rush the new
        // building's job.
        if (m_unit != building && IsRushCancelTimerShowing)
        {            
            StopRushCancelTimer();
        }

        // The old unit is always unsubscribed; the new one is subscribed only while the panel is
        // active, since OnEnable subscribes it otherwise and doing both would register the
        // handlers twice.
        RegisterForUnitEvents(false);

        m_unit = building;

        if (isActiveAndEnabled)
        {
            RegisterForUnitEvents(true);
        }

        Refresh();
    }


    private void OnUpgradeClicked()
    {
      if (m_unit == null)
      {
         return;
      }
      
      // Nothing happens when there is no data for the next tier.
      if (GameManager.CoreData.GetBuildingData(m_unit.Type, m_unit.Tier+1) == null)
      {
         return;
      }

      BuildUIController.OpenUpgradeWindowClicked(m_unit);
   }

    private void OnRushClicked()
    {
        if (GameManager.CurrentPlayer == null)
        {
            return;
        }

        // A build_start_time of 0 is treated as having no job to rush.
        if (m_unit == null || m_unit.BuildingData.build_start_time == 0)
        {
            return;
        }

        uint rushCost = GetRushCost();

        // With too few gems the gems prompt opens. Otherwise DkUtil decides whether this cost
        // needs the cancel countdown or is rushed at once.
        if (rushCost > GameManager.CurrentPlayer.gems)
        {
            DialogWindow.ShowGemsPrompt();
        }
        else
        {
            if (DkUtil.ShouldShowRushCancelTimer(rushCost))
            {
                StartRushCancelTimer();
            }
            else
            {
                RushBuilding();
            }
        }
    }
    
    private void OnCancelRushClicked()
    {
        StopRushCancelTimer();
    }

    private void OnInfoClicked()
    {
        BuildingController controller = m_unit.BuildingController;
        AudioController.PostEvent( controller.Audio.InfoButtonClicked, 0);
        BuildUIController.ShowUnitInfoWindow(controller);
    }

    private void OnLibraryClicked()
    {
        BuildUIController.OpenLibraryClicked();
    }

    private void OnCancelClicked()
    {
       if( m_unit.BuildingData.build_start_time == 0 )
       {
          return;
       }

       // Tier -1 marks an unbuilt building. Cancelling a new build is classed as a dreadstone job
       // or a building job by the currency of its cost; any other cancel counts as an upgrade.
       if (m_unit.Tier == -1)
       {
         DkUtil.NotifyCancelJob(new System.Action(TryCancelJob), m_unit.Cost.currencyType == ResourceMeter.Resource.Dreadstones ? DkUtil.CanceledJobType.DREADSTONE : DkUtil.CanceledJobType.BUILDING);
       } 
       else
       {
         DkUtil.NotifyCancelJob(new System.Action(TryCancelJob), DkUtil.CanceledJobType.UPGRADE);
       }
    }

    private void OnTrainClicked()
    {
        BuildUIController.OpenTrainingRoomClicked();
    }

    private void OnImmortalsClicked()
    {
        BuildUIController.OpenImmortalsClicked();
    }

    private void OnSummonClicked()
    {
        BuildUIController.OpenSummonClicked();
    }

    private void OnTrapsClicked()
    {
        BuildUIController.OpenTrapShopClicked();
    }

    private void OnGuildLairClicked()
    {
        BuildUIController.OpenGuildClicked();
    }

    private void OnWithdrawTroopsClicked()
    {
        BuildUIController.OpenWithdrawTroopsClicked();
    }

    private void OnRearmClicked()
    {
      if (m_unit == null)
      {
        return;
      }
      
      BuildingData bd = GameManager.CoreData.GetBuildingData( m_unit.Type, m_unit.Tier );
      // The rearm is passed in as a callback; when the call returns false the trap is rearmed
      // right here instead.
      bool isEnough = DkUtil.NotifyPurchaseMoreResources(new Currency(bd.gold_rearm_cost, ResourceMeter.Resource.Gold), () => GameManager.BuildManager.RearmTrap(m_unit));
      if (!isEnough)
      {
        GameManager.BuildManager.RearmTrap(m_unit);
      }

      Refresh();
    }

    private void OnRearmAllClicked()
    {
      BuildUIController.OpenRearmAllWindowClicked();
      Refresh();
    }

    private void OnBolsterClicked()
    {
      BuildUIController.OpenBolsterClicked(m_unit);
    }

    private void RegisterForUnitEvents(bool register)
    {
        if (register)
        {
            // Unit events are subscribed only when a unit is bound, but the player, worker, cube
            // and guild events are subscribed in every case.
            if (m_unit != null)
            {
                m_unit.OnUpgrading += Refresh;
                m_unit.OnUpgraded += Refresh;
                m_unit.Canceled += BuildingCanceled;
            }

            GameManager.CurrentPlayer.GoldChanged    += ResourcesChanged;
            GameManager.CurrentPlayer.StoneChanged   += ResourcesChanged;

            GameManager.JobManager.AvailableWorkersChanged  += WorkersChanged;
            GameManager.Layout.CubeStateChanged             += OnCubeStateChanged;
            GuildWindow.GuildChanged                        += Refresh;
        }
        else
        {
            if (m_unit != null)
            {
                m_unit.OnUpgrading -= Refresh;
                m_unit.OnUpgraded -= Refresh;
                m_unit.Canceled -= BuildingCanceled;
            }

            if (GameManager.CurrentPlayer != null)
            {
                GameManager.CurrentPlayer.GoldChanged    -= ResourcesChanged;
                GameManager.CurrentPlayer.StoneChanged   -= ResourcesChanged;
            }

            if (GameManager.JobManager != null)
            {
                GameManager.JobManager.AvailableWorkersChanged -= WorkersChanged;
            }

            if (GameManager.Layout != null)
            {
                GameManager.Layout.CubeStateChanged -= OnCubeStateChanged;
            }
            GuildWindow.GuildChanged -= Refresh;
        }
    }

    private bool IsRushCancelTimerShowing
    {
        get
        {
            // Any remaining time above zero counts as showing; 0 means no countdown is running.
            return m_rushTimer > 0.0f;
        }
    }

    private void StartRushCancelTimer( bool isRefresh = true)
    {
        // The countdown starts from the configured rush_timer_s seconds.
        m_rushTimer = GameManager.CoreData.rush_timer_s;

        if (isRefresh)
        {
            Refresh();
        }
    }

    private void StopRushCancelTimer( bool isRefresh = true)
    {
        m_rushTimer = 0.0f;

        if (isRefresh)
        {
            Refresh();
        }
    }

    private void TryCancelJob()
    {
        // Runs after the cancel prompt and passes CancelJob to the refund capacity check.
        DkUtil.NotifyRefundExceedsCapacity(new System.Action(CancelJob), m_unit);
    }

    private void CancelJob()
    {
        if (m_unit.Tier == -1)
        {
            // An unbuilt building is deselected before it is cancelled.
            GameManager.BuildController.SelectBuilding(null);
        }

        GameManager.BuildManager.CancelBuilding(m_unit);
    }

    public void Refresh()
    {
        if (m_unit == null || GameManager.Layout == null)
        {
            return;
        }

        BuildingData nextTierData   = GameManager.CoreData.GetBuildingData(m_unit.Type, m_unit.Tier+1);
        bool        hasNextTier     = nextTierData != null;

        bool        isRushCancelTimerShowing    = IsRushCancelTimerShowing;
        bool        isUnbuilt                   = m_unit.Tier == -1;
        // A BuildStartTime above zero marks a build or an upgrade in progress.
        bool        isBuilding                  = m_unit.BuildStartTime > 0;
        bool        isSummoningShrine           = m_unit.Type.Equals("dungeon_heart", System.StringComparison.OrdinalIgnoreCase);
        bool        isLibrary                   = m_unit.Type.Equals("library", System.StringComparison.OrdinalIgnoreCase);
        bool        isTrainingRoom              = m_unit.Type.Equals("training_room", System.StringComparison.OrdinalIgnoreCase);
        bool        isTrapWorkshop              = m_unit.Type.Equals("workshop", System.StringComparison.OrdinalIgnoreCase);
        bool        isGuardPost                 = m_unit.Type.Equals("guard_post", System.StringComparison.OrdinalIgnoreCase);
        bool        isGuildLair                 = m_unit.Type.Equals("guild_lair", System.StringComparison.OrdinalIgnoreCase);
        bool        isConsumable                = m_unit.IsConsumable;
        bool        isConsumedTrap              = m_unit.IsConsumedTrap;

        // A claimable type other than the dungeon heart can upgrade only when the large path grid
        // has a path from the dungeon heart to its tile.
        if (hasNextTier && m_unit.IsTypeClaimable && !isSummoningShrine)
        {
            IntVector2 heartTile = GameManager.Layout.GetDungeonHeart().Tile;
            hasNextTier = GameManager.Layout.LargePathGrid.HasPath(heartTile, m_unit.Tile, true);
        }

        bool isUpgradable = hasNextTier && !isRushCancelTimerShowing && !isBuilding && !isUnbuilt;
	
        ActivateButton(UpgradeButton, isUpgradable);

        if (isUpgradable)
        {
            UpgradeButton button = UpgradeButton.GetComponent<UpgradeButton>();
            button.SetUnit(m_unit);
        }

        bool isRearmable            = false;
        bool isRearmAllTrapsAllowed = false;

        // Rearm buttons are considered only when the REARM_TRAPS switch is on; otherwise both stay
        // hidden.
        if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.REARM_TRAPS))
        {
            isRearmable = isConsumedTrap;

            if (isRearmable)
            {
                RearmButton button = RearmButton.GetComponent<RearmButton>();
                button.SetUnit(m_unit);
            }

            // Rearm All shows only on a consumable or on the trap workshop, and only when the
            // total cost is positive.
            if (isConsumable || isTrapWorkshop)
            {
                int     rearmAllTrapsCost       = GameManager.Layout.RearmAllTrapsCost();
                bool    rearmAllTrapsCostValid  = rearmAllTrapsCost > 0;

                isRearmAllTrapsAllowed = rearmAllTrapsCostValid;

                if (rearmAllTrapsCostValid)
                {
                    RearmButton button = RearmAllButton.GetComponent<RearmButton>();
                    button.SetGoldCost(rearmAllTrapsCost);
                }
            }
        }

        bool isBolsterable = false; 

        // Claimable types need tier 1 or higher, while other types qualify at any tier; a bolster
        // type in either the primary or the secondary slot makes the building bolsterable.
        if ( !DkUtil.IsTypeClaimable(m_unit.Type) || ( DkUtil.IsTypeClaimable(m_unit.Type) && m_unit.Tier >= 1  ) )
        {
          TieredBuildingData temp = GameManager.CoreData.GetTieredBuildingData( m_unit.Type );
          isBolsterable = temp.primary_imp_bolster_type != BolsterType.BOLSTER_NONE;

          isBolsterable |= temp.secondary_imp_bolster_type != BolsterType.BOLSTER_NONE;
        }

        // While the countdown runs, most buttons hide, leaving only Cancel Rush, Rearm and Rearm
        // All. Unbuilt buildings also lose Info, the room buttons and Bolster, and Cancel is never
        // shown in the main tutorial.
        ActivateButton(CancelButton,            isBuilding && !isRushCancelTimerShowing && !DkUtil.InMainTutorial);
        ActivateButton(InfoButton,              !isRushCancelTimerShowing && !isBuilding && !isUnbuilt);
        ActivateButton(RushButton,              isBuilding && !isRushCancelTimerShowing);
        ActivateButton(CancelRushButton,        isRushCancelTimerShowing);
        ActivateButton(LibraryButton,           isLibrary && !isRushCancelTimerShowing && !isUnbuilt);
        ActivateButton(TrainingRoomButton,      isTrainingRoom && !isRushCancelTimerShowing && !isUnbuilt);
        ActivateButton(TrapsButton,             isTrapWorkshop && !isRushCancelTimerShowing && !isUnbuilt);
        ActivateButton(ImmortalsButton,         isGuardPost && !isRushCancelTimerShowing && !isUnbuilt);
        ActivateButton(WithdrawTroopsButton,    isGuildLair && !isRushCancelTimerShowing && !isUnbuilt && GameManager.GuildData.IsInGuild() && DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS));
        ActivateButton(GuildLairButton,         isGuildLair && !isRushCancelTimerShowing && !isUnbuilt);
        ActivateButton(SummonButton,            isSummoningShrine && !isRushCancelTimerShowing);
        ActivateButton(RearmButton,             isRearmable);
        ActivateButton(RearmAllButton,          isRearmAllTrapsAllowed);
        ActivateButton(BolsterButton,           isBolsterable && !isRushCancelTimerShowing && !isUnbuilt );

        // Runs after all visibility changes, so the centring counts the final set of active
        // buttons.
        RepositionButtons();

        RushTimer.SetActive(isRushCancelTimerShowing);

        if (isBuilding)
        {
            RushCost.text = m_rushCost;
        }

        UnitName.UpdateLabel(m_unit);

        Vector3 newLocalPos = UnitName.transform.localPosition;

        if (isRushCancelTimerShowing)
        {
          // During the countdown the name sits UnitNameRushOffset (50 by default) above its
          // resting height.
          newLocalPos.y = m_unitNameStartingHeight + UnitNameRushOffset;
        }
        else
        {
          newLocalPos.y = m_unitNameStartingHeight;
        }

        UnitName.transform.localPosition = newLocalPos;
    }

    private void BuildingCanceled(Building building, bool removeBuilding)
    {
        Refresh();

        // When the building is removed, the whole unit info panel is hidden.
        if (removeBuilding)
        {
            BuildUIController.HideUnitInfo();
        }
    }

    private void ResourcesChanged(uint value)
    {
        Refresh();
    }

    private void WorkersChanged(int value)
    {
        Refresh();
    }

    private void ActivateButton(UIButton button, bool active)
    {
        if (button != null)
        {
            // Shows or hides the button's parent object, not the button itself.
            button.transform.parent.gameObject.SetActive(active);
        }
    }

    private void Reveal()
    {
        if (PanelTween != null)
        {
            PanelTween.enabled = true;
            // Resetting before Play restarts the fade from the beginning each time the panel is
            // enabled.
            PanelTween.Reset();
            PanelTween.Play(true);
        }
    }

    private void RushBuilding()
    {
        if (m_unit != null)
        {
            GameManager.JobManager.AccelerateJob(m_unit.Tile);

            // Clears the countdown so Update stops ticking; the panel is not refreshed here.
            m_rushTimer = 0.0f;

            if (DkUtil.InMainTutorial)
            {
                GameManager.BuildController.SelectBuilding(null);
            }
        }
    }

    private uint GetRushCost()
    {
        if (m_unit != null)
        {
            // The rush cost is the gem price of the job on the unit's tile; with no unit or no job
            // it is 0.
            Job job = GameManager.JobManager.GetJobAt(m_unit.Tile);

            if (job != null)
            {
                return job.RushGems();
            }
        }

        return 0;
    }

    void OnCubeStateChanged(DungeonCube cube)
    {
       Refresh();
    }

    private void RepositionButtons()
    {
      Transform gridTransform = this.ButtonGrid.transform;

      if( gridTransform.childCount == 0)
      {
         return;
      }

      // The grid lays out its children first, and then the whole grid is shifted left by half the
      // span between the first and last active cells, which centres them. For example, 4 active
      // buttons with cellWidth 100 give an offset of 150, so x becomes -150.
      this.ButtonGrid.Reposition();
   
      List<Transform> activeChildren = new List<Transform>();
      foreach( Transform t in gridTransform )
      {
        if( t.gameObject.activeSelf )
        {
          activeChildren.Add(t);
        }
      }

      activeChildren.Sort(UIGrid.SortByName);

      float offset = Mathf.Max(0, activeChildren.Count - 1) * ButtonGrid.cellWidth * 0.5f;

      Vector3 newPos = gridTransform.localPosition;
      newPos.x = -offset;
      gridTransform.localPosition = newPos;

      // Unit info placement is recomputed at the end of the frame, once this frame's layout
      // changes have been applied.
      StartCoroutine(RepositionNextFrame());
    }

    private IEnumerator RepositionNextFrame()
    {
        yield return new WaitForEndOfFrame();
        BuildUIController.RepositionUnitInfo();
    }

   private string m_rushCost
   {
      get
      {
         // Formats GetRushCost with RUSH_COST_FORMAT and the shared number format, and is
         // recomputed on every read.
         return string.Format(StringTables.NumberFormat, RUSH_COST_FORMAT, GetRushCost());
      }
   }
}
