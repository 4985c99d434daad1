// Stands in for the game's server: the console program. Settings: see Settings.cs
// (e.g. `dotnet run --project stubs/GameServer -- --http-port 8080 --save-dir /tmp/saves`).
// Runs until the process is stopped (Ctrl-C or a signal).
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            Server server = new Server(Settings.FromArgs(args));
            server.Start();
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
