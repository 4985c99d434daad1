/*
 * Offers a gem-paid revive for this side's active immortal during combat. OnCreatureDied shows the
 * button when an active immortal on a non-enemy team dies and can be revived, except in PVP
 * replays and in challenges whose overrides disallow revives. OnPurchaseClicked checks the
 * player's gems against the revive cost, revives the immortal found by GetImmortalCreature, then
 * hands off to the base class. UpdateResourceDisplay shows that same cost, colored by whether the
 * player can afford it.
 */
using System.Collections.Generic;

public class ImmortalReviveButton : ImmortalButton
{
    protected override void Start()
    {
        base.Start();
    }

    // CombatManager interface:
    public override void OnCreatureDied(Creature creature)
    {
        // Not valid for PVP replays.
        if (DkUtil.IsCurrentGameState<PvpReplayState>())
        {
            return;
        }

        // Don't show button for challenge because we are not allowing revives for it
        if (GameManager.CombatType == dkprotocol.CombatType.PVE_CHALLENGE && !GameManager.CurrentPlayer.challenge_overrides.allow_immortal_revive)
        {
            return;
        }

        // Don't show button if you can't revive
        if (!creature.CanRevive())
        {
            return;
        }

        if (IsCorrectTeam(creature) && creature.MinionType == MinionType.MT_ACTIVE_IMMORTAL)
        {
            ShowButton();
        }
    }

    // ImmortalButton interface:
    protected override bool IsCorrectTeam(Creature creature)
    {
        // Any team that is not the enemy team counts as correct here, so the check is a negation
        // rather than a match against one team.
        return creature.Team != GetEnemyTeamType();
    }

    protected override Creature GetImmortalCreature()
    {
        List<Creature> immortalList = GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL);
        // Find returns the first active immortal on this button's team, or null if there is none,
        // in which case OnPurchaseClicked does nothing.
        Creature creature = immortalList.Find(c => (c.Team == GetTeamType()));
        return creature;
    }

    protected override uint GetPurchaseCost()
    {
        uint gemCost = DkUtil.GetReviveImmortalGemCost();
        return gemCost;
    }

    public override void OnPurchaseClicked()
    {
        if (GameManager.CombatManager != null && GameManager.CurrentPlayer != null)
        {
            Creature immCreature = GetImmortalCreature();
            if (immCreature != null)
            {
                // With too few gems the gems error dialog is shown and no revive or base purchase
                // step runs.
                if (GameManager.CurrentPlayer.gems < GetPurchaseCost())
                {
                    // Not enough gems. Show Purchase Gems UI.
                    DialogWindow.ShowGemsError();
                    return;
                }

                // Revive the immortal.
                GameManager.CreatureManager.ReviveImmortalDuringCombat(immCreature);

                base.OnPurchaseClicked();
            }
        }
    }

    protected override void UpdateResourceDisplay()
    {
        uint gemCost = GetPurchaseCost();
        ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)gemCost);
        ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gems, (GameManager.CurrentPlayer.gems < gemCost) ?
            UIResourceDisplay.UnaffordableColor : UIResourceDisplay.AffordableColor);
    }
}
