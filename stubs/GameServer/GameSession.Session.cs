// Stands in for the game's server: the session's own checks. An account the operator has barred in
// its record ("banned": true, or "suspended_until": a time in ms) is dropped as soon as it connects
// to the game port, with the reason (and the suspension's end) that the client's error screens show.
using dkprotocol;

namespace GameServer
{
    partial class GameSession
    {
        /// <summary>Sends ClientDropped and returns true when the account may not play now.</summary>
        bool DropIfBarred()
        {
            long suspendedUntil = (long?)m_account.Record["suspended_until"] ?? 0;
            bool banned = (bool?)m_account.Record["banned"] == true;
            if (!banned && suspendedUntil <= Server.NowMs())
                return false;
            ClientDropped dropped = new ClientDropped();
            dropped.drop_reason = banned ? ClientDropped.DropReason.BANNED : ClientDropped.DropReason.SUSPENDED;
            dropped.account_id = m_account.AccountId;
            if (!banned)
                dropped.suspension_end_time = suspendedUntil;
            Send(MessageType.MsgType_ClientDropped, dropped);
            return true;
        }
    }
}
