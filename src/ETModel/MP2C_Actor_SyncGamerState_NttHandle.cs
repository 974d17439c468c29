/*
 * Passes each game-state notification to GameControllerComponent.Instance.SyncGameState and then
 * finishes at once, since that call is synchronous.
 */
using System;
using ETModel;
using UnityEngine;


namespace ETModel
{
    [MessageHandler]
    public class MP2C_Actor_SyncGamerState_NttHandle : AMHandler<Actor_SyncGamerState_Ntt>
    {
        protected override async ETTask Run(Session session, Actor_SyncGamerState_Ntt message)
        {
            GameControllerComponent.Instance.SyncGameState(message);
            await ETTask.CompletedTask;
        }
    }
}
