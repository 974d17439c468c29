/*
 * Builds a local gamer from the gamer data in each Actor_GamerJoinRoom_Ntt and registers it in the
 * scene's GamerComponent, keyed by its UserID.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_GamerJoinRoom_NttHandle : AMHandler<Actor_GamerJoinRoom_Ntt>
    {
        protected override async ETTask Run(Session session, Actor_GamerJoinRoom_Ntt message)
        {
            var gamer = GamerFactory.Create(message.Gamer);
            Game.Scene.GetComponent<GamerComponent>().Add(gamer.UserID, gamer);
            await ETTask.CompletedTask;
        }
    }
}
