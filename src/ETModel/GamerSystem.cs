/*
 * Extension methods that move and synchronize a Gamer. Local input translates the transform.
 * UpLoadPR packs the transform position, animation state and facing into the Gamer's reusable sync
 * message and sends it on the scene session. SyncGamerData only stores incoming positions in
 * targetPos, and the update system then interpolates toward it. ResetPos sets both the transform
 * and targetPos, so interpolation has nothing left to chase.
 */
using UnityEngine;


namespace ETModel
{
    public static class GamerSystem
    {
        /// <summary>
        /// 设置本地玩家操作
        /// </summary>
        public static void SetLocalControl(this Gamer self)
        {
            // A Gamer marked this way takes the upload branch of the update system instead of the
            // interpolation branch.
            self.hasLocalControl = true;
        }

        /// <summary>
        /// 直接重置玩家位置
        /// </summary>
        public static void ResetPos(this Gamer self,Vector3 pos)
        {
            self.gamerTrans.position = pos;
            // Setting targetPos as well keeps a remote Gamer from being lerped back to its old
            // target.
            self.targetPos = pos;
        }

        /// <summary>
        /// 生成司机
        /// </summary>
        public static void GenerateGamerModel(this Gamer self)
        {
        }

        /// <summary>
        /// 输入的方向
        /// </summary>
        /// <param name="self"></param>
        /// <param name="moveDir"></param>
        public static void SetInput(this Gamer self, Vector3 moveDir)
        {
            if (self.gamerTrans != null)
            {
                // Translate works in the transform's local space by default, so moveDir acts as a
                // per-second velocity scaled by the frame time.
                self.gamerTrans.Translate(moveDir*Time.deltaTime);
            }
        }

        /// <summary>
        /// 同步司机数据
        /// </summary>
        /// <param name="self"></param>
        /// <param name="data"></param>
        public static void SyncGamerData(this Gamer self, GamerData data)
        {
            // Only X and Y are used. Going through Vector2 leaves z at 0, so every synced target
            // lies on the z=0 plane.
            Vector3 pos = new Vector2(data.X, data.Y);
            self.targetPos = pos;
            self.actor.CurState = (ActorAniamtionState) data.State;
            // RY above 0 means facing right, which matches UpLoadPR sending 1 or -1.
            self.actor.UpdateFacing(data.RY > 0);
        }

      
       
        

        /// <summary>
        /// 上传位置信息
        /// </summary>
        /// <param name="self"></param>
        public static void UpLoadPR(this Gamer self)
        {
            // Positions are sent only in the Ready or InGame state; in other states the call does
            // nothing, even though the update system keeps calling it.
            if (GameState.InGame == GameControllerComponent.curGameState|| GameState.Ready == GameControllerComponent.curGameState)
            {
                if (self.gamerTrans != null)
                {
                    var data = new GamerData();
                    Vector3 pos = self.gamerTrans.position;
                    data.UserID = self.UserID;
                    data.X = pos.x;
                    data.Y = pos.y;
                    data.State = self.actor.state;
                    data.RY = self.actor.faceRight ? 1 : -1;
                    // The same message object on the Gamer is reused, and its Data is replaced on
                    // every send.
                    self.syncPRMsg.Data = data;
                    Game.Scene.GetComponent<SessionComponent>().Session.Send(self.syncPRMsg);
                }
            }
        }
    }
}
