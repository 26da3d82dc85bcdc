// Starts the game as Unity does on the phone (see Game): one command a line on standard input.
using System;

Game game = new Game();
string line;
while ((line = Console.ReadLine()) != null)
{
	if (Console.IsInputRedirected)
	{
		Console.WriteLine("> " + line);
	}
	game.Run(line);
}
