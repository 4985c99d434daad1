/*
 * The first page of the raid screen: the player-versus-player raid, the exclusive (scheduled)
 * defense raid while one is offered, and the way into the campaign list. A pick is reported through
 * OnRaidSelected or OnCampaignSelected to RaidSelectScreen, which calls StartRaid back when the raid
 * should begin. The campaign list itself is CampaignView.
 */
using UnityEngine;

public class RaidSelectView : MonoBehaviour, IRaidSelectView
{
    public PvpRaidButton PvpButton;
    public DailyRaidButton ExclusiveRaidButton;
    public GameObject CampaignButton;

    public event RaidSelectEvents.OnRaidSelectedEventHandler OnRaidSelected;
    public event RaidSelectEvents.OnCampaignSelectedEventHandler OnCampaignSelected;

    private void Awake()
    {
        if (ExclusiveRaidButton != null)
        {
            ExclusiveRaidButton.Expire += OnExclusiveRaidExpired;
        }
    }

    private void OnDestroy()
    {
        if (ExclusiveRaidButton != null)
        {
            ExclusiveRaidButton.Expire -= OnExclusiveRaidExpired;
        }
    }

    private void OnEnable()
    {
        if (ExclusiveRaidButton != null)
        {
            ExclusiveRaidButton.gameObject.SetActive(RaidSelectUtils.IsRaidAvailable());
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void StartRaid(SelectedRaid data)
    {
        RaidSelectUtils.StartRaid(data);
    }

    private void OnExclusiveRaidExpired()
    {
        ExclusiveRaidButton.gameObject.SetActive(false);
    }

    private void OnPvpRaidClicked()
    {
        if (OnRaidSelected != null)
        {
            OnRaidSelected(new SelectedRaid(null, RaidType.RAID_ATTACK, SelectedRaid.RaidMode.PVP_RAID));
        }
    }

    private void OnExclusiveRaidClicked()
    {
        ScheduledRaidData.ScheduledRaid raid = RaidSelectUtils.GetScheduledRaid();
        if (raid != null && OnRaidSelected != null)
        {
            OnRaidSelected(new SelectedRaid(raid.raid_name, RaidType.RAID_DEFEND, SelectedRaid.RaidMode.EXCLUSIVE_RAID));
        }
    }

    private void OnTestYourDungeonClicked()
    {
        if (OnRaidSelected != null)
        {
            OnRaidSelected(new SelectedRaid(null, null, SelectedRaid.RaidMode.TEST_SELF));
        }
    }

    private void OnCampaignClicked()
    {
        if (OnCampaignSelected != null)
        {
            OnCampaignSelected();
        }
    }
}
