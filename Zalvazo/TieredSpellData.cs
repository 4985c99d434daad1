/*
 * Describes a researchable spell: its research cost, audio and camera settings, unlock
 * requirements and one SpellData per tier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class TieredSpellData
{
    public string spell_name;
	public uint research_gold_cost;
	public uint research_stone_cost;
	public uint research_combat_points_cost;
	public uint research_time_m;
	public float time_scale;
	public float camera_zoom_height;
	public float camera_zoom_rate;
	public int ambient_color;
	public string cast_audio;
	public string finish_audio;
	public string research_begin_audio;
	public string research_end_audio;
	public string upgraded_audio;
	public Dictionary<string, CameraShakeData> camera_shakes;
    public Dictionary<string, string> ui_data = new Dictionary<string, string>();
    public Dictionary<string, string> unlock_ui_data = new Dictionary<string, string>();
    public List<SpellData> tiers = new List<SpellData>();
	public RequirementsData requirements = new RequirementsData();

	/// <summary>
	/// Negative tiers read as tier 0 and tiers past the end read as the last one; e.g. with 3
	/// tiers, GetTier(5) returns tiers[2]. At least one tier must exist.
	/// </summary>
	public SpellData GetTier(int tier)
	{
		tier = Mathf.Max(0, tier);
		if (tier < tiers.Count)
		{
			return tiers[tier];
		}

		return tiers[tiers.Count - 1];
	}

	public int MaxTier
	{
		get
		{
			return tiers.Count - 1;
		}
	}

	/// <summary>
	/// Research is possible only for a spell the current player doesn't know, whose requirements
	/// are met, while no spell is being researched.
	/// </summary>
	public bool CanResearch()
	{
		bool isKnown = GameManager.CurrentPlayer.SpellKnown(spell_name);
		bool reqsMet = requirements.MeetsRequirements(GameManager.CurrentPlayer);
		bool capacityOpen = string.IsNullOrEmpty(GameManager.CurrentPlayer.research_spell);

		return (!isKnown) && (reqsMet) && (capacityOpen);
	}

	public Currency GetResearchCost()
	{
		// Only the first nonzero cost counts, checked in the order gold, stone, combat points;
		// e.g. gold 0 and stone 500 costs 500 stone, and with all three at zero a default Currency
		// is returned.
		if(research_gold_cost > 0)
		{
			return new Currency(research_gold_cost, ResourceMeter.Resource.Gold);
		}
		else if(research_stone_cost > 0)
		{
			return new Currency(research_stone_cost, ResourceMeter.Resource.Stone);
		}
		else if(research_combat_points_cost > 0)
		{
			return new Currency(research_combat_points_cost, ResourceMeter.Resource.Battle);
		}

		return new Currency();
	}
}
