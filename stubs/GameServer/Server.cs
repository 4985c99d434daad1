// Stands in for the game's server: ties its parts together (manifest over HTTP, the login port,
// the game port, the data set and the account records). Start() returns once every port listens,
// so a test can run it in-process; Stop() closes the ports.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        public readonly Settings Settings;
        public readonly GameDataSet Data;
        public readonly AccountStore Accounts;
        readonly Dictionary<ulong, ulong> m_tokens = new Dictionary<ulong, ulong>();
        ManifestHttp m_http;
        LoginService m_login;
        GameService m_game;

        public Server(Settings settings)
        {
            Settings = settings;
            Data = new GameDataSet(settings.DataDir);
            if (settings.Tutorial)
                GameSession.StartAtTutorial(Data.StartingPlayer);
            Accounts = new AccountStore(settings.SaveDir, Data);
        }

        public void Start()
        {
            m_http = new ManifestHttp(Settings, Data);
            m_http.Start();
            m_login = new LoginService(this);
            m_login.Start();
            m_game = new GameService(this);
            m_game.Start();
            Log("listening: http {0}, login {1}, game {2}; data {3}; saves {4}", Settings.HttpPort, Settings.LoginPort,
                Settings.GamePort, Settings.DataDir, Settings.SaveDir);
        }

        public void Stop()
        {
            m_http.Stop();
            m_login.Stop();
            m_game.Stop();
        }

        /// <summary>Players connected to the game port now.</summary>
        public int Players { get { return m_game.Players; } }

        public void IssueToken(ulong token, ulong accountId)
        {
            lock (m_tokens)
                m_tokens[token] = accountId;
        }

        /// <summary>A token is good for one game-port connection.</summary>
        public Account RedeemToken(ulong token)
        {
            ulong accountId;
            lock (m_tokens)
            {
                if (!m_tokens.TryGetValue(token, out accountId))
                    return null;
                m_tokens.Remove(token);
            }
            return Accounts.Get(accountId);
        }

        public void Log(string format, params object[] args)
        {
            if (Settings.Log)
                Console.WriteLine(format, args);
        }

        public static long NowMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>Listens on the host setting's address, or on the loopback addresses (IPv4, and IPv6 where the machine has it) by default.</summary>
        public static List<TcpListener> Listen(string host, int port, Action<TcpClient> serve, string name)
        {
            List<TcpListener> listeners = new List<TcpListener>();
            IPAddress own;
            if (!IPAddress.TryParse(host, out own))
                own = IPAddress.Loopback;
            foreach (IPAddress address in own.Equals(IPAddress.Loopback) ? new[] { IPAddress.Loopback, IPAddress.IPv6Loopback } : new[] { own })
            {
                TcpListener listener = new TcpListener(address, port);
                try { listener.Start(); }
                catch (SocketException) when (address.Equals(IPAddress.IPv6Loopback)) { continue; }
                listeners.Add(listener);
                Thread t = new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client;
                        try { client = listener.AcceptTcpClient(); }
                        catch (SocketException) { return; }
                        catch (ObjectDisposedException) { return; }
                        Thread worker = new Thread(() => serve(client)) { IsBackground = true, Name = name };
                        worker.Start();
                    }
                }) { IsBackground = true, Name = name + "-accept" };
                t.Start();
            }
            return listeners;
        }
    }
}
