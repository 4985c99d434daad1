// The host: stands in for the Unity engine's player program. It starts the game server's stand-in
// (in this process), says what each scene holds (Scenes.cs), loads TitleScreen, runs the frame loop
// and is the user's input and screen (Commands.cs).
//
//   dotnet run --project host [-- options]
//     --no-server            do not start the server stand-in (use one already running)
//     --run "cmd; cmd; ..."  commands to run first (see Commands.cs), then those of --script, then standard input
//     --script FILE          commands from a file, one a line
//     --fps N                frames a second (30)
//     --screen WxH           the screen size the UI lays out for (1280x800)
//   The server stand-in's own settings (--http-port, --login-port, --game-port, --save-dir, --log 0, ...)
//   are passed on to it. Unless http_proxy is already set, it is pointed at the stand-in's HTTP port,
//   so the client's fixed manifest URL is answered there.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			bool startServer = true;
			int fps = 30;
			List<string> commands = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
				case "--no-server": startServer = false; break;
				case "--run": commands.AddRange(next.Split(';')); i++; break;
				case "--script": commands.AddRange(File.ReadAllLines(next)); i++; break;
				case "--fps": fps = int.Parse(next); i++; break;
				case "--screen":
					string[] size = next.Split('x');
					EngineHost.SetScreenSize(int.Parse(size[0]), int.Parse(size[1]));
					i++;
					break;
				}
			}

			GameServer.Server server = null;
			if (startServer)
			{
				GameServer.Settings settings = GameServer.Settings.FromArgs(args);
				server = new GameServer.Server(settings);
				server.Start();
				if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY")))
					Environment.SetEnvironmentVariable("http_proxy", "http://" + settings.Host + ":" + settings.HttpPort);
			}
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY")))
				Console.Error.WriteLine("host: http_proxy is not set, so the manifest is asked for at its fixed address");

			Commands input = new Commands();
			foreach (string c in commands) input.Enqueue(c);
			input.ReadStandardInput();

			Scenes.RegisterAll();
			EngineHost.LoadSceneNow("TitleScreen");

			Stopwatch clock = Stopwatch.StartNew();
			double frameSeconds = 1.0 / fps;
			double nextFrame = 0;
			while (!input.QuitRequested)
			{
				input.RunDue(clock.Elapsed.TotalSeconds);
				if (input.QuitRequested) break;
				try
				{
					EngineHost.Frame();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("host: frame " + Time.frameCount + " ended by " + e);
				}
				nextFrame += frameSeconds;
				double wait = nextFrame - clock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				else nextFrame = clock.Elapsed.TotalSeconds;
			}

			Application.Quit();
			if (server != null) server.Stop();
			return 0;
		}
	}
}
