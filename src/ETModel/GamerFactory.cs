/*
 * Builds a Gamer through ComponentFactory with its info, then copies UserID and RoomID from that
 * info.
 */
namespace ETModel
{
    public static class GamerFactory
    {
        public static Gamer Create(GamerInfo gamerInfo)
        {
            Gamer gamer = ComponentFactory.Create<Gamer, GamerInfo>(gamerInfo);

            gamer.UserID = gamerInfo.UserID;
            gamer.RoomID = gamerInfo.RoomID;
            return gamer;
        }
    }
}
