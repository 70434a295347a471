using System;

// The start: loads the level, then plays it from the commands read on standard input until it ends.
Commands commands = new Commands(Console.Out);
Level.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    commands.Run(line);
}
