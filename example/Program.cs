// The example does Unity's part for the game's scripts: it builds each scene's objects (Scenes),
// loads the first scene, runs the frames and takes typed lines as a person's taps and flicks.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Player.Start(args.Length > 0 ? args[0] : "home");
		Console.WriteLine(Player.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Player.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e);
			}
			Console.WriteLine(Player.Screen());
		}
	}
}
