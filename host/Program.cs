// Starts the game: scene 0, then one command a line from standard input until quit or its end.
using System;
using Host;

int seed = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int fixedSeed) ? fixedSeed : Environment.TickCount;
GameHost.Boot(seed);
string line;
while ((line = Console.ReadLine()) != null && GameHost.Execute(line)) { }
