/*
 * Responds to a server kick notice by switching to the admin-kick end scene and ending the game,
 * unless the client is at role choice.
 */
using System;
using ETModel;

namespace ETModel
{
    [MessageHandler]
    public class G2C_KickGamer_NttHandle : AMHandler<G2C_Actor_KickGamer_Ntt>
    {
        protected override async ETTask Run(Session session, G2C_Actor_KickGamer_Ntt message)
        {
            // While in GameState.ChoiceRole the notice is ignored and nothing changes.
            if (GameControllerComponent.curGameState != GameState.ChoiceRole)
            {
                GameController.Instance.SwitchScene((int)GameOverEnum.AdminKick, true, false);
                GameController.Instance.GameOver();
                // isKick is set only after SwitchScene and GameOver have run.
                GameController.Instance.isKick = true;
            }
            await ETTask.CompletedTask;
        }
    }
}
