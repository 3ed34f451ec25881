// The start: loads the scene named on the command line (Menu when none is), then carries out the
// commands read from standard input, one a line, until the input ends.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Menu");
        for (string line; (line = Console.ReadLine()) != null;) Host.Run(line);
    }
}
