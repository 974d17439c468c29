/*
 * Sends each MP2C_Actor_LevelFailed_Ntt to GameControllerComponentSystem.GamerFailed, acting on
 * the static GameControllerComponent.Instance; the session is not used.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_LevelFailed_NttHandle : AMHandler<MP2C_Actor_LevelFailed_Ntt>
    {
        protected override async ETTask Run(Session session, MP2C_Actor_LevelFailed_Ntt message)
        {
            GameControllerComponentSystem.GamerFailed(GameControllerComponent.Instance, message);
            await ETTask.CompletedTask;
        }
    }
}
