/*
 * Handles each incoming C2C_Actor_Brocast by forwarding it, with the static
 * GameControllerComponent.Instance, to GameControllerComponentSystem.SyncSceneProps.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class C2C_Actor_BrocastHandle : AMHandler<C2C_Actor_Brocast>
    {
        protected override async ETTask Run(Session session, C2C_Actor_Brocast message)
        {
            GameControllerComponentSystem.SyncSceneProps(GameControllerComponent.Instance, message);
            // The work is synchronous, so awaiting a completed task only satisfies the async
            // signature.
            await ETTask.CompletedTask;
        }
    }
}
