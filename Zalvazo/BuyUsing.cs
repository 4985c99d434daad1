/// <summary>
/// The currency a combat purchase is paid with, as sent in CombatCaptureImmortal.currency_type.
/// </summary>
public enum BuyUsing
{
    GEMS = 0,
    GOLD = 1,
}
