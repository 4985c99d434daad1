/// <summary>
/// Holds replacement values for the gem cost tables, rush and resource purchase tables, refund
/// percentages and fixed gem fees, and copies all of them onto a CoreData object in
/// UpdateCoreDataFromOverrides.
/// </summary>
public class CoreDataOverride
{
    // Costs
    public uint[] imp_gem_costs;
    public uint[] rush_gems_at_m;
    public uint[] rush_gems_h_multiply;
    public uint[] rush_gems_add;
    public uint[] purchase_resources_at;
    public uint[] purchase_resources_divide;
    public uint[] purchase_resources_add;

    // Refunds
    public uint research_spell_refund_percent;
    public uint train_creature_refund_percent;
    public uint cancel_building_refund_percent;

    // Other Costs
    public uint rename_dungeon_gem_cost;
    public uint guild_creation_gem_cost;

    /// <summary>
    /// Every field is overwritten without condition, so an array left null here replaces the
    /// CoreData value with null. Arrays are assigned by reference, so afterwards both objects share
    /// the same array instances.
    /// </summary>
    public void UpdateCoreDataFromOverrides(CoreData data)
    {
        data.imp_gem_costs = imp_gem_costs;
        data.rush_gems_at_m = rush_gems_at_m;
        data.rush_gems_h_multiply = rush_gems_h_multiply;
        data.rush_gems_add = rush_gems_add;
        data.purchase_resources_at = purchase_resources_at;
        data.purchase_resources_divide = purchase_resources_divide;
        data.purchase_resources_add = purchase_resources_add;

        // Refunds
        data.research_spell_refund_percent = research_spell_refund_percent;
        data.train_creature_refund_percent = train_creature_refund_percent;
        data.cancel_building_refund_percent = cancel_building_refund_percent;

        // Other Costs
        data.rename_dungeon_gem_cost = rename_dungeon_gem_cost;
        data.guild_creation_gem_cost = guild_creation_gem_cost;
    }
}
