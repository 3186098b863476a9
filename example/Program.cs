// The start: does Unity's part for the game's scripts. It registers the scenes, loads the first
// one (BootManager's) and runs host commands, one a line, from the file named on the command line
// or else from standard input, until quit or the end of the input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = Console.In;
        if (args.Length > 0)
        {
            if (!File.Exists(args[0]))
            {
                Console.Error.WriteLine("No such command file: " + args[0]);
                return 1;
            }
            input = new StreamReader(args[0]);
        }
        Scenes.Register();
        Host host = new Host(Console.Out);
        host.LoadFirstScene();
        string line;
        while (!host.Done && (line = input.ReadLine()) != null)
        {
            host.Execute(line);
        }
        return 0;
    }
}
