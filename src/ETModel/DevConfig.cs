/*
 * Static client settings for version, download source count, chat type and voice toggles.
 * GetVersion formats Version with two decimals, so 1.02f gives "1.02".
 */
namespace ETModel
{
    public static class DevConfig
    {
        public static float Version = 1.02f;
        public static int DownloadSources = 3;

        public static int ChatType = 1;
        public static bool EnableMicrophone = true;
        public static bool EnableVoice = true;

        public static string GetVersion()
        {
            return DevConfig.Version.ToString("0.00");
        }
    }
}
