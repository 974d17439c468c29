using System.IO;
using ETModel;
using Google.Protobuf;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The protobuf and ET stand-ins under the game's own messages and systems.
    /// </summary>
    [Collection("Game")]
    public class FrameworkTests
    {
        private static T RoundTrip<T>(Google.Protobuf.IMessage message) where T : Google.Protobuf.IMessage, new()
        {
            MemoryStream stream = new MemoryStream();
            CodedOutputStream output = new CodedOutputStream(stream);
            message.WriteTo(output);
            output.Flush();
            Assert.Equal(message.CalculateSize(), (int)stream.Length);
            T copy = new T();
            copy.MergeFrom(new CodedInputStream(stream.ToArray()));
            return copy;
        }

        [Fact]
        public void GameMessagesSurviveTheWire()
        {
            Actor_GamerEnterRoom_Ntt enter = new Actor_GamerEnterRoom_Ntt
            {
                MyGamer = new GamerInfo { UserID = 1002, RoomID = 1, Bundle = new GamerBundle { Name = "猫" } },
                MapInfo = new MapInfo { RandomSeed = -7 },
                RoomId = 9,
            };
            enter.Gamers.Add(new GamerInfo { UserID = 1001, RoomID = 0 });
            enter.Gamers.Add(enter.MyGamer);
            Actor_GamerEnterRoom_Ntt enterCopy = RoundTrip<Actor_GamerEnterRoom_Ntt>(enter);
            Assert.Equal(1002, enterCopy.MyGamer.UserID);
            Assert.Equal("猫", enterCopy.MyGamer.Bundle.Name);
            Assert.Equal(new long[] { 1001, 1002 }, new[] { enterCopy.Gamers[0].UserID, enterCopy.Gamers[1].UserID });
            Assert.Equal(1, enterCopy.Gamers[1].RoomID);
            Assert.Equal(-7, enterCopy.MapInfo.RandomSeed);
            Assert.Equal(9, enterCopy.RoomId);

            C2C_Actor_Brocast brocast = new C2C_Actor_Brocast { UserID = 5, Type = ActionType.MoveBox };
            brocast.IParams.Add(1);
            brocast.IParams.Add(-1);
            brocast.IParams.Add(3);
            brocast.FParams.Add(0.5f);
            C2C_Actor_Brocast brocastCopy = RoundTrip<C2C_Actor_Brocast>(brocast);
            Assert.Equal(ActionType.MoveBox, brocastCopy.Type);
            Assert.Equal(new[] { 1, -1, 3 }, brocastCopy.IParams);
            Assert.Equal(new[] { 0.5f }, brocastCopy.FParams);

            MP2C_Actor_SyncPR_Ntt sync = new MP2C_Actor_SyncPR_Ntt();
            sync.GamerDatas.Add(new GamerData { UserID = 1001, X = 1.5f, Y = -2f, State = 3, RY = -1 });
            sync.GamerDatas.Add(new GamerData { UserID = 1002, X = 4f });
            MP2C_Actor_SyncPR_Ntt syncCopy = RoundTrip<MP2C_Actor_SyncPR_Ntt>(sync);
            Assert.Equal(2, syncCopy.GamerDatas.Count);
            Assert.Equal(-2f, syncCopy.GamerDatas[0].Y);
            Assert.Equal(3, syncCopy.GamerDatas[0].State);
            Assert.Equal(-1f, syncCopy.GamerDatas[0].RY);
            Assert.Equal(4f, syncCopy.GamerDatas[1].X);
        }

        [Fact]
        public void GamerFactoryRunsGamerAwakeSystem()
        {
            Game.Close();
            Game.EventSystem.Add(typeof(GamerFactory).Assembly);
            GamerInfo info = new GamerInfo { UserID = 77, RoomID = 2 };

            Gamer gamer = GamerFactory.Create(info);

            Assert.Same(info, gamer.gamerInfo);
            Assert.NotNull(gamer.syncPRMsg);
            Assert.Equal(77, gamer.UserID);
            Assert.Equal(2, gamer.RoomID);
            Game.Close();
        }

        [Fact]
        public void EventSystemUpdateRunsHeartBeatUpdate()
        {
            GameRun.ResetStatics();
            Game.EventSystem.Add(typeof(GamerFactory).Assembly);
            ClientStaticConfig.Instance = new ClientStaticConfig { HeartBeatInterval = 5 };
            HeartBeatComponent beat = Game.Scene.AddComponent<HeartBeatComponent>();
            UnityEngine.Engine.Step(0.5f);

            Game.EventSystem.Update();
            Game.EventSystem.Update();

            Assert.Equal(5, beat.HeartBeatInterval);
            Assert.Equal(1f, beat.HeartBeatTimer, 3);
            GameRun.ResetStatics();
        }
    }
}
