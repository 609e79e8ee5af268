// The Player: the console program that plays Unity's part for the game's scripts (a stand-in for
// Unity's player, not the engine). It builds the scenes in code, runs the frames and takes typed clicks.
//
//   dotnet run --project stubs/Player [-- SCENE] [--seed N] [--debug]
//
// --debug turns on the main scene's debug switches (inspector values, off by default).
// PlayerPrefs are kept in the file named by the environment variable PLAYER_PREFS
// (default: playerprefs.txt in the current folder).
using System;

namespace Player
{
	static class Program
	{
		const string Help =
@"Commands, one a line (the screen is shown after each):
  wait [S]     run S seconds of game time (default 1)
  click TEXT   hover and click the button whose label starts with (or holds) TEXT, or the debug
               button/toggle, or the object named TEXT with a collider (left mouse button)
  hover TEXT   hover that button
  key          press a key for one frame
  rclick       press the right mouse button for one frame
  slide V      move the volume slider to V (0..1)
  show         show the screen
  quit";

		static int Main(string[] args)
		{
			string scene = "title";
			int seed = Environment.TickCount;
			bool debug = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else if (args[i] == "--debug") debug = true;
				else scene = args[i];
			}
			var session = new Session(seed, Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.txt", debug);
			session.Echo = Console.WriteLine;
			Console.WriteLine(Help);
			session.Start(scene);
			Console.WriteLine(session.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!session.Command(line, Console.WriteLine)) break;
			}
			return 0;
		}
	}
}
