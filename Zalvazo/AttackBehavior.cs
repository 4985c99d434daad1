using UnityEngine;

public class AttackBehavior : BehaviorBase
{
    /// <summary>
    /// The base amount of damage a creature will do when attacking.
    /// </summary>
    public uint base_attack = 0;

    /// <summary>
    /// How long (in ms) from the start of an attack until that attack hits.
    /// </summary>
    public int windup = 0;

    /// <summary>
    /// How long (in ms) before the creature is able to attack again.
    /// </summary>
    public int base_cooldown = 0;

    /// <summary>
    /// The minimum amount of time (in ms) that must elapse from the creature's last
    /// attack to its next attack. Used to prevent multiple attacks from completely
    /// interruping another.
    /// </summary>
    public int global_cooldown = 0;

    /// <summary>
    /// The furthest distance (in tiles) that the creature can successfully attack a target.
    /// </summary>
    public int base_range = 0;

    public int damage_type = 0;
    public int status = 0;
    public int status_duration = 0;

    public int anim_num = 1;
    /// <summary>
    /// Optional list of attack animation numbers to pick from at random.
    /// </summary>
    public int[] anim_num_array;

    public bool ignore_ui = false;


    public AttackBehavior()
    {
    }

    public AttackBehavior(AttackBehavior other)
        : base((BehaviorBase)other)
    {
        this.base_attack = other.base_attack;
        this.windup = other.windup;
        this.base_cooldown = other.base_cooldown;
        this.global_cooldown = other.global_cooldown;
        this.base_range = other.base_range;
        this.damage_type = other.damage_type;
        this.status = other.status;
        this.status_duration = other.status_duration;
        this.anim_num = other.anim_num;
        // The animation array is shared with the source, not copied.
        this.anim_num_array = other.anim_num_array;
        this.ignore_ui = other.ignore_ui;
    }
    public override BehaviorBase Clone()
    {
        return (BehaviorBase)new AttackBehavior(this);
    }

    /// <summary>
    /// Boosts change base_attack in place and add up, so calling this twice on one instance applies
    /// them twice.
    /// </summary>
    public override void ApplyBoosts(Creature.TeamType team)
    {
        PlayerData playerByTeam = DkUtil.GetPlayerByTeam(team);
        if (playerByTeam != null)
            this.base_attack += (uint)(base_attack * (playerByTeam.GetBolsterBonus(BolsterType.BOLSTER_MINION_DAMAGE) / 100f));
        BoostCombat activeCombatBoost = GameManager.CoreData.Boosts.GetActiveCombatBoost(team);
        if (activeCombatBoost == null)
            return;
        if ((long)activeCombatBoost.minion_dmg_bonus != 0)
            this.base_attack += (uint)(base_attack * activeCombatBoost.minion_dmg_bonus) / 100u;
    }
    
    /// <summary>
    /// Returns the amount of damage this attack would do.
    /// </summary>
    public uint GetAttackDamage(Creature owner)
    {
        // AttackDamageModifier is a percentage: base 50 at modifier 120 gives 60.
        return (uint)Mathf.RoundToInt((int)base_attack * owner.CreatureStats.AttackDamageModifier / 100f);
    }

    public int GetModifiedTurnDeltaMS(Creature owner, int turnDeltaMS)
    {
        // Scales elapsed time so attack timers run faster or slower; modifier 150 turns a 100 ms
        // turn into 150 ms.
        return Mathf.RoundToInt((int)turnDeltaMS * owner.CreatureStats.AttackSpeedModifier / 100f);
    }

    public int AnimNum
    {
        get
        {
            // With no array set, the single anim_num is used.
            if (this.anim_num_array == null || this.anim_num_array.Length == 0)
                return this.anim_num;
            if (this.anim_num_array.Length == 1)
                return this.anim_num_array[0];
            return this.anim_num_array[Random.Range(0, this.anim_num_array.Length)];
        }
    }

    protected bool InRange(Creature owner, IDungeonObject target)
    {
        // Range is measured to the target's closest attackable tile, so large buildings count as
        // in range from any side.
        return owner.Tile.IsWithinRadiusOf(target.GetClosestAttackableTile(owner), base_range);
    }
}
