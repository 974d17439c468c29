/*
 * Holds the client settings that are shared through the static Instance: ad switches, server and
 * resource addresses, protocol, heartbeat interval, per-placement ad counters and ordered ad
 * lists. Other code reads Instance directly, so it must be assigned before any of those readers
 * run.
 */
using System.Collections.Generic;

namespace ETModel
{
    //客户端静态配置
    public class ClientStaticConfig
    {
        /// <summary>
        /// Null until assigned elsewhere; the heartbeat awake system and GetAssetBundleServerUrl
        /// dereference it without a check.
        /// </summary>
        public static ClientStaticConfig Instance;
        //是否启用广告
        public bool VersionEnable;
        /// <summary>
        /// The five ad-type switches start as true, so each type stays enabled unless the loaded
        /// config sets it to false.
        /// </summary>
        public bool EnableADBanner = true;
        public bool EnableADFullScreen = true;
        public bool EnableADReward = true;
        public bool EnableADInterstitial = true;
        public bool EnableADSplash = true;
        
        public string GameServerAdress;
        public int Protocol;
        public int HeartBeatInterval;
        
        public string ResourceAdress;
        public string GameUrl;
        //广告次数
        public int EnableGameLoginAD;
        public int EnableADCount;
        public int EnableADEndReport;
        public int EnableInGameAD;
        public int EnableInRoomAD;
        public int EnableShopAD;
        public int EnableReturnGameLoginAD;
        public int EnableReturnButtonAD;
        public int EnableSuitAD;
        public int EnablePetEventAD;
        public int EnablePettryAD;
        public int EnableDmmInGameAd;
        public int EnableDmmDieAd;
        public int EnableDieTaskDoneAD;
        public int EnableDieDiscussAD;
        public int EnableEndUIAD;
        public int EnableLevelSwitchAD;
        public int EnableBackToGamelogin;
        public int EnableGamelogin;
        public int EnableTaskDoneAD;
        public int EnableDieAD;
        //广告列表
        public List<string> OrderADBanner = new List<string>();
        public List<string> OrderADFullScreen = new List<string>();
        public List<string> OrderADReward = new List<string>();
        public List<string> OrderADInterstitial = new List<string>();
        public List<string> OrderADSplash = new List<string>();
    }
}
