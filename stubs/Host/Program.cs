// Starts the game and reads one command a line from standard input (see README.md).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        int? seed = null;
        int at = Array.IndexOf(args, "--seed");
        if (at >= 0 && at + 1 < args.Length) seed = int.Parse(args[at + 1]);
        GameHost host = GameHost.Start(seed: seed);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!host.Execute(line)) break;
        return 0;
    }
}
