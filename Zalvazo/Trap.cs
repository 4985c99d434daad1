/*
 * A sensor behavior that hits every affected creature with damage and an optional status effect,
 * at most once per nonzero turn. ApplyBoosts scales damage first by the owning team's trap bolster
 * percentage and then by any active combat boost's trap_bonus, so the two compound. Clone copies
 * the settings but not the last trigger turn, which starts at 0.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class Trap : Sensor
{
    public int damage;
    public int damage_type;
    public int status;
    public int status_duration;

    private uint m_lastTriggerTurn = 0;

    public Trap()
    {

    }

    public Trap(Trap other) : base(other)
    {
        damage = other.damage;
        damage_type = other.damage_type;
        status = other.status;
        status_duration = other.status_duration;
    }

    public override BehaviorBase Clone()
    {
        return new Trap(this);
    }

    public override void ApplyBoosts(Creature.TeamType team)
    {
        // bolster
        PlayerData playerData = DkUtil.GetPlayerByTeam(team);
        if (playerData != null)
        {
            // The float percentage is truncated to an int. With damage 50 and a 15% bolster, 7.5
            // is added as 7, giving 57.
            damage += (int)(damage * (playerData.GetBolsterBonus(BolsterType.BOLSTER_TRAP_DAMAGE) / 100.0f));
        }

        // combat boost
        BoostCombat combatBoost = GameManager.CoreData.Boosts.GetActiveCombatBoost(team);
        if (combatBoost == null)
        {
            return;
        }

        // add damage to the trap
        if (combatBoost.trap_bonus != 0)
        {
            // This integer percentage applies to the value already bolstered: 57 with trap_bonus
            // 20 adds 1140/100 = 11, giving 68.
            damage += ((damage * combatBoost.trap_bonus) / 100);
        }
    }

    public override UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
    {
        UpdateResult result = UpdateResult.NoOp;
        
        // Turn 0 is never blocked, so while TurnNum is 0 the trap can fire on every call.
        if (m_lastTriggerTurn == GameManager.TurnManager.TurnNum && m_lastTriggerTurn != 0)
        {
            return UpdateResult.NoOp;
        }
        m_lastTriggerTurn = GameManager.TurnManager.TurnNum;

        foreach (var creature in affectedCreatures)
        {
            result = UpdateResult.Exec;
            if (damage > 0)
            {
                creature.ReceiveDamage((uint)damage, owner, (DamageType)damage_type);
            }
            if (status != 0)
            {
                creature.AddStatusEffect((StatusFlag)status, status_duration);
            }
            // OnAttack runs for each creature even when damage and status are both zero.
            owner.OnAttack(creature);
        }

        return result;
    }
}
