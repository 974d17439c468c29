/*
 * Checks the client's startup and matchmaking against a test server. This covers login and config
 * loading, a config that fails to download, and the match button's count, cancel and timeout. It
 * also covers entering a room with a peer client, movement, and position sync. EnterWithPeer is
 * the shared room setup: the local player clicks the match button, and a Peer on the same server
 * sends its own match request. Once both are in the room, the peer reports its map loaded so the
 * state reaches InGame. Tests read UI through GameObject.Find and MatchText, and wrap each
 * RunUntil wait in Assert.True.
 */
using System.IO;
using System.Reflection;
using System.Linq;
using ETModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start, matching, entering a room, moving and syncing.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        /// <summary>
        /// Reads the label under the start button. It throws if the button is not in the scene.
        /// </summary>
        private static string MatchText => GameObject.Find("Btn_StartMatch").GetComponentInChildren<Text>().text;

        /// <summary>
        /// The local player and a peer match into one room and both report their map loaded.
        /// </summary>
        private static Peer EnterWithPeer(GameRun run)
        {
            // Not asserted; a missed login fails at the click or at the room wait below.
            run.RunUntil(() => GlobalData.isConnect && GameObject.Find("Btn_StartMatch") != null);
            run.Do("click Btn_StartMatch");
            Peer peer = new Peer(run);
            peer.Session.Call(new C2G_StartMatch()).Coroutine();
            // The room is entered when the peer has seen exactly one enter-room notice and the
            // local PlayerController exists.
            Assert.True(run.RunUntil(() => peer.All<Actor_GamerEnterRoom_Ntt>().Count == 1 && PlayerController.Instance != null));
            peer.Send(new C2MP_Actor_LoadSceneOver_Ntt());
            Assert.True(run.RunUntil(() => GameControllerComponent.curGameState == GameState.InGame));
            return peer;
        }

        [Fact]
        public void StartLoadsConfigLogsInAndOpensGameLogin()
        {
            using (GameRun run = new GameRun())
            {
                // Login counts as done only when GameLogin is active and the connect flag is set.
                Assert.True(run.RunUntil(() => SceneManager.GetActiveScene().name == "GameLogin" && GlobalData.isConnect));
                Assert.True(ClientStaticConfig.Instance.VersionEnable);
                Assert.NotNull(GameObject.Find("CSJRewardADMgr"));
                Assert.NotNull(GameObject.Find("Version"));
                Assert.NotEqual("", LocalDB.GetPlayerRegistTime());
                Assert.True(PlayerPrefs.HasKey("PlayerAcount_"));
                // playerData is private and static, so it is read by reflection. It may be filled
                // a moment after login, hence the one-second wait.
                Assert.True(run.RunUntil(() => typeof(DataPersist).GetField("playerData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) != null, 1));
                // Ping is set to -1 first, so a value of 0 or more proves a heartbeat round trip
                // happened after this point.
                HeartBeatComponent.Ping = -1;
                Assert.True(run.RunUntil(() => HeartBeatComponent.Ping >= 0, 12));
            }
        }

        [Fact]
        public void AConfigThatCannotBeDownloadedIsLoggedAsAnError()
        {
            // With start: false, files can be changed before Host.Program.Start runs the client.
            using (GameRun run = new GameRun(start: false))
            {
                // Single also asserts that exactly one ClientStaticConfig file exists. Deleting it
                // makes the config request fail.
                File.Delete(Directory.GetFiles(Path.Combine(run.DataPath, "res"), "ClientStaticConfig_*.json", SearchOption.AllDirectories).Single());
                Host.Program.Start();
                // The text returned by the wait command holds the log, which must carry the
                // request error.
                Assert.Contains("[Error] System.Exception: request error", run.Do("wait 2"));
                Assert.Null(ClientStaticConfig.Instance);
            }
        }

        [Fact]
        public void MatchingCountsCancelsTimesOutAndNeedsTheServer()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                Assert.True(run.RunUntil(() => GlobalData.isConnect && GameObject.Find("Btn_StartMatch") != null));
                run.Do("click Btn_StartMatch");
                // With two players configured, the label changes to the matching text with the
                // count 2. A second click cancels and restores the start text.
                Assert.True(run.RunUntil(() => MatchText == "匹配中:2"));
                run.Do("click Btn_StartMatch");
                Assert.Equal("开始游戏", MatchText);

                // No second gamer joins this time. After 31 seconds, matching has given up, reset
                // the label and opened TimeOutPage.
                run.Do("click Btn_StartMatch");
                run.Run(31);
                Assert.Equal("开始游戏", MatchText);
                Assert.NotNull(GameObject.Find("TimeOutPage"));
                run.Do("click TimeOutPageClose");
                Assert.Null(GameObject.Find("TimeOutPage"));

                // With the server stopped, clicking start must not enter matching, so the label is
                // unchanged two seconds later.
                run.Server.Stop();
                Assert.True(run.RunUntil(() => !GlobalData.isConnect, 15));
                run.Do("click Btn_StartMatch");
                run.Run(2);
                Assert.Equal("开始游戏", MatchText);
            }
        }

        [Fact]
        public void EnterRoomPlacesEveryGamerAndALateJoinerAppears()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                Peer peer = EnterWithPeer(run);

                // The active scene's build index must be the map that GameControllerComponent
                // chose.
                Assert.Equal(GameControllerComponent.Instance.MapStep, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal(2, GameController.Instance.allActors.Count);
                Actor mine = PlayerController.Instance.actor;
                Actor other = GameController.Instance.allActors.Values.Single(a => a != mine);
                // The two room IDs are 0 and 1, so the local actor's id is the one the peer did
                // not get. For example, a peer RoomID of 0 gives mine.id 1.
                Assert.Equal(1 - peer.All<Actor_GamerEnterRoom_Ntt>()[0].MyGamer.RoomID, mine.id);
                // The x position must match this actor's born point to one decimal place.
                Assert.Equal(BornPoint.s_Instance.GetPosion(mine.id).x, mine.transform.position.x, 1);
                // Each actor needs its own material instance, so changing one's sprite material
                // leaves the other's alone.
                Assert.NotSame(mine.GetComponentInChildren<SpriteRenderer>().material, other.GetComponentInChildren<SpriteRenderer>().material);

                // A late joiner goes into the existing room as id 2, making three actors with the
                // highest key 2.
                Peer late = new Peer(run);
                late.Session.Call(new C2G_StartMatch()).Coroutine();
                Assert.True(run.RunUntil(() => GameController.Instance.allActors.Count == 3));
                Assert.Equal(2, GameController.Instance.allActors.Keys.Max());
            }
        }

        [Fact]
        public void MovingJumpingAndOtherGamersFollowTheirSync()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                Peer peer = EnterWithPeer(run);
                // One second lets the room settle before input.
                run.Run(1);

                Transform me = PlayerController.Instance.transform;
                float x = me.position.x;
                // Holding Right for one second must move between 1.5 and 3 units.
                run.Do("down Right");
                run.Run(1);
                run.Do("up Right");
                Assert.InRange(me.position.x - x, 1.5f, 3f);
                run.Run(4);
                // The camera centres on the spread of actors. With actors at x 0 and 4, it should
                // sit within 0.5 of 2.
                float middle = (GameController.Instance.allActors.Values.Max(a => a.transform.position.x) + GameController.Instance.allActors.Values.Min(a => a.transform.position.x)) / 2;
                Assert.Equal(middle, Camera.main.transform.position.x, 0.5f);
                float y = me.position.y;
                run.Do("down Top");
                run.Run(0.2f);
                // A jump must rise more than 0.5 units within 0.2 seconds.
                Assert.True(me.position.y > y + 0.5f);
                // The peer must have received a sync message with a gamer past x + 1, which shows
                // the local move was broadcast.
                Assert.Contains(peer.All<MP2C_Actor_SyncPR_Ntt>(), m => m.GamerDatas.Any(d => d.X > x + 1));

                // RY of -1 is expected to face the other actor left, seen below as a negative
                // localScale.x.
                GamerData data = new GamerData { X = 3, Y = -2, State = (int)ActorAniamtionState.Run, RY = -1 };
                peer.Send(new C2MP_Actor_SyncPR_Ntt { Data = data });
                Actor other = GameController.Instance.allActors.Values.Single(a => a != PlayerController.Instance.actor);
                // The remote actor eases toward (3, -2), so the test waits until it is within 0.05
                // rather than checking at once.
                Assert.True(run.RunUntil(() => Vector3.Distance(other.transform.position, new Vector3(3, -2, 0)) < 0.05f, 3));
                Assert.Equal(ActorAniamtionState.Run, other.CurState);
                Assert.True(other.transform.localScale.x < 0);
                // an entry for a gamer this client does not know is skipped, not the rest
                Game.Scene.GetComponent<GamerComponent>().SyncGamers(new MP2C_Actor_SyncPR_Ntt { GamerDatas = { new GamerData { UserID = -1 }, new GamerData { UserID = peer.UserId, X = 3, Y = -2, RY = 1 } } });
                // The positive scale proves the peer's entry with RY 1 was applied after the
                // unknown entry.
                Assert.True(other.transform.localScale.x > 0);
            }
        }
    }
}
