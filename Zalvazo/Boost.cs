/*
 * Holds one purchasable boost and treats its type field as a bit set of BoostType flags. GetTypes
 * tests each enum value against that field, and IsBundle reports whether more than one value
 * matches.
 */
using System.Collections.Generic;

public class Boost
{
    public uint type;
    public uint id;
    public uint gem_cost;
    public uint duration_hours;
    public uint cooldown_hours;

    // UI data
    public string icon;
    public string name;
    public string flavor_text;

    public Boost()
    {
    }

    public override string ToString()
    {
        return string.Format("{0}, {1}, {2}, {3}, {4}",
            this.type,
            this.id,
            this.gem_cost,
            this.duration_hours,
            this.cooldown_hours);
    }

	public BoostType Type { get { return (BoostType)this.type; } }
    public bool IsTypeOf(BoostType boostType)
    {
        // A value matches when any of its bits is also set in type. For example, type 0b101 ANDed
        // with flag 0b100 is nonzero, so it matches. An enum value of 0 never matches.
        return (((ulong)this.type & (ulong)boostType) != 0);
    }
    public List<BoostType> GetTypes()
    {
        List<BoostType> types = new List<BoostType>();
        foreach (BoostType boostType in System.Enum.GetValues(typeof(BoostType)))
        {
            if (this.IsTypeOf(boostType))
            {
                types.Add(boostType);
            }
        }
        return types;
    }
    public bool IsBundle { get { return this.GetTypes().Count > 1; } }
}
