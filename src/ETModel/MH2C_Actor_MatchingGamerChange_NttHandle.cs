/*
 * Accepts MH2C_Actor_MatchingGamerChange_Ntt messages without acting on them; the handler
 * completes immediately and ignores both session and message.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class MH2C_Actor_MatchingGamerChange_NttHandle : AMHandler<MH2C_Actor_MatchingGamerChange_Ntt>
    {
        protected override async ETTask Run(Session session, MH2C_Actor_MatchingGamerChange_Ntt message)
        {
            await ETTask.CompletedTask;
        }
    }
}
