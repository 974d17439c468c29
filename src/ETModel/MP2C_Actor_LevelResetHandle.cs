/*
 * Passes each MP2C_Actor_LevelReset message to GameControllerComponentSystem.MapReset, acting on
 * the static GameControllerComponent.Instance; the session is not used.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_LevelResetHandle : AMHandler<MP2C_Actor_LevelReset>
    {
        protected override async ETTask Run(Session session, MP2C_Actor_LevelReset message)
        {
            GameControllerComponentSystem.MapReset(GameControllerComponent.Instance, message);
            await ETTask.CompletedTask;
        }
    }
}
