/*
 * Keeps a heartbeat running on the session. The update system adds up unscaled time. Once the
 * configured interval is reached and no call is pending, it starts an async heartbeat call and
 * stores the round-trip time in the static Ping. HeartBeatLock blocks a second call while one is
 * in flight. A failed call disconnects: the session is disposed and nulled, the connected flag is
 * cleared, the component is removed and the disconnect UI is shown.
 */
using System;
using UnityEngine;

using ETModel;

namespace ETModel
{
    [ObjectSystem]
    public class HeartBeatComponentAwakeSystem : AwakeSystem<HeartBeatComponent>
    {
        public override void Awake(HeartBeatComponent self)
        {
            self.HeartBeatTimer = 0;
            self.HeartBeatLock = false;
            // The interval is compared against summed frame times, so it is read as seconds.
            self.HeartBeatInterval = ClientStaticConfig.Instance.HeartBeatInterval;
        }
    }
    
    [ObjectSystem]
    public class HeartBeatComponentUpdateSystem : UpdateSystem<HeartBeatComponent>
    {
        public override void Update(HeartBeatComponent self)
        {
            // The timer keeps growing while a call is pending. If the interval has already passed
            // by the time the reply arrives, the next heartbeat starts on the following frame.
            if (!self.HeartBeatLock && self.HeartBeatTimer >= self.HeartBeatInterval)
            {
                HeartBeatComponentSystem.SendHearBeat(self).Coroutine();
                self.HeartBeatTimer = 0;
            }
            else
            {
                // Unscaled time keeps the heartbeat going while timeScale is paused or slowed.
                self.HeartBeatTimer += Time.unscaledDeltaTime;
            }
        }
    }

    public static class HeartBeatComponentSystem
    {
        public static async ETVoid SendHearBeat(this HeartBeatComponent self)
        {
            try
            {
                float sendTime = Time.realtimeSinceStartup;
                self.HeartBeatLock = true;
                // If Call throws, the lock is never released here; the catch disconnects instead.
                var r2CHeartBeat = (R2C_HeartBeat) await SessionComponent.Instance.Session.Call(new C2R_HeartBeat());
                self.HeartBeatLock = false;
                // Ping is the round trip in seconds, measured with realtimeSinceStartup.
                HeartBeatComponent.Ping = Time.realtimeSinceStartup - sendTime;
            }
            catch (Exception e)
            {
                Disconnect(self);
                Log.Info("掉线TODO!");
            }
        }

        public static void Disconnect(this HeartBeatComponent self)
        {
            SessionComponent.Instance.Session?.Dispose();
            SessionComponent.Instance.Session = null;
            GlobalData.isConnect = false;
            
            if (Game.Scene.GetComponent<HeartBeatComponent>() != null)
            {
                Game.Scene.RemoveComponent<HeartBeatComponent>();
            }
            // ShowUI gets true as its second argument outside the menu and false in the menu.
            if (GameState.Menu != GameControllerComponent.curGameState)
            {
                UIManager.Instance.ShowUI(UIType.UIDisconnect, true);
            }
            else
            {
                UIManager.Instance.ShowUI(UIType.UIDisconnect, false);
            }
        }
    }
}
