/// <summary>
/// Why a login was refused, as LoginState reports it to LoadingScreen.HandleDisconnect. The values
/// start at 100 so they never equal a ClientNet.LoginState value, which NetworkController passes to
/// the same parameter.
/// </summary>
public enum DropLoginReason
{
    DropLoginReason_Unknown = 100,
    DropLoginReason_InvalidAuth,
    DropLoginReason_NoUEP,
    DropLoginReason_MaxPopulation,
    DropLoginReason_NoLAS,
    DropLoginReason_LASQueueFull,
    DropLoginReason_AlreadyAnotherConnection,
}
