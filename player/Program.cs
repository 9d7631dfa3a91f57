// Command line of the player: dotnet run --project player -- [--data DIR] [--commands FILE] [--scene NAME] [COMMAND ...]
// Commands come from the file, else from the arguments (each argument one command), else from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GamePlayer
{
    /// <summary>
    /// Parses the command line into a data folder, a commands file, a starting scene and loose
    /// commands. It then starts a Player and feeds it lines from the file, else from the loose
    /// arguments, else from standard input, and stops it even when running throws.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = "data";
            string commandFile = null;
            string scene = Scenes.Title;
            var commands = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                // An option with no value after it falls through to the last branch, so a trailing
                // "--data" is taken as a command.
                if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
                else if (args[i] == "--commands" && i + 1 < args.Length) commandFile = args[++i];
                else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else if (args[i] == "--help" || args[i] == "-h")
                {
                    Console.WriteLine("usage: player [--data DIR] [--commands FILE] [--scene Title|AlsaVoDemo] [COMMAND ...]");
                    Console.WriteLine("commands: click Type.Method [arg] | click NAME | click Type#n | key Escape | drag FROM TO | wait SECONDS | press LABEL | show | quit");
                    return 0;
                }
                else commands.Add(args[i]);
            }

            var player = new Player();
            try
            {
                player.Start(dataDir, scene);
                // Both File.ReadLines and ReadStdin are lazy, so each line is read only when Run
                // reaches it, and a quit stops the reading.
                IEnumerable<string> lines = commandFile != null ? File.ReadLines(commandFile)
                    : commands.Count > 0 ? commands
                    : ReadStdin();
                player.Run(lines);
            }
            finally
            {
                player.Stop();
            }
            return 0;
        }

        static IEnumerable<string> ReadStdin()
        {
            string line;
            while ((line = Console.ReadLine()) != null) yield return line;
        }
    }
}
