using System;
using System.IO;
using UnityEngine.Headless;

namespace Host
{
    /// <summary>
    /// The start: `dotnet run --project host [-- --data DIR --seed N --scene NAME]`. Starts the loopback stand-in
    /// server and the game, then runs the commands read from standard input, one a line (EOF quits).
    /// </summary>
    public static class Program
    {
        /// <summary>Entry point.</summary>
        public static int Main(string[] args)
        {
            string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "save");
            int seed = 1;
            string scene = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") dataDir = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
                else if (args[i] == "--scene") scene = args[i + 1];
                else { Console.Error.WriteLine("usage: host [--data DIR] [--seed N] [--scene NAME]"); return 2; }
            }
            GameServer.Start();
            try
            {
                GameHost game = new GameHost(dataDir, seed, Console.Out, scene);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    Console.WriteLine("> " + line);
                    if (!game.Run(line)) return 0;
                }
                game.Run("quit");
                return 0;
            }
            finally
            {
                GameServer.Stop();
            }
        }
    }
}
