/*
 * Forwards each MP2C_Actor_LeaveGame_Ntt, together with the GamerComponent taken from Game.Scene,
 * to GamerComponentSystem.GamerLeaveGame.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_LeaveGame_NttHandle : AMHandler<MP2C_Actor_LeaveGame_Ntt>
    {
        protected override async ETTask Run(Session session, MP2C_Actor_LeaveGame_Ntt message)
        {
            GamerComponentSystem.GamerLeaveGame(Game.Scene.GetComponent<GamerComponent>(), message);
            await ETTask.CompletedTask;
        }
    }
}
