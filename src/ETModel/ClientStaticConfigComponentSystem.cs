using System;

namespace ETModel
{
    public static class ClientStaticConfigComponentSystem
    {
        /// <summary>
        /// Raw JSON goes to the ad SDK first and is then parsed into ClientStaticConfig.Instance.
        /// Any exception is logged as an error, and Instance then stays unchanged.
        /// </summary>
        public static async ETTask DownloadConfig(this ClientStaicConfigComponent self)
        {
            try
            {
            	using (UnityWebRequestAsync request = ComponentFactory.Create<UnityWebRequestAsync>())
            	{
                    string url = GlobalDefine.GetClientStaticConfigUrl();
		            await request.DownloadAsync(url);
                    string config = request.Request.downloadHandler.text;

                    ADMgr.Instance.InitSDK(config);
                    ClientStaticConfig.Instance = JsonHelper.FromJson<ClientStaticConfig>(config);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
