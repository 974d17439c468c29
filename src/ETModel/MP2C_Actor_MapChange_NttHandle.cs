/*
 * Forwards each MP2C_Actor_MapChange_Ntt to GameControllerComponentSystem.MapChange on the static
 * GameControllerComponent.Instance; the session goes unused.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_MapChange_NttHandle : AMHandler<MP2C_Actor_MapChange_Ntt>
    {
        protected override async ETTask Run(Session session, MP2C_Actor_MapChange_Ntt message)
        {
            GameControllerComponentSystem.MapChange(GameControllerComponent.Instance, message);
            await ETTask.CompletedTask;
        }
    }
}
