// Stand-in for the game's server process: starts GameServer (game server and resource host) and
// pumps its main thread. Options: --port (20001), --http-port (20002), --players N (2),
// --levels N (4), --res DIR (default: the nearest res/ above the program). Standard input takes
// "kick USERID" and "quit".
using System;
using System.IO;
using System.Threading;
using ETModel;

namespace Server
{
    public static class Program
    {
        public static string FindRes()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string res = Path.Combine(dir.FullName, "res");
                if (Directory.Exists(res))
                {
                    return res;
                }
            }
            return null;
        }

        public static int Main(string[] args)
        {
            int port = 20001, httpPort = 20002, players = 2, levels = 4;
            string res = null;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException($"{args[i]} needs a value");
                    switch (args[i])
                    {
                        case "--port": port = int.Parse(value); break;
                        case "--http-port": httpPort = int.Parse(value); break;
                        case "--players": players = int.Parse(value); break;
                        case "--levels": levels = int.Parse(value); break;
                        case "--res": res = value; break;
                        default: throw new ArgumentException($"unknown option {args[i]}");
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{e.Message}\nusage: Server [--port N] [--http-port N] [--players N] [--levels N] [--res DIR]");
                return 2;
            }
            res ??= FindRes();
            if (res == null || !Directory.Exists(res))
            {
                Console.Error.WriteLine("res folder not found; give --res DIR");
                return 2;
            }

            OneThreadSynchronizationContext context = OneThreadSynchronizationContext.Instance;
            SynchronizationContext.SetSynchronizationContext(context);
            GameServer server = new GameServer();
            (int Port, int HttpPort) bound;
            try
            {
                bound = server.Start(port, httpPort, players, levels, res);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                Console.Error.WriteLine($"cannot listen on 127.0.0.1:{port} / {httpPort}: {e.Message}");
                return 1;
            }
            GameServer.Log($"ready: game 127.0.0.1:{bound.Port}, resources http://127.0.0.1:{bound.HttpPort} from {Path.GetFullPath(res)}, {players} players per room, {levels} levels");

            bool quit = false;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string command = line.Trim();
                    context.Post(_ =>
                    {
                        if (command == "quit")
                        {
                            quit = true;
                        }
                        else if (command.Length > 0 && !server.Command(command))
                        {
                            GameServer.Log($"unknown command: {command} (kick USERID, quit)");
                        }
                    }, null);
                }
            }) { IsBackground = true, Name = "Stdin" }.Start();

            while (!quit)
            {
                context.Update();
                Thread.Sleep(1);
            }
            server.Stop();
            GameServer.Log("stopped");
            return 0;
        }
    }
}
