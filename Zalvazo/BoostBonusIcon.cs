/// <summary>
/// Icon kinds for boost bonuses, with explicit values 0 to 6.
/// </summary>
public enum BoostBonusIcon
{   
    Hp = 0,
    Damage = 1,
    Gold = 2,
    Stone = 3,
    Mana = 4,
    Gems = 5,
    CombatPoints = 6,
}
