/*
 * Plays maps in a GameRun, either alone or with a Peer: a second client that the test drives over
 * its own session. The local player walks by holding host keys, and the test checks positions,
 * layers, scales and texts of scene objects found by name. x values such as 4.3 or 61.5 are where
 * the props of the first map stand. The peer sends position syncs, broadcasts and door switches,
 * so that one client's messages reach the other client's copy of each prop. One test builds two
 * platforms with Engine.Build and steps the engine by hand at 1/60 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level props, the door and the next map, fail and reset, game over;
    /// then the rules they rest on: broadcasts reach the same prop by index on every client, and
    /// actors are back on their born points after a reload.
    /// </summary>
    [Collection("Game")]
    public class LevelTests
    {
        private static Transform Me => PlayerController.Instance.transform;

        private static GameObject Find(string name) => GameRun.Find(name);

        /// <summary>
        /// X and Y throw when no object has that name, so a missing prop fails the test.
        /// </summary>
        private static float X(string name) => Find(name).transform.position.x;

        private static float Y(string name) => Find(name).transform.position.y;

        /// <summary>
        /// Holds Right until done holds, pressing Top when held back (as by the box), and calling
        /// tick every frame.
        /// </summary>
        private static bool WalkUntil(GameRun run, Func<bool> done, Action tick = null)
        {
            // Progress is measured every 20 frames against this x, and Top is pressed whenever the
            // player has stalled.
            float last = Me.position.x;
            int frame = 0;
            run.Do("down Right");
            bool ok = run.RunUntil(() =>
            {
                tick?.Invoke();
                // slower than 1.8 a second over 20 frames: held back
                if (++frame % 20 == 0)
                {
                    if (Me.position.x - last < 0.6f)
                    {
                        run.Do("down Top");
                    }
                    last = Me.position.x;
                }
                return done();
            }, 60);
            // Right is released even when the 60-second limit ran out, so the next walk starts
            // from rest.
            run.Do("up Right");
            return ok;
        }

        private static bool WalkTo(GameRun run, float x, Action tick = null) => WalkUntil(run, () => Me.position.x >= x, tick);

        /// <summary>
        /// Matches alone once logged in (slow the first time in a process) and runs until InGame.
        /// </summary>
        private static void Enter(GameRun run)
        {
            Assert.True(run.RunUntil(() => GlobalData.isConnect && Find("Btn_StartMatch") != null, 60));
            Assert.True(run.EnterMap());
        }

        /// <summary>
        /// Matches with a peer (the peer first when peerFirst) and runs until the map is InGame.
        /// </summary>
        private static Peer EnterWithPeer(GameRun run, bool peerFirst = false)
        {
            Peer peer = new Peer(run);
            Assert.True(run.RunUntil(() => GlobalData.isConnect && Find("Btn_StartMatch") != null, 60));
            // The peer starts matching first and gets up to 2 seconds for a first reply, so it
            // joins before the local player.
            if (peerFirst)
            {
                peer.Session.Call(new C2G_StartMatch()).Coroutine();
                run.RunUntil(() => peer.Got.Count > 0, 2);
            }
            run.Do("click Btn_StartMatch");
            if (!peerFirst)
            {
                peer.Session.Call(new C2G_StartMatch()).Coroutine();
            }
            // The match is complete when the peer has had exactly one enter-room notice and the
            // local controller exists.
            Assert.True(run.RunUntil(() => peer.All<Actor_GamerEnterRoom_Ntt>().Count == 1 && PlayerController.Instance != null));
            // The peer reports its scene loaded. The test expects InGame only after this.
            peer.Send(new C2MP_Actor_LoadSceneOver_Ntt());
            Assert.True(run.RunUntil(() => GameControllerComponent.curGameState == GameState.InGame));
            return peer;
        }

        private static void PeerAt(Peer peer, float x, float y)
        {
            peer.Send(new C2MP_Actor_SyncPR_Ntt { Data = new GamerData { X = x, Y = y, RY = 1 } });
        }

        /// <summary>
        /// Single throws unless there is exactly one actor besides the local one.
        /// </summary>
        private static Actor PeerActor => GameController.Instance.allActors.Values.Single(a => a != PlayerController.Instance.actor);

        [Fact]
        public void PropsAlongTheFloorAnswerTheLocalPlayer()
        {
            using (GameRun run = new GameRun())
            {
                Enter(run);
                Assert.True(WalkTo(run, 4.3f));
                // Walking to 4.3 collects the coins: each is moved beyond x 1000, and the key is
                // spawned.
                Assert.True(run.RunUntil(() => Find("Key(Clone)") != null, 1));
                Assert.All(Find("CollectionGold").GetComponentsInChildren<SpriteRenderer>(), c => Assert.True(c.transform.position.x > 1000));
                Key key = Find("Key(Clone)").GetComponent<Key>();
                Assert.True(WalkTo(run, 6.5f));
                // Reaching 6.5 makes the local actor the key carrier.
                Assert.True(run.RunUntil(() => key.isBringKey && key.actor == PlayerController.Instance.actor, 1));

                // The horizontal box must be pushed past 9.3. The stall check in WalkUntil jumps
                // when the box holds the player back.
                Assert.True(WalkUntil(run, () => X("BoxHl") > 9.3f));
                Assert.True(WalkTo(run, 14));
                Assert.True(run.RunUntil(() => Y("BoxVl") > -1.5f && Me.position.y > -1, 4));
                Assert.True(WalkTo(run, 20));
                Transform wall = Find("Wall").transform;
                // The wall reaches scale 3 when the player gets near x 20 and returns to 1 past
                // 21.5, while the vertical box drops back below -2.9.
                Assert.True(run.RunUntil(() => wall.localScale.x == 3, 3));
                Assert.True(WalkTo(run, 21.5f));
                Assert.True(run.RunUntil(() => wall.localScale.x == 1, 3));
                Assert.True(Y("BoxVl") < -2.9f);

                Assert.True(WalkTo(run, 24));
                Assert.True(Y("Floor") > -2.8f);
                // The floor starts above -2.8 and falls below -4 within 3 seconds of the player
                // reaching x 24.
                Assert.True(run.RunUntil(() => Y("Floor") < -4, 3));
                Assert.True(WalkTo(run, 27.2f));
                Assert.True(run.RunUntil(() => Me.position.y > 5, 2));
                Assert.True(WalkTo(run, 33.2f));
                Assert.True(run.RunUntil(() => Me.position.y > 12, 2));
                Assert.True(WalkTo(run, 41));
                // Props at 41 and 44 scale the player up to 2 and then down to 0.5, with small
                // tolerances.
                Assert.True(run.RunUntil(() => Me.localScale.x >= 1.99f, 2));
                Assert.True(WalkTo(run, 44));
                Assert.True(run.RunUntil(() => Me.localScale.x <= 0.51f, 2));

                foreach ((string name, Func<float> at, float low, float high) in new (string, Func<float>, float, float)[]
                {
                    ("MoveWall", () => X("MoveWall"), 46.1f, 49.9f),
                    ("MoveHl", () => X("MoveHl"), 51.1f, 54.9f),
                    ("MoveVl", () => Y("MoveVl"), 0.1f, 1.4f),
                })
                {
                    // Each moving prop must reach below its low bound and then above its high
                    // bound, showing it travels both ways.
                    Assert.True(run.RunUntil(() => at() < low, 10), name);
                    Assert.True(run.RunUntil(() => at() > high, 10), name);
                }

                Assert.True(WalkTo(run, 61.5f));
                Assert.True(run.RunUntil(() => Find("door_Open") != null, 2));
                Assert.Null(Find("door_Close"));
                // Uses Unity's overloaded ==, so a destroyed key compares equal to null once the
                // door opens.
                Assert.True(key == null);

                Assert.True(WalkUntil(run, () => Me.position.y > 0));
                // After climbing through, the player ends up about 2 left of the camera's x,
                // within 0.5.
                Assert.Equal(Camera.main.transform.position.x - 2, Me.position.x, 0.5f);
            }
        }

        [Fact]
        public void AtTheOpenDoorActorsGoInAndOutAndTheNextMapLoadsFromTheSeed()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                Peer peer = EnterWithPeer(run);
                // the peer's actor floats ahead of ours
                int frame = 0;
                Assert.True(WalkTo(run, 61.5f, () =>
                {
                    // The peer's position is resent every fifth frame.
                    if (frame++ % 5 == 0)
                    {
                        PeerAt(peer, Me.position.x + 1.5f, 3);
                    }
                }));
                Assert.True(run.RunUntil(() => Find("door_Open") != null, 2));
                Assert.Equal(Host.Scenes.PlayerLayer, Me.gameObject.layer);

                // Top at the open door moves the local player onto DoorLayer, and the peer must be
                // told with State 1 and our user id. Down moves it back out.
                run.Do("down Top");
                Assert.True(run.RunUntil(() => Me.gameObject.layer == Host.Scenes.DoorLayer, 1));
                long me = Game.Scene.GetComponent<GamerComponent>().myGamer.UserID;
                Assert.True(run.RunUntil(() => peer.All<C2C_Actor_SwitchDoor>().Any(m => m.State == 1 && m.UserId == me), 1));
                run.Do("down Down");
                Assert.True(run.RunUntil(() => Me.gameObject.layer == Host.Scenes.PlayerLayer, 1));
                peer.Send(new C2C_Actor_SwitchDoor { State = 1 });
                Assert.True(run.RunUntil(() => PeerActor.gameObject.layer == Host.Scenes.DoorLayer, 1));

                // Copied before the change so the seed can reproduce the draw from the list as it
                // stood.
                List<int> pool = new List<int>(GameController.Instance.mapTempList);
                run.Do("down Top");
                Assert.True(run.RunUntil(() => peer.All<MP2C_Actor_MapChange_Ntt>().Count == 1, 1));
                // Seeding Unity's Random with the broadcast seed and drawing Range(0, Count) gives
                // the build index the client must load.
                UnityEngine.Random.InitState(peer.All<MP2C_Actor_MapChange_Ntt>()[0].MapInfo.RandomSeed);
                int next = pool[UnityEngine.Random.Range(0, pool.Count)];
                Assert.True(run.RunUntil(() => SceneManager.GetActiveScene().buildIndex == next && Find("Ground") != null, 2));
                // What the peer's client sends after loading the next map: its position, then
                // Reborn.
                PeerAt(peer, -3, -2.1f);
                peer.Send(new C2C_Actor_Brocast { Type = ActionType.Reborn });
                run.Run(1);
                // Level text "2/4": the second of four levels.
                Assert.Equal("2/4", Find("Level").GetComponent<Text>().text);
                // shown again, the panel stays its full five seconds
                UIManager.Instance.HideUI("UILevelSwitch");
                UIManager.Instance.ShowUI("UILevelSwitch");
                Assert.Equal(BornPoint.s_Instance.GetPosion(PlayerController.Instance.actor.id).x, Me.position.x, 1);
                Assert.Equal(Host.Scenes.PlayerLayer, Me.gameObject.layer);
                Assert.Equal(Host.Scenes.OthersLayer, PeerActor.gameObject.layer);
                // After 4.5 seconds the panel is still shown, and within two more it is gone.
                run.Run(4.5f);
                Assert.NotNull(Find("UILevelSwitch"));
                Assert.True(run.RunUntil(() => Find("UILevelSwitch") == null, 2));
            }
        }

        [Fact]
        public void ACountDownMapFailsAtZeroAndElectricityFailsToo()
        {
            using (GameRun run = new GameRun(levels: 20))
            {
                Enter(run);
                // Door switches are sent from the client's own session until MapStep is between 7
                // and 10, the countdown maps in this 20-level run.
                while (GameControllerComponent.Instance.MapStep < 7 || GameControllerComponent.Instance.MapStep > 10)
                {
                    // the door flow, sent as the client sends it, moves to the next map
                    int step = GameController.Instance.m_level;
                    SessionComponent.Instance.Session.Send(new C2C_Actor_SwitchDoor { State = 1 });
                    // Each step waits for the level counter to rise, the load to finish and a new
                    // Ground to exist.
                    Assert.True(run.RunUntil(() => GameController.Instance.m_level == step + 1 && GameController.Instance.async == null && Find("Ground") != null, 3));
                }
                UICountDown countDown = Find("UICountDown").GetComponent<UICountDown>();
                Text time = Find("Time").GetComponent<Text>();
                run.Run(1.1f);
                // One second in, the timer shows one second under the full 01:30.
                Assert.Equal("01:29", time.text);

                GameObject ground = Find("Ground");
                run.Do("down Left");
                // Walking left past -9.4 must fail the map: the old Ground is still there 1.5
                // seconds later, then is replaced, and the player is back on born point 0.
                Assert.True(run.RunUntil(() => Me.position.x < -9.4f, 5));
                run.Do("up Left");
                run.Run(1.5f);
                Assert.NotNull(ground);
                Assert.True(run.RunUntil(() => ground == null && Find("Ground") != null, 2));
                Assert.True(run.RunUntil(() => Math.Abs(Me.position.x - BornPoint.s_Instance.GetPosion(0).x) < 0.1f, 1));

                // The reload replaced these objects, so they are looked up again.
                countDown = Find("UICountDown").GetComponent<UICountDown>();
                time = Find("Time").GetComponent<Text>();
                GameObject on = Find("CountDown0").transform.Find("On").gameObject;
                int before = countDown.second;
                string shown = time.text;
                // Records the count and text in the last frame while the switch's On child is
                // still active.
                Assert.True(WalkUntil(run, () =>
                {
                    if (!on.activeSelf)
                    {
                        return true;
                    }
                    before = countDown.second;
                    shown = time.text;
                    return false;
                }));
                // Allows for the countdown ticking in the frame the switch is hit. With unchanged
                // text the count is before plus 2, otherwise before plus 1; for before 60 that is
                // 62 or 61.
                Assert.Equal(before + (time.text == shown ? 2 : 1), countDown.second);
                // The used switch's collider is disabled, and the second switch's collider stays
                // enabled.
                Assert.False(Find("CountDown0").GetComponent<BoxCollider2D>().enabled);
                Assert.True(Find("CountDown1").GetComponent<BoxCollider2D>().enabled);

                // no uploads near the end, so no position echo overwrites the dead mark
                Assert.True(run.RunUntil(() => countDown.second <= 2, 100));
                // Wait stops position uploads, so the death mark can be observed.
                GameControllerComponent.curGameState = GameState.Wait;
                ground = Find("Ground");
                Assert.True(run.RunUntil(() => PlayerController.Instance.actor.CurState == ActorAniamtionState.Dead, 4));
                // Running out of time kills the player and reloads the same map: the build index
                // still equals MapStep, the player is on born point 0, and the timer is back to
                // 01:30.
                Assert.True(run.RunUntil(() => ground == null && Find("Ground") != null && GameController.Instance.async == null, 2));
                Assert.Equal(GameControllerComponent.Instance.MapStep, SceneManager.GetActiveScene().buildIndex);
                Assert.Equal(BornPoint.s_Instance.GetPosion(0).x, Me.position.x, 1);
                Assert.Equal("01:30", Find("Time").GetComponent<Text>().text);
                // InGame is restored by hand because the test set Wait itself.
                GameControllerComponent.curGameState = GameState.InGame;
            }
        }

        [Fact]
        public void AfterTheLastMapTheEndPageMatchesAgainOrGoesBack()
        {
            using (GameRun run = new GameRun(players: 2, levels: 1))
            {
                Peer peer = EnterWithPeer(run);
                // With one level, both actors entering the door ends the game, and the end page
                // clears every actor.
                SessionComponent.Instance.Session.Send(new C2C_Actor_SwitchDoor { State = 1 });
                peer.Send(new C2C_Actor_SwitchDoor { State = 1 });
                Assert.True(run.RunUntil(() => Find("UIEnd") != null && GameController.Instance.allActors.Count == 0, 2));

                Text text = Find("PlayAgain").GetComponentInChildren<Text>();
                run.Do("click PlayAgain");
                // Play Again changes the button's text to a matching label with 2, then, within 30
                // seconds, shows the timeout page and restores the original label.
                Assert.True(run.RunUntil(() => text.text == "匹配中:2", 4));
                Assert.Null(Find("TimeOutMatch"));
                Assert.True(run.RunUntil(() => Find("TimeOutMatch") != null, 30));
                Assert.Equal("再来一局", text.text);
                run.Do("click TimeOutPageClose");
                Assert.Null(Find("TimeOutMatch"));

                // Back returns to GameLogin with its start button.
                run.Do("click BackToGameLogin");
                Assert.True(run.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.GameLogin, 2));
                Assert.NotNull(Find("Btn_StartMatch"));
            }
        }

        [Fact]
        public void APlatformWhoseTargetIsAboveOrRightTravelsThereAndBack()
        {
            // Reset by hand because this test builds its scene directly, without a GameRun that
            // would reset on Dispose.
            GameRun.ResetStatics();
            Transform up = null, right = null;
            Engine.Build(() =>
            {
                // One target is 2 above its platform and the other 2 to its right.
                up = Platform(0, 2);
                right = Platform(2, 0);
            });
            foreach (Func<float> at in new Func<float>[] { () => up.position.y, () => right.position.x })
            {
                // Each platform must get past 1.9 and then back under 0.1 on its moving axis.
                Assert.True(Until(() => at() > 1.9f));
                Assert.True(Until(() => at() < 0.1f));
            }
            GameRun.ResetStatics();
        }

        private static Transform Platform(float x, float y)
        {
            // The Rigidbody2D is made kinematic, and the target is a child of the platform, offset
            // by x and y.
            GameObject go = Host.Scenes.Make("MoveVl");
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Host.Scenes.Set(go.AddComponent<MoveVl>(), "targetTrans", Host.Scenes.Make("Target", go.transform, x, y).transform);
            return go.transform;
        }

        private static bool Until(Func<bool> done)
        {
            // At most 120 steps of 1/60 s, which is two seconds of engine time.
            for (int i = 0; i < 120 && !done(); i++)
            {
                Engine.Step(1 / 60f);
            }
            return done();
        }

        [Fact]
        public void AnotherPlayersBroadcastsReachTheSamePropsByIndex()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                Peer peer = EnterWithPeer(run);
                // Skip(1) drops the parent's own Transform, which GetComponentsInChildren
                // includes, so the indexes match the coins.
                Transform[] coins = Find("CollectionGold").GetComponentsInChildren<Transform>().Skip(1).ToArray();
                // Index 0 is sent twice; the repeat must not touch any other coin.
                foreach (int coin in new[] { 0, 0, 2 })
                {
                    peer.Send(new C2C_Actor_Brocast { Type = ActionType.Collection, IParams = { coin } });
                }
                Assert.True(run.RunUntil(() => coins[2].position.x > 1000, 1));
                // Coin 1 is still in place and no key exists until it is collected as well.
                Assert.True(coins[0].position.x > 1000 && coins[1].position.x < 1000);
                Assert.Null(Find("Key(Clone)"));
                peer.Send(new C2C_Actor_Brocast { Type = ActionType.Collection, IParams = { 1 } });
                Assert.True(run.RunUntil(() => Find("Key(Clone)") != null, 1));
                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.GetKey });
                // GetKey from the peer gives the key to the peer's actor on this client.
                Assert.True(run.RunUntil(() => Key.s_Instace.isBringKey && Key.s_Instace.actor == PeerActor, 1));

                float box = X("BoxHl");
                peer.Send(new C2C_Actor_Brocast { Type = ActionType.MoveBox, IParams = { 1, 1, 0 } });
                // MoveBox with 1 pushes the box along, and MoveBox with 0 stops it. After 0.2 s to
                // settle, its x must hold steady for 0.5 s.
                Assert.True(run.RunUntil(() => X("BoxHl") > box + 0.5f, 2));
                peer.Send(new C2C_Actor_Brocast { Type = ActionType.MoveBox, IParams = { 0 } });
                run.Run(0.2f);
                box = X("BoxHl");
                run.Run(0.5f);
                Assert.Equal(box, X("BoxHl"));

                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.BoxVertical, IParams = { 1, 0 } });
                // BoxVertical with 1 raises the vertical box above -1.1, and with 0 lowers it back
                // to -3.
                Assert.True(run.RunUntil(() => Y("BoxVl") > -1.1f, 3));
                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.BoxVertical, IParams = { 0, 0 } });
                Assert.True(run.RunUntil(() => Y("BoxVl") <= -3, 3));
                // in bottom mode it sinks under its load and rises back once left
                Find("BoxVl").GetComponent<NumberBoxVl>().isBottom = true;
                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.BoxVertical, IParams = { 1, 0 } });
                Assert.True(run.RunUntil(() => Y("BoxVl") < -3, 2));
                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.BoxVertical, IParams = { 0, 0 } });
                Assert.True(run.RunUntil(() => Y("BoxVl") >= -3, 2));

                Transform wall = Find("Wall").transform;
                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.ControlWall, IParams = { 1, 0 } });
                // a trap destroyed mid-tween leaves the wall's tween playing
                Assert.True(run.RunUntil(() => wall.localScale.x > 1, 2));
                // Destroys a moving platform while the wall is still scaling.
                UnityEngine.Object.Destroy(Find("MoveVl"));
                // The wall finishes at scale 3 with btn_On hidden, and ControlWall 0 brings both
                // back.
                Assert.True(run.RunUntil(() => wall.localScale.x == 3 && Find("btn_On") == null, 2));
                peer.Send(new C2C_Actor_Brocast { Type = (int)GameBrocast.ControlWall, IParams = { 0, 0 } });
                Assert.True(run.RunUntil(() => wall.localScale.x == 1 && Find("btn_On") != null, 2));

                peer.Send(new C2C_Actor_Brocast { Type = ActionType.FallGround, IParams = { 0 } });
                run.Run(0.9f);
                // The falling floor stays at -2.75 for 0.9 seconds, then drops below -4 within one
                // more second.
                Assert.Equal(-2.75f, Y("Floor"));
                Assert.True(run.RunUntil(() => Y("Floor") < -4, 1));
            }
        }

        [Fact]
        public void AfterAResetEveryActorStandsOnItsBornPoint()
        {
            using (GameRun run = new GameRun(players: 2))
            {
                // the peer is gamer 0 on the first point, ours is gamer 1 just right of it
                Peer peer = EnterWithPeer(run, peerFirst: true);
                PeerAt(peer, 5, -2.1f);
                Assert.True(run.RunUntil(() => Math.Abs(PeerActor.transform.position.x - 5) < 0.05f, 2));
                GameObject ground = Find("Ground");
                // The peer's level failure reloads the map on this client too.
                peer.Send(new C2MP_Actor_LevelFailed_Ntt());
                Assert.True(run.RunUntil(() => ground == null && Find("Ground") != null && GameController.Instance.async == null, 2));
                // what the peer's client sends once its map is loaded again
                PeerAt(peer, -4, -2.1f);
                peer.Send(new C2C_Actor_Brocast { Type = ActionType.Reborn });
                run.Run(1);
                // Our actor is back at x -3 on its born point. The peer's actor stands at the -4
                // it sent, on OthersLayer.
                Assert.Equal(-3, Me.position.x, 0.05f);
                Assert.Equal(-4, PeerActor.transform.position.x, 0.05f);
                Assert.Equal(Host.Scenes.OthersLayer, PeerActor.gameObject.layer);
            }
        }
    }
}
