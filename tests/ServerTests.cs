using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using ETModel;
using Server;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The server stand-in, run in-process on free loopback ports, with clients made by the game's
    /// own network component.
    /// </summary>
    [Collection("Game")]
    public class ServerTests : IDisposable
    {
        private readonly GameServer server = new GameServer();
        private readonly int port;

        private class Client
        {
            public Session Session;
            public readonly List<object> Got = new List<object>();

            public List<T> All<T>() => this.Got.OfType<T>().ToList();

            public long UserId => this.All<Actor_GamerEnterRoom_Ntt>().Single().MyGamer.UserID;
        }

        public ServerTests()
        {
            Game.Close();
            Game.EventSystem.Add(typeof(GamerFactory).Assembly);
            this.port = this.server.Start(0, 0, 2, 2, Program.FindRes()).Port;
        }

        public void Dispose()
        {
            this.server.Stop();
            Game.Close();
        }

        private Client Connect()
        {
            NetOuterComponent net = Game.Scene.GetComponent<NetOuterComponent>() ?? Game.Scene.AddComponent<NetOuterComponent>();
            Client client = new Client { Session = net.Create("127.0.0.1:" + this.port) };
            client.Session.OnMessage += (s, m) => client.Got.Add(m);
            return client;
        }

        private static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (!done() && DateTime.UtcNow < end)
            {
                OneThreadSynchronizationContext.Instance.Update();
                Thread.Sleep(1);
            }
            Assert.True(done(), "timed out");
        }

        private static IResponse Answer(ETTask<IResponse> call)
        {
            Pump(() => call.IsCompleted);
            return call.GetResult();
        }

        private (Client, Client) MatchTwo()
        {
            Client a = this.Connect(), b = this.Connect();
            Assert.IsType<G2C_MatchResult>(Answer(a.Session.Call(new C2G_StartMatch())));
            Assert.IsType<G2C_MatchResult>(Answer(b.Session.Call(new C2G_StartMatch())));
            Pump(() => a.All<Actor_GamerEnterRoom_Ntt>().Count == 1 && b.All<Actor_GamerEnterRoom_Ntt>().Count == 1);
            return (a, b);
        }

        [Fact]
        public void MatchesRelaysAnswersAndFailsWhenStopped()
        {
            FieldInfo field = typeof(MessageDispatcher).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(f => f.FieldType == typeof(UnOrderMultiMap<Type, IMHandler>));
            UnOrderMultiMap<Type, IMHandler> handlers = (UnOrderMultiMap<Type, IMHandler>)field.GetValue(Game.EventSystem.Dispatcher);
            Assert.Contains(handlers.GetAll(typeof(Actor_GamerEnterRoom_Ntt)), h => h is MP2C_Actor_GamerEnterRoom_NttHandle);

            (Client a, Client b) = this.MatchTwo();
            Actor_GamerEnterRoom_Ntt ea = a.All<Actor_GamerEnterRoom_Ntt>()[0], eb = b.All<Actor_GamerEnterRoom_Ntt>()[0];
            Assert.Equal(new[] { 0, 1 }, new[] { ea.MyGamer.RoomID, eb.MyGamer.RoomID });
            Assert.Equal(ea.MapInfo.RandomSeed, eb.MapInfo.RandomSeed);
            Assert.Equal(ea.RoomId, eb.RoomId);
            Assert.Equal(new[] { a.UserId, b.UserId }, eb.Gamers.Select(g => g.UserID));

            C2C_Actor_Brocast brocast = new C2C_Actor_Brocast { Type = 1 };
            brocast.IParams.Add(3);
            a.Session.Send(brocast);
            Pump(() => a.All<C2C_Actor_Brocast>().Count == 1 && b.All<C2C_Actor_Brocast>().Count == 1);
            Assert.All(new[] { a, b }, c => Assert.Equal(a.UserId, c.All<C2C_Actor_Brocast>()[0].UserID));
            Assert.Equal(new[] { 3 }, b.All<C2C_Actor_Brocast>()[0].IParams);

            Assert.IsType<R2C_HeartBeat>(Answer(a.Session.Call(new C2R_HeartBeat())));

            Assert.True(this.server.Command($"kick {b.UserId}"));
            Pump(() => b.All<G2C_Actor_KickGamer_Ntt>().Count == 1 && a.All<MP2C_Actor_LeaveGame_Ntt>().Count == 1);

            this.server.Stop();
            Pump(() => a.Session.IsDisposed);
            ETTask<IResponse> late = a.Session.Call(new C2R_HeartBeat());
            Pump(() => late.IsCompleted);
            Assert.True(late.IsFaulted);
        }

        [Fact]
        public void PlaysLevelsThroughTheDoorAndReportsLeaving()
        {
            (Client a, Client b) = this.MatchTwo();
            a.Session.Send(new C2MP_Actor_LoadSceneOver_Ntt());
            b.Session.Send(new C2MP_Actor_LoadSceneOver_Ntt());
            Pump(() => b.All<Actor_SyncGamerState_Ntt>().Count == 1 && a.All<Actor_SyncGamerState_Ntt>().Count == 1);
            Assert.Equal((int)GameState.InGame, a.All<Actor_SyncGamerState_Ntt>()[0].GameState);

            b.Session.Send(new C2MP_Actor_SyncPR_Ntt { Data = new GamerData { X = 2.5f, RY = 1 } });
            Pump(() => a.All<MP2C_Actor_SyncPR_Ntt>().Count == 1);
            Assert.Equal(b.UserId, a.All<MP2C_Actor_SyncPR_Ntt>()[0].GamerDatas.Single().UserID);

            a.Session.Send(new C2MP_Actor_LevelFailed_Ntt());
            Pump(() => b.All<MP2C_Actor_LevelReset>().Count == 1);
            Assert.Equal(a.UserId, b.All<MP2C_Actor_LevelFailed_Ntt>().Single().UserID);

            a.Session.Send(new C2C_Actor_SwitchDoor { State = 1 });
            b.Session.Send(new C2C_Actor_SwitchDoor { State = 1 });
            Pump(() => a.All<MP2C_Actor_MapChange_Ntt>().Count == 1 && b.All<MP2C_Actor_MapChange_Ntt>().Count == 1);
            Assert.Equal(new[] { a.UserId, b.UserId }, a.All<C2C_Actor_SwitchDoor>().Select(m => m.UserId).Order());

            a.Session.Send(new C2C_Actor_SwitchDoor { State = 1 });
            b.Session.Send(new C2C_Actor_SwitchDoor { State = 1 });
            Pump(() => b.All<Actor_SyncGamerState_Ntt>().Count == 2);
            Assert.Equal((int)GameState.GameOver, b.All<Actor_SyncGamerState_Ntt>()[1].GameState);

            (Client c, Client d) = this.MatchTwo();
            c.Session.Dispose();
            Pump(() => d.All<MP2C_Actor_LeaveGame_Ntt>().Count == 1);
            Assert.Equal(c.UserId, d.All<MP2C_Actor_LeaveGame_Ntt>()[0].UserID);
        }
    }
}
