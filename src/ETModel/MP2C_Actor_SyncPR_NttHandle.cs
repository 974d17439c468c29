/*
 * Passes each position and state notification to the scene's GamerComponent.SyncGamers and then
 * finishes at once, with no awaited work.
 */
using System;
using ETModel;
using UnityEngine;


namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_SyncPR_NttHandle : AMHandler<MP2C_Actor_SyncPR_Ntt>
    {
        protected override async ETTask Run(Session session, MP2C_Actor_SyncPR_Ntt message)
        {
            Game.Scene.GetComponent<GamerComponent>().SyncGamers(message);
            await ETTask.CompletedTask;
        }
    }
}
