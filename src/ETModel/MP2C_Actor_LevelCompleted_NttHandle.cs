/*
 * Hands each MP2C_Actor_LevelCompleted_Ntt to GameControllerComponentSystem.GamerCompleted on the
 * static GameControllerComponent.Instance; the handler itself keeps no state.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_LevelCompleted_NttHandle : AMHandler<MP2C_Actor_LevelCompleted_Ntt>
    {
        protected override async ETTask Run(Session session, MP2C_Actor_LevelCompleted_Ntt message)
        {
            GameControllerComponentSystem.GamerCompleted(GameControllerComponent.Instance, message);
            await ETTask.CompletedTask;
        }
    }
}
