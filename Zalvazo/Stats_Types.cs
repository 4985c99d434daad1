using UnityEngine;

public class CreatureStats : Stats
{
	public int HitPoints;
	public int MaxHitPoints;
	public int MovementUnitsPerSecond = 100;
	public int AttackSpeedModifier = 100; // This is a percentage and is modified any time the time between attacks changes (e.g. when slowed).
	public int AttackDamageModifier = 100; // This is a percentage and is modified any time damage is modified (e.g. when slowed).
	public int GlobalCooldown;

	protected override void ApplyBaseStats(Stats baseStats, bool retainValues)
	{
		CreatureStats creatureStats = (CreatureStats)baseStats;

		if (retainValues)
		{
			// We need to rescale the HP based on the new max (e.g. a 1000/2000 HP structure will now be a 1000/4000 HP structure if upgraded).
			float hpRatio = MaxHitPoints != 0 ? (float)HitPoints / MaxHitPoints : 0;
			// Keeps the same HP fraction, e.g. 1000/2000 moved to a new max of 4000 gives 2000. A
			// max of zero gives zero HP.
			HitPoints = Mathf.Clamp(Mathf.RoundToInt(hpRatio * creatureStats.MaxHitPoints), 0, creatureStats.MaxHitPoints);
		}
		else
		{
			// A fresh base sets the unit to full health.
			HitPoints = creatureStats.MaxHitPoints;
		}

		MaxHitPoints = creatureStats.MaxHitPoints;
		MovementUnitsPerSecond = creatureStats.MovementUnitsPerSecond;
		AttackSpeedModifier = creatureStats.AttackSpeedModifier;
		AttackDamageModifier = creatureStats.AttackDamageModifier;
	}
}

public class BuildingStats : Stats
{
	public int HitPoints;
	public int MaxHitPoints;

	protected override void ApplyBaseStats(Stats baseStats, bool retainValues)
	{
		BuildingStats building = (BuildingStats)baseStats;

		if (retainValues)
		{
			// We need to rescale the HP based on the new max (e.g. a 1000/2000 HP structure will now be a 1000/4000 HP structure if upgraded).
			float hpRatio = MaxHitPoints != 0 ? (float)HitPoints / MaxHitPoints : 0;
			// Same ratio rule as for creatures, e.g. 500/1000 moved to a new max of 1500 gives
			// 750.
			HitPoints = Mathf.Clamp(Mathf.RoundToInt(hpRatio * building.MaxHitPoints), 0, building.MaxHitPoints);
		}
		else
		{
			HitPoints = building.MaxHitPoints;
		}

		MaxHitPoints = building.MaxHitPoints;
	}
}
