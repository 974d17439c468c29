/*
 * Client-side record of one player: server ids and info, flags for connection and life, the scene
 * transforms and actor that represent the player, and the last synced target position and
 * rotation. Awake stores the info and makes a fresh position sync message. Dispose resets the
 * flags, destroys the GameObject of gamerTrans and then disposes the base, so gamerTrans must be
 * set, which GamerComponent.Add does.
 */
using System;
using UnityEngine;

namespace ETModel
{
	public sealed class Gamer: Entity
	{

        public long UserID { get; set; }
        public int RoomID { get; set; }

        public GamerInfo gamerInfo { get; private set; }


        public void Awake(GamerInfo gamerinfo)
		{
            this.gamerInfo = gamerinfo;
            syncPRMsg = new C2MP_Actor_SyncPR_Ntt();

            IsDisconnect = false;
        }

        //是否断开链接
        public bool IsDisconnect;

        //是否存活
        public bool IsSurvial;
        // 是否死亡
        public bool IsDead;

        public UnityEngine.Transform gamerTrans;
        public UnityEngine.Transform cmdModelTrans;
        public UnityEngine.Transform modelTrans;

        public Actor actor;

        //玩家状态
        public int gamerState;

        //玩家方向
        public int gamerDmag;

        //是否可操控
        public bool hasLocalControl { get; set; }

        public C2MP_Actor_SyncPR_Ntt syncPRMsg;

        public Vector3 targetPos;

        public float targetRot;

        public override void Dispose()
        {
            // A repeated Dispose returns here, before the GameObject is destroyed a second time.
            if (this.IsDisposed)
            {
                return;
            }
            this.IsDead = false;
            this.hasLocalControl = false;
            this.IsDisconnect = false;

            UnityEngine.Object.Destroy(gamerTrans.gameObject);
            base.Dispose();
        }
    }
}
