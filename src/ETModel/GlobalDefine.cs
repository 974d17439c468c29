/*
 * Builds resource names and URLs. UI bundle names come from a fixed folder. Config URLs combine
 * the URL prefix, the version from DevConfig and the download-source name. The asset bundle URL
 * comes from ClientStaticConfig.Instance instead, so it can only be built after that config is
 * loaded.
 */
using UnityEngine;

namespace ETModel
{
	public static class GlobalDefine
	{
        //ui资源路径
        public static readonly string UIPath = "ui";

        //场景资源名
        public static readonly string MapPreviewABName = "map_preview";

        //获取UI的AB包名
        public static string GetUIABBundle(string uiname)
        {
            // The whole path is lowercased, for example "UILogin" gives "ui/uilogin".
            return (UIPath +"/"+ uiname).ToLower();
        }

        //根据UI组件名称获取UI名
        public static string GetUINameByTypeName(string type)
        {
            // Every occurrence of "Component" is removed, for example "UILoginComponent" gives
            // "UILogin".
            return type.Replace("Component","");
        }

        //获取URL前缀
        public static string GetURLPre()
        {
            return "http://res.example/PicoPark/";
        }

        //客户端配置URL
        public static string GetClientStaticConfigUrl()
        {
            string curVersion = DevConfig.GetVersion();
            string channelString = DevConfig.DownloadSources.ToString();
            // The result has the form prefix + "ClientConfig/" + version + "/ClientStaticConfig_"
            // + source + ".json".
            return GetURLPre()  + "ClientConfig/" + curVersion + "/ClientStaticConfig_" + channelString + ".json";
        }
        
        //AB包服务器资源根目录
        public static string GetAssetBundleServerUrl()
        {
            // The "/Android/" folder is appended whatever the running platform is.
            return ClientStaticConfig.Instance.ResourceAdress + "/Android/";
        }

        //动态配置
        public static string GetClientDynamicConfigUrl()
        {
            string curVersion = DevConfig.GetVersion();
            string channelString = DevConfig.DownloadSources.ToString();
            return GetURLPre()  + "ClientConfig/" + curVersion + "/ClientDynamicConfig_" + channelString + ".json";
        }
        
        
    }
}
