/*
 * Holds one tier of a spell: mana cost, duration, experience and behaviors. The UI helpers read
 * only the behaviors that are SpellBehavior and skip the rest. EffectiveManaCost applies bolster
 * bonuses from the current player, and also from the PvP opponent when there is one and no defense
 * raid.
 */
using System.Collections.Generic;

public class SpellData
{
	public enum FlavorTextUse
	{
		OwnedTier,
		NextTier,
		Search
	}

	public uint mana_cost;
	public uint duration;
	public uint exp_per_use;
	public uint exp_to_next_tier;
	public uint power_rating;
	[Newtonsoft.Json.JsonProperty(ItemConverterType = typeof(BehaviorBaseConverter))]
	public List<IBehaviorHack> behaviors = new List<IBehaviorHack>();
    public Dictionary<string, string> ui_data = new Dictionary<string, string>();
    public Dictionary<string, string> unlock_ui_data = new Dictionary<string, string>();

	public uint EffectiveManaCost
	{
		get
		{
			// Bonuses are percentages of the base cost: with mana_cost 100, a 20 self decrease and
			// a 10 opponent increase give 100 - 20 + 10 = 90.
			int cost = (int)mana_cost;

			// bolster - self
			cost -= (int)( (float)mana_cost * (GameManager.CurrentPlayer.GetBolsterBonus(BolsterType.BOLSTER_SELF_SPELL_COST_DECREASE) / 100f) );

			// bolster - raid opponent
			if(GameManager.PvpPlayer != null && GameManager.DefenseRaid == null)
			{
				cost += (int)( (float)mana_cost * (GameManager.PvpPlayer.GetBolsterBonus(BolsterType.BOLSTER_OPPONENT_SPELL_COST_INCREASE) / 100f) );
			}

			if (cost < 0)
			{
				cost = 1;
			}

			return (uint)cost;
		}
	}

    public uint UIDamageStat()
    {
        uint ret = 0;
        // Reports the largest damage stat among SpellBehavior entries, or 0 if there are none.
        foreach (IBehaviorHack b in behaviors)
            if (b is SpellBehavior)
                ret = System.Math.Max(((SpellBehavior)b).UIDamageStat(), ret);
        return ret;
    }

    public string UIDamageFormat()
    {
        // Only the first SpellBehavior's format is used, and the result is null when the tier has
        // none.
        foreach (IBehaviorHack b in behaviors)
            if (b is SpellBehavior)
                return ((SpellBehavior)b).UIDamageFormat();
        return null;
    }

    public int UIUsesStat()
    {
        int ret = 0;
        foreach (IBehaviorHack b in behaviors)
            if (b is SpellBehavior)
                ret = System.Math.Max(((SpellBehavior)b).UIUsesStat(), ret);
        return ret;
    }

    public string UIExtraFlavorText(FlavorTextUse textUse, string previousTierText = null)
    {
        string message = null;
        // Parts from each SpellBehavior are joined in list order with nothing between them; null
        // parts are skipped, and the result stays null if no behavior gave text.
        foreach (IBehaviorHack b in behaviors)
            if (b is SpellBehavior)
            {
                string part = ((SpellBehavior)b).UIExtraFlavorText(textUse, previousTierText);
                if (part != null)
                {
                    if (message == null)
                        message = part;
                    else
                        message += part;
                }
            }
        return message;
    }
}
