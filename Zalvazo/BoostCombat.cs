/// <summary>
/// Holds the integer bonuses of one combat boost. Trap.ApplyBoosts reads trap_bonus as a percentage
/// added to trap damage. ToString prints all seven fields, comma-separated, in declaration order.
/// </summary>
public class BoostCombat
{
    public int trap_bonus;
    public int room_hp_bonus;
    public int minion_hp_bonus;
    public int minion_speed_bonus;
    public int minion_dmg_bonus;
    public int spell_dmg_bonus;
    public int spell_dur_bonus;


    public BoostCombat()
    {
    }

    public override string ToString()
    {
        return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}",
            this.trap_bonus,
            this.room_hp_bonus,
            this.minion_hp_bonus,
            this.minion_speed_bonus,
            this.minion_dmg_bonus,
            this.spell_dmg_bonus,
            this.spell_dur_bonus);
    }
}
