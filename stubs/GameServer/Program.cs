// Stand-in for the game's server, started on its own: GameServer [--state FILE] [--port N] [--mail FILE] [--notice TEXT]
using System;
using System.Threading;

namespace AlsaVo.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int first = args.Length >= 2 && args[0] == "--state" ? 2 : 0;
            var server = new GameServer(first == 2 ? args[1] : null);
            int port = 0;
            for (int i = first; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--mail": server.AddMailFile(args[i + 1]); break;
                    case "--notice": server.UrgentNotice = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return;
                }
            }
            Console.WriteLine(server.Start(port));
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            server.Stop();
        }
    }
}
