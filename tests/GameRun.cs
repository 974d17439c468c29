using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ETModel;
using Server;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// One game run as a player runs it, in this process: the server stand-in on free ports, the
    /// host's scenes from the boot scene on, and the host's commands. Game time runs about fifteen
    /// times faster than real time.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly GameServer Server = new GameServer();
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public int Port;

        static GameRun()
        {
            // The in-process server, the resource host and the game's sockets all take pool
            // threads; on a small machine a starved pool stalls a login for seconds.
            ThreadPool.SetMinThreads(16, 16);
        }

        public GameRun(int players = 1, int levels = 4, string resDir = null, bool start = true)
        {
            ResetStatics();
            Directory.CreateDirectory(this.DataPath);
            Application.persistentDataPath = this.DataPath;
            // The server on free ports, with a copy of res/ whose config names its game port.
            string res = Path.Combine(this.DataPath, "res");
            CopyFolder(resDir ?? Program.FindRes(), res);
            (int port, int httpPort) = this.Server.Start(0, 0, players, levels, res);
            string config = Directory.GetFiles(res, "ClientStaticConfig_*.json", SearchOption.AllDirectories).Single();
            File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:20001", "127.0.0.1:" + port));
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + httpPort);
            this.Port = port;
            if (start)
            {
                Host.Program.Start();
            }
        }

        private static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// Forgets the engine, ET and the game's static state left by an earlier run in this process.
        /// </summary>
        public static void ResetStatics()
        {
            Engine.Reset();
            Game.Close();
            GlobalData.isConnect = false;
            GameControllerComponent.curGameState = GameState.None;
            ClientStaticConfig.Instance = null;
            SetStatic(typeof(ADMgr), "mHasInitSDK", false);
            ((System.Collections.IDictionary)typeof(ADMgr).GetField("mAdMgrDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            SetStatic(typeof(AdMgrHelper), "hasInit", false);
            SetStatic(typeof(AdMgrHelper), "timeStamp", 0);
            SetStatic(typeof(DataPersist), "playerData", null);
        }

        private static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// Runs frames for seconds of game time.
        /// </summary>
        public void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Host.Program.Frame)
            {
                Step();
            }
        }

        /// <summary>
        /// Runs frames until done holds or seconds of game time pass; tells whether it held.
        /// </summary>
        public bool RunUntil(Func<bool> done, float seconds = 20)
        {
            for (float t = 0; t < seconds; t += Host.Program.Frame)
            {
                if (done())
                {
                    return true;
                }
                Step();
            }
            return done();
        }

        private static void Step()
        {
            Engine.Step(Host.Program.Frame);
            Thread.Sleep(1);
        }

        /// <summary>
        /// One host command (click, down, up, send, wait, dump); wait runs its frames here.
        /// </summary>
        public string Do(string command)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                this.Run(Host.Program.Run(command));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static GameObject Find(string name) => GameObject.Find(name);

        /// <summary>
        /// Starts matching and runs until the local player stands in a map in the InGame state.
        /// </summary>
        public bool EnterMap()
        {
            this.RunUntil(() => GlobalData.isConnect && Find("Btn_StartMatch") != null);
            this.Do("click Btn_StartMatch");
            return this.RunUntil(() => GameControllerComponent.curGameState == GameState.InGame && PlayerController.Instance != null);
        }

        public void Dispose()
        {
            this.Server.Stop();
            ResetStatics();
            try
            {
                Directory.Delete(this.DataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Another gamer, played by the test through its own session: it sends what a client sends and
    /// keeps what the server sends it.
    /// </summary>
    public sealed class Peer
    {
        public readonly Session Session;
        public readonly List<object> Got = new List<object>();

        public Peer(GameRun run)
        {
            NetOuterComponent net = ComponentFactory.Create<NetOuterComponent>();
            this.Session = net.Create("127.0.0.1:" + run.Port);
            this.Session.OnMessage += (s, m) => this.Got.Add(m);
        }

        public List<T> All<T>() => this.Got.OfType<T>().ToList();

        public long UserId => this.All<Actor_GamerEnterRoom_Ntt>().Single().MyGamer.UserID;

        public void Send(ETModel.IMessage message) => this.Session.Send(message);
    }
}
