using System;
using System.IO;

namespace Player
{
	/// <summary>
	/// Starts the game and reads commands on standard input, one a line; prints the screen after
	/// each. The saved data (prefs, game.db) go to the folder of --data DIR, else of GAME_DATA_DIR,
	/// else a folder under the user's local application data.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data") dataDir = args[i + 1];
			}
			if (string.IsNullOrEmpty(dataDir))
			{
				dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "knife-game");
			}
			Directory.CreateDirectory(dataDir);

			GamePlayer player = new GamePlayer();
			player.Start(dataDir);
			player.RunUntil("LoadingState", 10f);
			Console.Write(player.Screen());
			player.RunUntil("MainState", 120f);
			Console.Write(player.Screen());

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line.Trim());
				string error;
				bool goOn;
				try
				{
					goOn = player.Command(line, out error);
				}
				catch (FormatException e)
				{
					goOn = true;
					error = e.Message;
				}
				if (error != null) Console.WriteLine("! " + error);
				if (!goOn) break;
				Console.Write(player.Screen());
			}
			return 0;
		}
	}
}
