/*
 * Drives each Gamer once per frame, and both systems stop doing anything once the game state is
 * GameOver. The awake system passes GamerInfo to Gamer.Awake. The update system takes one of two
 * paths: a locally controlled Gamer uploads its position on a short timer, and a remote Gamer
 * moves toward the targetPos that SyncGamerData stores.
 */
using UnityEngine;
namespace ETModel
{
    /// <summary>
    /// 组司机
    /// </summary>
    [ObjectSystem]
    public class GamerAwakeSystem : AwakeSystem<Gamer, GamerInfo>
    {
        public override void Awake(Gamer self, GamerInfo a)
        {
            self.Awake(a);
        }
    }

    /// <summary>
    /// 组司机刷新
    /// </summary>
    [ObjectSystem]
    public class GamerUpdateSystem : UpdateSystem<Gamer>
    {
        /// <summary>
        /// The timer is held by the system instance, not by each Gamer.
        /// </summary>
        private float uploadPosTimer=0f;
        private Vector3 tempPos;
        public override void Update(Gamer self)
        {
            if (GameControllerComponent.curGameState == GameState.GameOver) return;
            if (self.hasLocalControl)
            {
                // The upload fires on the first frame after more than 0.025 s has built up, and
                // that frame adds no time. At 60 fps (about 0.0167 s per frame) the timer reads
                // 0.0167, then 0.033, so an upload happens every third frame.
                if (uploadPosTimer > 0.025f)
                {
                    uploadPosTimer = 0;
                    GamerSystem.UpLoadPR(self);
                }
                else
                {
                    uploadPosTimer += Time.deltaTime;
                }
            }
            else
            {
                if (self.actor == null) return;
                var tempDis = (self.gamerTrans.position - self.targetPos).sqrMagnitude;
                // A respawned remote actor that is more than 2 units away (squared distance over
                // 4) snaps to the target instead of sliding. Clearing rebirth means later frames
                // interpolate.
                if (self.actor.rebirth && tempDis > 4)
                {
                    self.gamerTrans.position = self.targetPos;
                    self.actor.rebirth = false;
                }
                else
                {
                    tempPos = self.gamerTrans.position;
                    // Each frame this covers a fraction deltaTime*20 of the gap, for example a
                    // third of it at 60 fps. Lerp clamps that fraction to 1 once deltaTime reaches
                    // 0.05.
                    Vector3 vpos = Vector3.Lerp(self.gamerTrans.position, self.targetPos, Time.deltaTime*20);
                    //特殊处理
                    Vector3 smoothPos = Vector3.Lerp(self.gamerTrans.position, vpos,Time.deltaTime/Time.smoothDeltaTime);
                    // smoothPos moves a further deltaTime/smoothDeltaTime of the way toward vpos.
                    // When the frame time equals its smoothed average, that ratio is 1 and vpos is
                    // used unchanged.
                    self.gamerTrans.position = smoothPos;
                }
            }
        }
    }
}
