/// <summary>
/// The login error codes LoadingScreen.HandleDisconnect gives their own dialogs.
/// </summary>
public static class LoginError
{
    public static class ErrorCodes
    {
        /// <summary>No game server could take the account, usually because its last session is
        /// still held; retried silently a few times.</summary>
        public const int GAME_SERVER_UNAVAILABLE = (int)DropLoginReason.DropLoginReason_NoUEP;
        /// <summary>The game servers are at their population limit.</summary>
        public const int GAME_SERVER_FULL = (int)DropLoginReason.DropLoginReason_MaxPopulation;
    }
}
