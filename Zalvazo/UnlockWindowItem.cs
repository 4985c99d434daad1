/*
 * Fills one unlock-window row from an untyped unlock payload. SetData tests whether the object is
 * tiered building, creature or spell data, then sets the icon, localized name and gold/stone cost
 * from it. Only buildings also show their current count against the cap and their footprint size;
 * the other two kinds hide those widgets. The row's panel starts fully transparent, and
 * OnFadeOutFinished removes the whole row object.
 */
using System;
using UnityEngine;

public class UnlockWindowItem : MonoBehaviour
{
    public UILabel Name = null;
    public UISprite Icon = null;
    public UISprite Background = null;
    public Transform CostsTransform = null;
    public UISprite CostBackground = null;
    public UILabel GoldCost = null;
    public UISprite GoldIcon = null;
    public UILabel StoneCost = null;
    public UISprite StoneIcon = null;
    public UILabel BuildingFootprint = null;
    public UISprite BuildingFootprintIcon = null;
    public UILabel BuildingCapacity = null;
    public UISprite BuildingCapacityIcon = null;

    private UIPanel m_panel = null;
    
    void Start()
    {
        m_panel = GetComponent<UIPanel>();
        // The row is invisible until its panel alpha is raised.
        m_panel.alpha = 0.0f;
    }

    /// <summary>
    /// tier is a zero-based index passed to GetTier. Spells ignore it, and a payload of any other
    /// type leaves the row unchanged.
    /// </summary>
    public void SetData(object data, int tier)
    {
        if(data is TieredBuildingData)
        {
            TieredBuildingData building = (TieredBuildingData)data;
            BuildingData tierData = building.GetTier(tier);

            SetIcon(DkUtil.GetBuildingSpriteName(building.building_name));
            string buildingName = StringTables.Building["BUILDING_" + building.building_name.ToUpper()];
            // The title shows tier+1, so tier index 0 reads as level 1.
            SetName(StringTables.Ui["TITLE_LEVEL", buildingName, tier+1]);

            SetCost(tierData.gold_cost, tierData.stone_cost);

            // Turn on the capacity icon
            BuildingCapacityIcon.gameObject.SetActive(true);
            BuildingCapacity.gameObject.SetActive(true);
            // The capacity text pairs the number of buildings of this type already in the dungeon
            // with the dungeon's cap for it. For example, 2 built and a cap of 3 fill
            // FORMAT_CAPACITY with 2 and 3.
            int existingBuildingCount = GameManager.DungeonData.GetBuildingsByType(building.building_name).Count;
            int existingBuildingCap = (int)GameManager.DungeonData.GetBuildingCap(building.building_name);
            SetBuildingCapacity(existingBuildingCount, existingBuildingCap);

            // Turn on the footprint icon
            BuildingFootprintIcon.gameObject.SetActive(true);
            BuildingFootprint.gameObject.SetActive(true);
            // The footprint comes from the tiered data as a whole, so it is the same for every
            // tier.
            SetBuildingFootprint(building.size_x, building.size_y);
        }
        else if (data is TieredCreatureData)
        {
            TieredCreatureData creature = (TieredCreatureData)data;
            CreatureData tierData = creature.GetTier(tier);

            SetIcon(DkUtil.GetCreatureSpriteName(creature.unit_name)); 
            SetName(StringTables.Creature["CREATURE_" + creature.unit_name.ToUpper()]);
            SetCost(tierData.gold_cost, tierData.stone_cost);

            // Footprints / Capacity aren't meaningful in this situation
            BuildingCapacityIcon.gameObject.SetActive(false);
            BuildingCapacity.gameObject.SetActive(false);
            BuildingFootprintIcon.gameObject.SetActive(false);
            BuildingFootprint.gameObject.SetActive(false);
        }
        else if (data is TieredSpellData)
        {
            TieredSpellData spell = (TieredSpellData)data;

            // The spell icon name is built from the lowercased spell name, and the cost shown is
            // the research cost rather than any tier cost.
            SetIcon("icon_spell_" + spell.spell_name.ToLower());
            SetName(StringTables.Spell["SPELL_" + spell.spell_name.ToUpper()]);
            SetCost(spell.research_gold_cost, spell.research_stone_cost);
            
            // Footprints / Capacity aren't meaningful in this situation
            BuildingCapacityIcon.gameObject.SetActive(false);
            BuildingCapacity.gameObject.SetActive(false);
            BuildingFootprintIcon.gameObject.SetActive(false);
            BuildingFootprint.gameObject.SetActive(false);
        }
    }

    private void OnFadeOutFinished()
    {
        Destroy(gameObject);
    }

    void SetIcon(string sprite)
    {
        if(Icon != null)
        {
            Icon.spriteName = sprite;
            // Resizes the sprite to its native size, since sprites swapped in here may differ in
            // size.
            Icon.MakePixelPerfect();
        }
    }

    private void SetName(string name)
    {
        if(Name != null)
        {
            Name.text = name;
        }
    }

    private void SetCost(uint goldCost, uint stoneCost)
    {
        // Shared by both currencies. A zero cost hides both the amount label and its icon, so a
        // building costing only gold shows no stone entry.
        Action<uint, UILabel, UISprite> updateCost = delegate(uint cost, UILabel label, UISprite sprite)
        {
            bool isValid = cost != 0;

            if (label != null)
            {
                label.gameObject.SetActive(isValid);
                if (isValid)
                {
                    label.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", cost];
                }
            }
            if (sprite != null)
            {
                sprite.gameObject.SetActive(isValid);
            }
        };

        updateCost(goldCost, GoldCost, GoldIcon);
        updateCost(stoneCost, StoneCost, StoneIcon);
    }

    private void SetBuildingFootprint(int x, int y)
    {
        if(BuildingFootprint != null)
        {
            BuildingFootprint.text = StringTables.Building["FORMAT_FOOTPRINT", x, y];
        }
    }

    private void SetBuildingCapacity(int cap, int max)
    {
        if(BuildingCapacity != null)
        {
            BuildingCapacity.text = StringTables.Building["FORMAT_CAPACITY", cap, max];
        }
    }
}
