/*
 * Holds the inspector-set references of a QA settings window: an options menu and a quality menu,
 * a quick-rush button, labels, and NGUI text inputs for raid time, PvP replay, points, trophies,
 * challenge, dreadstones, quest name and quality statistics. Only the nested menu type has
 * behaviour: turning a menu on shows its view and turns off its collider and background, and
 * turning it off does the reverse.
 */
using UnityEngine;

public class QAWindow : MonoBehaviour
{
    [System.Serializable]
    class Menu
    {
        [SerializeField]
        GameObject  View;

        [SerializeField]
        BoxCollider Collider;

        [SerializeField]
        GameObject  Background;

        /// <summary>
        /// Disables or enables the corresponding menu
        /// </summary>
        public void SetActive(bool active)
        {
            //set the view to the desired active state
            if(View != null)
            {
                View.SetActive(active);
            }

            //invert the collider's active state
            if(Collider != null)
            {
                Collider.enabled = !active;
            }

            //invert the background's active state
            if(Background != null)
            {
                Background.SetActive(!active);
            }
        }
    }

    [SerializeField]
    Menu OptionsMenu;

    [SerializeField]
    Menu QualityMenu;

    [SerializeField]
    GameObject QuickRushButton;

    [SerializeField]
    UILabel Subtitle;

    [SerializeField]
    UILabel PlaceChecks;

	//raid input
	[SerializeField]
	private UIInput ScheduledRaidTime;

    //pvp replay input
    [SerializeField]
    private UIInput PvpPlayerId;

    [SerializeField]
    private UIInput ReplayName;

	[SerializeField]
	private UIInput AttackPoints;

	[SerializeField]
	private UIInput DefendPoints;

	[SerializeField]
	private UIInput TrophyCount;
	[SerializeField]
	private UIInput TournamentPoints;

    //challenge input
    [SerializeField]
    private UIInput ChallengeName;

    //dreadstones
    [SerializeField]
    private UIInput DreadstonesAmount;

	[SerializeField]
	private UIInput QuestName;

	[SerializeField]
	private UILabel QualityStatistics;
}
