/*
 * Routes each C2C_Actor_SwitchDoor message to GameControllerComponentSystem.PlayerSwitchDoor on
 * the static GameControllerComponent.Instance; the Session argument goes unused.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class C2C_Actor_SwitchDoorHandle : AMHandler<C2C_Actor_SwitchDoor>
    {
        protected override async ETTask Run(Session session, C2C_Actor_SwitchDoor message)
        {
            GameControllerComponentSystem.PlayerSwitchDoor(GameControllerComponent.Instance, message);
            await ETTask.CompletedTask;
        }
    }
}
