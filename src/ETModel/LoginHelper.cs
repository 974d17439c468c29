/*
 * Connects to the configured game server, and only after its first heartbeat reply makes that
 * session current, sets the connected flag and makes sure a heartbeat component exists; any
 * failure only clears the flag and logs.
 */
using System;

namespace ETModel
{
    public static class LoginHelper
    {
        /// <summary>
        /// 连接游戏服务器: 首次登录和断线重连都走这里
        /// </summary>
        public static async ETTask OnReconnectLoginAsync()
        {
            try
            {
                Session session = Game.Scene.GetComponent<NetOuterComponent>().Create(ClientStaticConfig.Instance.GameServerAdress);
                // 连接要等第一次应答才算成功
                await session.Call(new C2R_HeartBeat());
                (Game.Scene.GetComponent<SessionComponent>() ?? Game.Scene.AddComponent<SessionComponent>()).Session = session;
                GlobalData.isConnect = true;
                // A reconnect finds the heartbeat component already present, so it is added only
                // once.
                if (Game.Scene.GetComponent<HeartBeatComponent>() == null)
                {
                    Game.Scene.AddComponent<HeartBeatComponent>();
                }
                Log.Info($"登录成功: {ClientStaticConfig.Instance.GameServerAdress}");
            }
            catch (Exception e)
            {
                GlobalData.isConnect = false;
                Log.Error($"登录失败: {e.Message}");
            }
        }
    }
}
