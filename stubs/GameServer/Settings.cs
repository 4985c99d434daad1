// Stands in for the game's server: its settings, each from the command line (--name value) or
// else from the environment (GAMESERVER_NAME), else the default shown.
using System;
using System.IO;
using System.Net;

namespace GameServer
{
    public class Settings
    {
        /// <summary>--http-port / GAMESERVER_HTTP_PORT: the manifest over HTTP, also as a proxy target.</summary>
        public int HttpPort = 8080;
        /// <summary>--login-port / GAMESERVER_LOGIN_PORT: the client dials 9333 on the manifest's connection url.</summary>
        public int LoginPort = 9333;
        /// <summary>--game-port / GAMESERVER_GAME_PORT: the game port ClientLoginResult points at.</summary>
        public int GamePort = 9334;
        /// <summary>--host / GAMESERVER_HOST: the address handed to the client for the game port.</summary>
        public string Host = IPAddress.Loopback.ToString();
        /// <summary>--data-dir / GAMESERVER_DATA_DIR: the game data (full data set, manifest, starting dungeon).</summary>
        public string DataDir = Path.Combine(AppContext.BaseDirectory, "data");
        /// <summary>--save-dir / GAMESERVER_SAVE_DIR: one record per account, kept between runs.</summary>
        public string SaveDir = Path.Combine(Environment.CurrentDirectory, "server-saves");
        /// <summary>--client-version / GAMESERVER_CLIENT_VERSION: the client_version the login accepts
        /// ("major.minor.revision"); any other gets the update-required answer.</summary>
        public string ClientVersion = "0.0.0";
        /// <summary>--log / GAMESERVER_LOG: 1 writes one line per message to standard output.</summary>
        public bool Log = true;
        /// <summary>--max-players / GAMESERVER_MAX_PLAYERS: players connected at once before the login answers
        /// that the server is full (0: no limit).</summary>
        public int MaxPlayers = 0;
        /// <summary>--tutorial / GAMESERVER_TUTORIAL: 1 starts each new account at the first-time tutorial's first
        /// step (its scout raid, then the guided steps); 0 (the default) starts it with the tutorial done.</summary>
        public bool Tutorial = false;

        public static Settings FromArgs(string[] args)
        {
            Settings s = new Settings();
            s.HttpPort = int.Parse(Get(args, "http-port", s.HttpPort.ToString()));
            s.LoginPort = int.Parse(Get(args, "login-port", s.LoginPort.ToString()));
            s.GamePort = int.Parse(Get(args, "game-port", s.GamePort.ToString()));
            s.Host = Get(args, "host", s.Host);
            s.DataDir = Get(args, "data-dir", s.DataDir);
            s.SaveDir = Get(args, "save-dir", s.SaveDir);
            s.ClientVersion = Get(args, "client-version", s.ClientVersion);
            s.Log = Get(args, "log", s.Log ? "1" : "0") != "0";
            s.MaxPlayers = int.Parse(Get(args, "max-players", s.MaxPlayers.ToString()));
            s.Tutorial = Get(args, "tutorial", "0") != "0";
            return s;
        }

        static string Get(string[] args, string name, string fallback)
        {
            for (int i = 0; i + 1 < args.Length; ++i)
            {
                if (args[i] == "--" + name)
                    return args[i + 1];
            }
            string env = Environment.GetEnvironmentVariable("GAMESERVER_" + name.Replace('-', '_').ToUpperInvariant());
            return string.IsNullOrEmpty(env) ? fallback : env;
        }
    }
}
