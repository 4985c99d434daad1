/*
 * Callbacks for campaign and raid selection; only raid selection passes SelectedRaid data.
 */
namespace RaidSelectEvents
{
    using System.Runtime.CompilerServices;

    public delegate void OnCampaignSelectedEventHandler();

    public delegate void OnRaidSelectedEventHandler(SelectedRaid data);
}
