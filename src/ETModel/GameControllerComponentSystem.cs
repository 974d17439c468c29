/*
 * Drives a match on the client from server messages: entering a room, switching and resetting
 * maps, applying state changes and replaying other players' scene-prop broadcasts onto scene
 * singletons. Every state change goes through SetGameState, which raises a LeaveGameState event
 * for the old state before it stores and enters the new one. The map step is picked with Unity's
 * Random seeded from the server's map info, so clients that share a seed and a map list pick the
 * same step. Leaving clears the gaming flag, resets the state to None, tells the server and then
 * raises LeaveGame.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// Broadcast kinds matched against C2C_Actor_Brocast.Type; Collect is 1 and the rest count up,
    /// so PlayerChange is 8.
    /// </summary>
    public enum GameBrocast
    {
        Collect = 1,
        GetKey,
        FallGround,
        BoxVertical,
        OpenDoor,
        BoxHor,
        ControlWall,
        PlayerChange
    }

    public static class GameControllerComponentSystem
    {
        /// <summary>
        /// Builds the room and starts a match. mapTempList must not be empty, because an empty list
        /// makes Random.Range(0, 0) return 0 and the indexing then fails; with three entries,
        /// Random.Range(0, 3) yields an index from 0 to 2. Gamers are created before isGaming is
        /// set, and SyncGameState ignores updates until that flag is true.
        /// </summary>
        public static void EnterGame(this GameControllerComponent self, Actor_GamerEnterRoom_Ntt msg)
        {
            GamerComponent gamerManager = Game.Scene.GetComponent<GamerComponent>();

            self.curMapInfo = msg.MapInfo;
            // This reseeds Unity's global Random, which also affects any other code that draws
            // from it afterwards.
            Random.InitState(self.curMapInfo.RandomSeed);
            List<int> mapTempList = GameController.Instance.mapTempList;
            self.MapStep = mapTempList[Random.Range(0, mapTempList.Count)];
            gamerManager.EnterGame(msg);
            MapHelper.EnterMapAsync("d").Coroutine();
            self.isGaming = true;
            self.RoomId = msg.RoomId;
            GameController.Instance.SwitchScene(self.MapStep);
        }

        /// <summary>
        /// Drops state updates unless a match is running; the message's int is cast to GameState as
        /// it is.
        /// </summary>
        public static void SyncGameState(this GameControllerComponent self, Actor_SyncGamerState_Ntt message)
        {
            if (!self.isGaming)
            {
                return;
            }

            GameState gameState = (GameState)message.GameState;
            self.SetGameState(gameState, message);
        }


        /// <summary>
        /// Order matters here. The leave event carries the old state, then the static curGameState
        /// is replaced before the enter event, so EnterGameState handlers see the new value.
        /// Setting the same state again still fires both events.
        /// </summary>
        public static void SetGameState(this GameControllerComponent self, GameState gameState, Actor_SyncGamerState_Ntt message)
        {
            self.LeaveGameState(GameControllerComponent.curGameState);
            GameControllerComponent.curGameState = gameState;
            self.EnterGameState(GameControllerComponent.curGameState, message);
        }

        public static void LeaveGameState(this GameControllerComponent self, GameState gameState)
        {
            Game.EventSystem.Run("LeaveGameState", (int)gameState);
        }

        /// <summary>
        /// Disposes every gamer, then resets to None with a null message; EnterGameState never
        /// reads the message, so passing null here is harmless.
        /// </summary>
        public static void Clear(this GameControllerComponent self)
        {
            GamerComponent gamerManager = Game.Scene.GetComponent<GamerComponent>();
            gamerManager.Clear();
            self.SetGameState(GameState.None, null);
        }

        /// <summary>
        /// Only GameOver does local work, which is showing UIEnd; every state, GameOver included,
        /// then raises EnterGameState with its int value.
        /// </summary>
        public static void EnterGameState(this GameControllerComponent self, GameState gameState, Actor_SyncGamerState_Ntt message)
        {
            switch (gameState)
            {
                case GameState.GameOver:
                    self.HandleGameOver();
                    break;
                case GameState.None:
                    break;
                case GameState.Idle:
                    break;
                case GameState.Wait:

                    break;
                case GameState.Ready:

                    break;
                case GameState.InGame:

                    break;
            }

            Game.EventSystem.Run("EnterGameState", (int)gameState);
        }

        public static void HandleGameOver(this GameControllerComponent self)
        {

            UIManager.Instance.ShowUI("UIEnd");
        }

        /// <summary>
        /// Applies another client's scene interaction. IParams holds per-type data: ids to act on
        /// for Collect, FallGround and OpenDoor; a flag and a box id for BoxVertical; flag, bool
        /// flag and box id for BoxHor; a flag and a wall id for ControlWall. Cases that need a
        /// gamer skip an unknown UserID, and IParams lists that are too short are skipped rather
        /// than indexed.
        /// </summary>
        public static void SyncSceneProps(this GameControllerComponent self, C2C_Actor_Brocast message)
        {
            RepeatedField<int> iparams = message.IParams;
            RepeatedField<float> fparams = message.FParams;
            GamerComponent gamerManager = Game.Scene.GetComponent<GamerComponent>();
            switch (message.Type)
            {
                case (int)GameBrocast.Collect:
                    {
                        foreach (int index in iparams)
                        {
                            CollectionGold.s_Instance.DestroyCollection(index);
                        }
                    }
                    break;
                case (int)GameBrocast.GetKey:
                    {
                        Gamer gamer = gamerManager.Get(message.UserID);
                        if (gamer == null)
                        {
                            break;
                        }
                        Key.s_Instace.actor = gamer.actor;
                        Key.s_Instace.isBringKey = true;
                    }
                    break;
                case (int)GameBrocast.FallGround:
                    {
                        foreach (int id in iparams)
                        {
                            FallGround.s_Instance.GroundDown(id);
                        }
                    }
                    break;
                case (int)GameBrocast.BoxVertical:
                    {
                        Gamer gamer = gamerManager.Get(message.UserID);
                        // Needs index 0 as the flag and index 1 as the box id; a flag of 0 removes
                        // the box and any other value adds a moving box.
                        if (gamer == null || iparams.Count < 2)
                        {
                            break;
                        }
                        //Down
                        if (iparams[0] == 0)
                        {
                            BaseBox.s_Instance.RemoveBox(iparams[1], gamer.actor, BoxType.BoxVl);
                        }
                        //up
                        else
                        {
                            BaseBox.s_Instance.AddMoveBox(iparams[1], gamer.actor, BoxType.BoxVl);
                        }
                    }
                    break;
                case (int)GameBrocast.OpenDoor:
                    {
                        // The countdown is delayed once per broadcast, then each listed button is
                        // switched off.
                        UICountDown.s_Instance.SecondDelay();
                        foreach (int index in iparams)
                        {
                            BtnCountDown.s_Instance.BtnOff(index);
                        }
                    }
                    break;
                case (int)GameBrocast.BoxHor:
                    {
                        Gamer gamer = gamerManager.Get(message.UserID);
                        if (gamer == null || iparams.Count < 1)
                        {
                            break;
                        }
                        // Removal needs only the flag and passes -1 as the box id. Adding needs
                        // three entries: index 1 equal to 1 becomes the bool argument and index 2
                        // is the box id.
                        if (iparams[0] == 0)
                        {
                            BaseBox.s_Instance.RemoveBox(-1, gamer.actor, BoxType.BoxHl);
                        }
                        else
                        {
                            if (iparams.Count < 3)
                            {
                                break;
                            }
                            BaseBox.s_Instance.AddMoveBox(iparams[2], gamer.actor, BoxType.BoxHl, iparams[1] == 1);
                        }
                    }
                    break;
                case (int)GameBrocast.ControlWall:
                    {
                        if (iparams.Count < 2)
                        {
                            break;
                        }
                        // For example, IParams {0, 5} calls WallScale(5, true); index 0 must equal
                        // 0 for the bool argument to be true.
                        BaseWall.s_Instance.WallScale(iparams[1], iparams[0] == 0);
                    }
                    break;
                case (int)GameBrocast.PlayerChange:
                    {
                        Gamer gamer = gamerManager.Get(message.UserID);
                        if (gamer == null)
                        {
                            break;
                        }
                        // Only remote actors move to layer 10, marked reborn so they jump to their
                        // next synced spot. The local player's layer is left as it is.
                        if (!gamer.hasLocalControl)
                        {
                            gamer.actor.gameObject.layer = 10;
                            gamer.actor.rebirth = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the leave request and swallows any exception, so BackToHall still raises LeaveGame
        /// when the call fails.
        /// </summary>
        public static async ETTask DiscnonnectToMapServer(this GameControllerComponent self)
        {
            try
            {
                await SessionComponent.Instance.Session.Call(new C2G_LeaveGame_NttReq());

            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Uses the same seeded map pick as EnterGame but keeps the existing gamers; it is ignored
        /// when no match is running.
        /// </summary>
        public static void MapChange(this GameControllerComponent self, MP2C_Actor_MapChange_Ntt msg)
        {
            if (!self.isGaming)
            {
                return;
            }
            GamerComponent gamerManager = Game.Scene.GetComponent<GamerComponent>();
            self.curMapInfo = msg.MapInfo;
            Random.InitState(self.curMapInfo.RandomSeed);
            List<int> mapTempList = GameController.Instance.mapTempList;
            self.MapStep = mapTempList[Random.Range(0, mapTempList.Count)];
            MapHelper.EnterMapAsync("").Coroutine();
            GameController.Instance.SwitchScene(self.MapStep);
        }

        /// <summary>
        /// Keeps the current MapStep and repositions the gamers through SwitchScene for that step.
        /// </summary>
        public static void MapReset(this GameControllerComponent self, MP2C_Actor_LevelReset msg)
        {
            GamerComponent gamerManager = Game.Scene.GetComponent<GamerComponent>();
            gamerManager.ResetAllGamersPos(self.MapStep);
            MapHelper.EnterMapAsync("").Coroutine();
        }

        public static void GamerCompleted(this GameControllerComponent self, MP2C_Actor_LevelCompleted_Ntt msg)
        {
        }

        /// <summary>
        /// A State of 1 passes true to SwtitchDoor and any other value passes false; unknown users
        /// are ignored.
        /// </summary>
        public static void PlayerSwitchDoor(this GameControllerComponent self, C2C_Actor_SwitchDoor msg)
        {
            GamerComponent gamerManager = Game.Scene.GetComponent<GamerComponent>();

            Gamer gamer = gamerManager.Get(msg.UserId);
            if (gamer == null)
            {
                return;
            }

            gamer.actor.SwtitchDoor(msg.State == 1);
        }

        /// <summary>
        /// Marks the local player's actor dead whatever the message holds.
        /// </summary>
        public static void GamerFailed(this GameControllerComponent self, MP2C_Actor_LevelFailed_Ntt msg)
        {
           
            PlayerController.Instance.actor.SetDead();
        }

        public static void MySelfFailed(this GameControllerComponent self)
        {
            self.WaitBackToHall(1);
        }

        /// <summary>
        /// isGaming is cleared first, so SyncGameState and MapChange drop late messages while the
        /// leave call is awaited.
        /// </summary>
        public static async ETTask BackToHall(this GameControllerComponent self)
        {
            //关闭战斗中的状态
            self.isGaming = false;
            self.SetGameState(GameState.None, null);

            await self.DiscnonnectToMapServer();

            //通知界面层 - 退出房间
            Game.EventSystem.Run("LeaveGame");
        }

        /// <summary>
        /// BackToHall is started without being awaited, and the timer wait then runs alongside it.
        /// </summary>
        public static async void WaitBackToHall(this GameControllerComponent self, int type)
        {
            self.BackToHall().Coroutine();
            TimerComponent timerComponent = Game.Scene.GetComponent<TimerComponent>();
            await timerComponent.WaitAsync(50);
        }

        /// <summary>
        /// Send does not wait for a reply, unlike the Call used when leaving the game.
        /// </summary>
        public static void LevelCompleted(this GameControllerComponent self)
        {
            C2MP_Actor_LevelCompleted_Ntt msg = new C2MP_Actor_LevelCompleted_Ntt();
            Game.Scene.GetComponent<SessionComponent>().Session.Send(msg);
        }

        public static void LevelFailed(this GameControllerComponent self)
        {
            C2MP_Actor_LevelFailed_Ntt msg = new C2MP_Actor_LevelFailed_Ntt();
            Game.Scene.GetComponent<SessionComponent>().Session.Send(msg);
        }
    }
}
