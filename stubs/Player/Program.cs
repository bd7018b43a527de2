// Part of the host (stands for the Unity player, which is not rebuilt): starts the game-server stand-in,
// loads the Title scene headless, runs frames and takes typed commands from standard input, one a line:
//   tick N | tree [path] | click PATH | hold PATH | call PATH Component.Method [arg] | type PATH TEXT | toggle PATH | scene NAME | quit
// Settings: GAME_SERVER_URL (if set, no server stand-in is started), PLAYER_DATA (persistentDataPath, default ./playerdata),
// PLAYER_SCENE (a scene played on its own with DummyDataLoader's data instead of Title; no server stand-in is started).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			GameServer.Server server = null;
			string scene = Environment.GetEnvironmentVariable("PLAYER_SCENE");
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")) && string.IsNullOrEmpty(scene))
			{
				server = GameServer.Server.Start();
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
			}
			Console.WriteLine("game server: " + Environment.GetEnvironmentVariable("GAME_SERVER_URL"));

			Setup(Environment.GetEnvironmentVariable("PLAYER_DATA") ?? "playerdata");
			if (!string.IsNullOrEmpty(scene)) SceneTable.PlayOnItsOwn(scene);
			Application.LoadLevel(string.IsNullOrEmpty(scene) ? "Title" : scene);
			EngineHost.Frame();

			var commands = new Commands();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (line == "quit") break;
				try
				{
					commands.Run(line);
				}
				catch (Exception e)
				{
					while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
					Console.WriteLine("error: " + e.Message);
				}
				Console.Out.Flush();
			}
			if (server != null) server.Dispose();
			return 0;
		}

		// the host's part before the first scene: persistentDataPath, the project's Resources folders, the scene table
		public static void Setup(string dataPath)
		{
			EngineHost.DataPath = Path.GetFullPath(dataPath);
			string root = FindProjectRoot();
			if (root != null)
			{
				foreach (string top in new[] { "001_Assets", "002_live2d" })
				{
					string dir = Path.Combine(root, top);
					if (!Directory.Exists(dir)) continue;
					foreach (string resources in Directory.GetDirectories(dir, "Resources", SearchOption.AllDirectories))
					{
						if (!EngineHost.ResourceRoots.Contains(resources)) EngineHost.ResourceRoots.Add(resources);
					}
				}
			}

			SceneTable.Register();
		}

		// the folder that holds Assembly-CSharp.csproj, from the working directory or the program's own
		private static string FindProjectRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					if (File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj"))) return dir.FullName;
				}
			}
			return null;
		}
	}
}
