// The start: a console program that plays the Unity player's part. It builds the first scene,
// runs frames and reads the player's typed commands from standard input (see README).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost host = new GameHost(Console.Out);
		host.Boot();
		string line;
		while (!host.Finished && (line = Console.ReadLine()) != null)
			host.Execute(line);
		return 0;
	}
}
