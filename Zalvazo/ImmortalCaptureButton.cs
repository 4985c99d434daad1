/*
 * Offers to capture the enemy's active immortal for gold once it dies during a PvP raid state. The
 * death handler skips test combat, challenge fights, players without a completed guard post and
 * PvE attacks whose record already shows a capture. It then reveals the button only for an enemy
 * active immortal. Buying deducts gold, notifies the server when a session exists, plays the
 * capture effect, removes the enemy immortal and flags the capture on the combat manager.
 */
using dkprotocol;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ImmortalCaptureButton : ImmortalButton
{
    protected override void Start()
    {
        base.Start();
    }

    public override void OnCreatureDied(Creature creature)
    {
        if (!DkUtil.IsCurrentGameState<PvpRaidState>())
        {
            return;
        }

        if (GameManager.IsCombatTypeTest())
        {
            return;
        }

        if (GameManager.CombatType == CombatType.PVE_CHALLENGE)
        {
            return;
        }

        if (!GameManager.CurrentPlayer.Dungeon.HasCompletedBuildingOfType("guard_post"))
        {
            return;
        }

        if (GameManager.CombatType == CombatType.PVE_ATTACK && GameManager.CompletedPveRecord != null && GameManager.CompletedPveRecord.immortal_captured)
        {
            return; 
        }

        if (IsCorrectTeam(creature) &&
            creature.MinionType == MinionType.MT_ACTIVE_IMMORTAL)
        {
            ShowButton();
        }
    }

    protected override bool IsCorrectTeam(Creature creature)
    {
        return creature.Team == GetEnemyTeamType();
    }

    protected override Creature GetImmortalCreature()
    {
        return GetEnemyImmortal();
    }

    Creature GetEnemyImmortal()
    {
        List<Creature> activeImmortals = GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL);
        // Returns the first active immortal on the enemy team, or null when there is none.
        Creature retVal = activeImmortals.Find(c => c.Team == GetEnemyTeamType());

        return retVal;
    }

    /// <summary>
    /// Max keeps the result at least 1, so a gold cost of 0 that the player can afford yields 1.
    /// </summary>
    protected override uint GetPurchaseCost()
    {
        // Use the gem cost when the gold cost can't be afforded
        return (uint)Mathf.Max(1, CanAffordGoldCost() ? GetGoldCost() : GetGemCost());
    }

    public override void OnPurchaseClicked()
    {
        // The base call starts the panel and button hide timers before capture is attempted, so
        // the button closes even when capture fails.
        base.OnPurchaseClicked();

        if (GameManager.CombatManager == null || GameManager.CurrentPlayer == null)
        {
            return;
        }

        bool captured = true;
        Creature creature = GetEnemyImmortal();

        // When no enemy immortal is found or gold falls short, the no-gold message is queued and
        // nothing is charged or captured.
        if (creature != null && CanAffordGoldCost())
        {
            GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, GetGoldCost(), "capture_" + creature.Type);
            
            // Gold is deducted locally first. The server message, carrying only the currency type,
            // is sent only when a server session exists.
            if (GameManager.CombatManager.HaveServerSession)
            {
                CombatCaptureImmortal message = new CombatCaptureImmortal();
                message.currency_type = (uint)BuyUsing.GOLD;
                ClientNet.SendMessageToUEP(MessageType.MsgType_CombatCaptureImmortal, message, ClientNet.Compression.None);
            }
        }
        else
        {
            CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage["IMMORTAL_CAPTURE_NO_GOLD"]);
            captured = false;
        }

        if (captured)
        {
            // The capture effect plays at the creature's world position before the creature is
            // removed.
            EffectController.Play(creature.CreatureController.Effects.OnCapture, DkUtil.GetWorldVector(creature.Position));
            GameManager.CreatureManager.RemoveCreature(creature);
            GameManager.CombatManager.OpponentImmortalWasCaptured = true;
        }
    }

    uint GetGoldCost()
    {
        // Both costs fall back to 0 when core data is absent.
        return GameManager.CoreData != null ? GameManager.CoreData.capture_immortal_gold_cost : 0;
    }

    uint GetGemCost()
    {
        return GameManager.CoreData != null ? GameManager.CoreData.capture_immortal_gem_cost : 0;
    }

    bool CanAffordGoldCost()
    {
        return (GetGoldCost() <= GameManager.CurrentPlayer.gold);
    }

    bool CanAffordGemCost()
    {
        return (GetGemCost() <= GameManager.CurrentPlayer.gems);
    }

    protected override void UpdateResourceDisplay()
    {
        // Gems are shown as 0 because only the gold price is offered here; the gold text takes the
        // unaffordable colour when gold is below the cost.
        ResourceDisplay.SetResource(ResourceMeter.Resource.Gold, (int)GetGoldCost());
        ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, 0);
        
        if (CanAffordGoldCost())
        {
            ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gold, UIResourceDisplay.AffordableColor);
        }
        else
        {
            ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gold, UIResourceDisplay.UnaffordableColor);
        }
    }
}
