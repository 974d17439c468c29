/*
 * Drives the game client against a test server through lost sessions. One test matches two gamers
 * into a room, closes the peer's session so that gamer leaves, and then has the server kick the
 * local gamer. The other test stops the server and checks that the client clears its connection
 * state and opens UIDisconnect. It then starts a fresh server on the same port so the disconnect
 * button can log in and match again. Every wait goes through RunUntil on a condition, so each
 * assertion follows the step that makes it true.
 */
using System.IO;
using System.Linq;
using ETModel;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A gamer leaving, a kick, and the server going away and coming back.
    /// </summary>
    [Collection("Game")]
    public class SessionTests
    {
        [Fact]
        public void ALeaverVanishesAndAKickReturnsToTheKickPage()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                // The start button only exists once logged in. This wait is not asserted, so a
                // timeout shows up as a failure at the click.
                run.RunUntil(() => GlobalData.isConnect && GameRun.Find("Btn_StartMatch") != null, 60);
                run.Do("click Btn_StartMatch");
                // The Peer is a second client on the same server. Its match request pairs with the
                // local click to fill a two-gamer room, and Coroutine() sends it without waiting
                // for the reply.
                Peer peer = new Peer(run);
                peer.Session.Call(new C2G_StartMatch()).Coroutine();
                Assert.True(run.RunUntil(() => peer.All<Actor_GamerEnterRoom_Ntt>().Count == 1 && PlayerController.Instance != null));
                // The game reaches InGame only once the peer also reports its map loaded.
                peer.Send(new C2MP_Actor_LoadSceneOver_Ntt());
                Assert.True(run.RunUntil(() => GameControllerComponent.curGameState == GameState.InGame));
                // Single throws unless exactly one actor other than the local one exists.
                Actor other = GameController.Instance.allActors.Values.Single(a => a != PlayerController.Instance.actor);

                // Disposing the peer's session is how the other gamer leaves the room.
                peer.Session.Dispose();
                Assert.True(run.RunUntil(() => GameController.Instance.allActors.Count == 1, 30));
                // The leaver must be deactivated and dropped from the camera's actor list, not
                // only removed from allActors.
                Assert.False(other.gameObject.activeSelf);
                Assert.DoesNotContain(other, CameraController.s_Instance.actors);

                run.Server.Command("kick " + Game.Scene.GetComponent<GamerComponent>().myGamer.UserID);
                Assert.True(run.RunUntil(() => GameRun.Find("KickPage") != null, 30));
                // By the time KickPage is up, the kick has already switched to GameLogin, cleared
                // every actor and reset isKick.
                Assert.Equal("GameLogin", SceneManager.GetActiveScene().name);
                Assert.Empty(GameController.Instance.allActors);
                Assert.False(GameController.Instance.isKick);
                run.Do("click KickBtn");
                Assert.Null(GameRun.Find("KickPage"));
                Assert.NotNull(GameRun.Find("Btn_StartMatch"));
            }
        }

        [Fact]
        public void ALostServerOpensUIDisconnectWhoseButtonLogsInAgain()
        {
            using (GameRun run = new GameRun())
            {
                Assert.True(run.EnterMap());
                run.Server.Stop();
                Assert.True(run.RunUntil(() => GameRun.Find("UIDisconnect") != null, 15));
                // The extra half second lets teardown finish after the UI appears.
                run.Run(0.5f);
                Assert.False(GlobalData.isConnect);
                Assert.Null(SessionComponent.Instance.Session);
                Assert.Null(Game.Scene.GetComponent<HeartBeatComponent>());

                // This server was created outside run and reuses its port and res folder. The
                // finally block stops it even when an assertion throws.
                GameServer again = new GameServer();
                again.Start(run.Port, 0, 1, 4, Path.Combine(run.DataPath, "res"));
                try
                {
                    run.Do("click BackToGameLogin");
                    Assert.True(run.RunUntil(() => GlobalData.isConnect && SceneManager.GetActiveScene().name == "GameLogin", 30));
                    Assert.Null(GameRun.Find("UIDisconnect"));
                    Assert.Empty(GameController.Instance.allActors);
                    // Resetting Ping to -1 makes the wait prove that a new heartbeat reply arrived
                    // on the new connection.
                    HeartBeatComponent.Ping = -1;
                    Assert.True(run.RunUntil(() => HeartBeatComponent.Ping >= 0, 12));
                    run.Do("click Btn_StartMatch");
                    Assert.True(run.RunUntil(() => GameControllerComponent.curGameState == GameState.InGame, 30));
                }
                finally
                {
                    again.Stop();
                }
            }
        }
    }
}
