/*
 * Accepts G2C_MatchingGamerChange_Ntt messages but takes no action; Run finishes at once with an
 * already completed task.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class G2C_MatchingGamerChange_Ntt_NttHandle : AMHandler<G2C_MatchingGamerChange_Ntt>
    {
        protected override async ETTask Run(Session session, G2C_MatchingGamerChange_Ntt message)
        {
            await ETTask.CompletedTask;
        }
    }
}
