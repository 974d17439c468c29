/*
 * Heartbeat settings and timers; Ping is static, so all instances share it.
 */
namespace ETModel
{
	public class HeartBeatComponent : Component
	{
		public int  HeartBeatInterval = 5;
		public float  HeartBeatTimer = 0;

        public static float Ping;

        public bool HeartBeatLock = false;

        public float checkHeartBeatTimer = 0;

    }
}
