/*
 * Room-level gamer operations: filling the registry on entry, removing gamers who left, looking up
 * a gamer by room slot, clearing, and applying position sync. EnterGame adds the local gamer
 * first, marked as local, then each listed gamer not already present. SyncGamers skips entries
 * whose ids are unknown.
 */
namespace ETModel
{
    using Google.Protobuf.Collections;
    using System.Collections.Generic;

    public static class GamerComponentSystem
    {
        /// <summary>
        /// Local control is set before Add because Add picks the actor from hasLocalControl; if
        /// msg.Gamers also lists the local user, Get finds that user and it is not created again.
        /// </summary>
        public static void EnterGame(this GamerComponent self, Actor_GamerEnterRoom_Ntt msg)
        {
            GamerInfo gamerInfo = msg.MyGamer;

            Gamer gamer = GamerFactory.Create(gamerInfo);
            GamerSystem.SetLocalControl(gamer);

            self.myGamer = gamer;
            self.Add(gamerInfo.UserID, gamer);

            for (int i = 0; i < msg.Gamers.Count; i++)
            {
                gamerInfo = msg.Gamers[i];

                gamer = self.Get(gamerInfo.UserID);

                if (gamer == null)
                {
                    gamer = GamerFactory.Create(gamerInfo);
                    self.Add(gamer.UserID, gamer);
                }
            }
        }

        public static void ResetAllGamersPos(this GamerComponent self, int mapIndex)
        {
            GameController.Instance.SwitchScene(mapIndex, false, true);
        }

        /// <summary>
        /// Removes the leaving user's actor, then disposes every gamer flagged IsDisconnect; the
        /// leaving gamer leaves the registry only if it carries that flag.
        /// </summary>
        public static void GamerLeaveGame(this GamerComponent self, MP2C_Actor_LeaveGame_Ntt msg)
        {
            GameController.Instance.RemoveAcotr(self.Get(msg.UserID).actor);

            self.ClearDisconnectGamer();
        }

        /// <summary>
        /// Clear All Disconnect Gamer
        /// </summary>
        /// <param name="self"></param>
        public static void ClearDisconnectGamer(this GamerComponent self)
        {
            // Disconnected gamers are collected first, because removing from idGamers while
            // enumerating its Values would throw.
            List<Gamer> disconnectGamers = new List<Gamer>();
            foreach (Gamer gamer in self.idGamers.Values)
            {
                if (gamer.IsDisconnect)
                {
                    disconnectGamers.Add(gamer);

                }
            }

            for (int i = 0; i < disconnectGamers.Count; i++)
            {
                var item = disconnectGamers[i];
                self.Remove(item.UserID);
                item.Dispose();
            }
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order, or null if there is none.
        /// </summary>
        public static Gamer GetGamerByRoomID(this GamerComponent self, int roomId)
        {
            foreach (Gamer gamer in self.idGamers.Values)
            {
                if (gamer.RoomID == roomId)
                {
                    return gamer;
                }
            }
            return null;
        }

        /// <summary>
        /// Disposes each gamer, which destroys its GameObject, then empties the map; myGamer is not
        /// reset here.
        /// </summary>
        public static void Clear(this GamerComponent self)
        {
            foreach (Gamer gamer in self.idGamers.Values)
            {
                gamer.Dispose();
            }

            self.idGamers.Clear();
        }

        public static void SyncGamers(this GamerComponent self, MP2C_Actor_SyncPR_Ntt msg)
        {
            RepeatedField<GamerData> gamerDatas = msg.GamerDatas;
            for (int i = 0; i < gamerDatas.Count; i++)
            {
                Gamer gamer = self.Get(gamerDatas[i].UserID);
                if (gamer == null)
                {
                    continue;
                }
                GamerSystem.SyncGamerData(gamer, gamerDatas[i]);
            }
        }
    }
}
