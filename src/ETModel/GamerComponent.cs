/*
 * Registry of the room's gamers, keyed by user id, together with the local gamer. Add spawns an
 * actor through GameController and builds the model; Get returns null for unknown ids.
 */
using Google.Protobuf.Collections;
using System.Collections.Generic;

namespace ETModel
{
    public class GamerComponent : Component
    {
        public Gamer myGamer;
        public Dictionary<long, Gamer> idGamers = new Dictionary<long, Gamer>();

        public Gamer Get(long userId)
        {
            Gamer gamer = null;
            idGamers.TryGetValue(userId, out gamer);
            return gamer;
        }

        public bool HasGamer(long userId)
        {
            return idGamers.ContainsKey(userId);
        }

        public void Remove(long userId)
        {
            if (idGamers.ContainsKey(userId))
            {
                idGamers.Remove(userId);
            }
        }

        /// <summary>
        /// A duplicate id returns early, so the second gamer gets no actor and is not stored.
        /// hasLocalControl and RoomID must be set before Add is called, because the actor is
        /// generated from them.
        /// </summary>
        public void Add(long userId, Gamer gamer)
        {
            if (this.HasGamer(userId))
            {
                return;
            }

            idGamers.Add(userId, gamer);
            gamer.actor = GameController.Instance.GenerateActor(gamer.hasLocalControl, gamer.RoomID);

            gamer.gamerTrans = gamer.actor.transform;
            GamerSystem.GenerateGamerModel(gamer);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
