/*
 * Fills a trophy label with the win gain or the loss for the current raid, read once at Start.
 */
using UnityEngine;

public class RaidTrophyMeter : MonoBehaviour {
    public enum TrophyMeterType {
        Win,
        Lose
    }

    public TrophyMeterType TrophyType;
    public UILabel Label;
    public UILabel TrophyValue;

    void Start() {
        // Outside a PvP raid state with PVP_RAID combat, the whole parent group is hidden.
        if (!DkUtil.IsCurrentGameState<PvpRaidState>() || GameManager.CombatType != dkprotocol.CombatType.PVP_RAID) {
            transform.parent.gameObject.SetActive(false);
            return;
        }

        switch (TrophyType) {
            case TrophyMeterType.Win:
                Label.text = StringTables.Ui["RAID_LABEL_TROPHY_WIN"];
                // The gain goes through FormatAmountText with its flag set, while the loss is
                // shown as a plain number.
                TrophyValue.text = DkUtil.FormatAmountText((int)GameManager.PvpTrophyGain, true);
                break;
            case TrophyMeterType.Lose:
                Label.text = StringTables.Ui["RAID_LABEL_TROPHY_LOSE"];
                TrophyValue.text = GameManager.PvpTrophyLoss.ToString();
                break;
        }
    }
}
