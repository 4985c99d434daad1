// Stands in for the game's server: the login port. After the seed exchange it answers ClientLogin
// with ClientLoginResult: a one-time token, this server's game port and the account id, or a
// refusal (wrong client version, no device id, a banned account).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using dkprotocol;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    /// <summary>
    /// Start opens the login-port listeners through Server.Listen, and each accepted connection
    /// runs AcceptOne on its own thread: it finishes the seed exchange, answers each ClientLogin
    /// with the result of Login and skips every other message type until Receive gives null. Login
    /// finds or creates the account, then checks the player count, and on success records a random
    /// 64-bit token with the server for the game port.
    /// </summary>
    class LoginService
    {
        readonly Server m_server;
        readonly List<TcpListener> m_listeners = new List<TcpListener>();

        public LoginService(Server server)
        {
            m_server = server;
        }

        public void Start()
        {
            m_listeners.AddRange(Server.Listen(m_server.Settings.Host, m_server.Settings.LoginPort, AcceptOne, "login"));
        }

        public void Stop()
        {
            foreach (TcpListener l in m_listeners)
                l.Stop();
        }

        void AcceptOne(TcpClient client)
        {
            using (ServerConnection conn = new ServerConnection(client))
            {
                try
                {
                    conn.AcceptEncryptStart();
                    Message msg;
                    while ((msg = conn.Receive()) != null)
                    {
                        if (msg.Type != (ushort)MessageType.MsgType_ClientLogin)
                            continue;
                        ClientLogin login = Wire.Unpack<ClientLogin>(msg);
                        ClientLoginResult result = Login(login);
                        m_server.Log("login {0} v{1} -> {2} account {3}", login.device_id, login.client_version, result.login_result, result.account_id);
                        conn.Send(MessageType.MsgType_ClientLoginResult, Wire.Pack(result));
                    }
                }
                catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException)
                {
                }
                catch (Exception e)
                {
                    m_server.Log("login connection ended by error: {0}", e);
                }
            }
        }

        ClientLoginResult Login(ClientLogin login)
        {
            ClientLoginResult result = new ClientLoginResult();
            if (login.client_version != m_server.Settings.ClientVersion)
            {
                result.login_result = ClientLoginResult.LoginResult.BAD_CLIENT_VERSION;
                return result;
            }
            if (string.IsNullOrEmpty(login.device_id))
            {
                result.login_result = ClientLoginResult.LoginResult.EMPTY_DEVICE_ID;
                return result;
            }

            string platformId = login.googleplay_idSpecified ? login.googleplay_id
                              : login.amazongamecircle_idSpecified ? login.amazongamecircle_id : null;
            Account account = m_server.Accounts.FindOrCreate(login.device_id, login.new_device_idSpecified ? login.new_device_id : null,
                                                             platformId, Server.NowMs());
            if (m_server.Settings.MaxPlayers > 0 && m_server.Players >= m_server.Settings.MaxPlayers)
            {
                result.login_result = ClientLoginResult.LoginResult.MAX_POPULATION;
                return result;
            }
            // A banned or suspended account is dropped with its reason on the game port (GameSession.Session.cs).

            byte[] tokenBytes = RandomNumberGenerator.GetBytes(8);
            ulong token = BitConverter.ToUInt64(tokenBytes, 0);
            m_server.IssueToken(token, account.AccountId);

            result.login_result = ClientLoginResult.LoginResult.SUCCESS;
            result.uep_token = token;
            result.uep_host_address = m_server.Settings.Host;
            result.uep_host_port = (uint)m_server.Settings.GamePort;
            result.account_id = account.AccountId;
            return result;
        }
    }
}
