/*
 * Passes each Actor_GamerEnterRoom_Ntt to GameControllerComponentSystem.EnterGame, using the
 * GameControllerComponent fetched from Game.Scene rather than the static Instance.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_GamerEnterRoom_NttHandle : AMHandler<Actor_GamerEnterRoom_Ntt>
    {
        protected override async ETTask Run(Session session, Actor_GamerEnterRoom_Ntt message)
        {
            GameControllerComponentSystem.EnterGame(Game.Scene.GetComponent<GameControllerComponent>(), message);
            await ETTask.CompletedTask;
        }
    }
}
