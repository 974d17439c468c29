/*
 * Runs an interstitial ad through the same Java bridge used by the other managers in this folder
 * and passes its events to ADMgr. InitSDK binds the current activity with AppKey, so SetAPPKEY has
 * to come first, and each load sends PosID. ADShow shows a cached ad; if none is cached, it starts
 * a load and returns false. The callbacks report show, close and show failure to ADMgr, and close
 * also requests a reward when m_IsCompleted is already true.
 */
using System;
using UnityEngine;

namespace AD.Platform.Android.MetaAd
{
    internal class MetaAdInterstitialADMgr : CADManager<MetaAdInterstitialADMgr>
    {
        private string AppKey = "YOUR_META_AD_APP_KEY";

        private string PosID = "";
        
        /// <summary>
        /// Null until InitSDK assigns it. While it is null, every bridge call is skipped and the
        /// bool methods return false.
        /// </summary>
        private AndroidJavaClass _plugin;

        public override void SetAPPKEY(string _appKey)
        {
            AppKey = _appKey;
        }

        public override void SetPOSID(string _posId)
        {
            PosID = _posId;
        }

        public override EADStyle ADStyle => EADStyle.Interstitial;

        public override EADSDKType SDKType => EADSDKType.MetaAdInter;


        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "MetaAdInterstitialADMgr";
        }

        private string _userId = "user123";

        public override void InitSDK()
        {
            try
            {
                m_IsDebug = Debug.isDebugBuild;
                AndroidJavaClass androidJavaClass =
                    new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject androidJavaObject =
                    androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

                _plugin = new AndroidJavaClass("com.dordabex.metaad.MetaAdBridge");
                if (_plugin != null)
                {
                    _plugin.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                    // AppKey is read only here; changing it later has no effect until InitSDK runs
                    // again.
                    _plugin.CallStatic("bind", androidJavaObject, AppKey);
                }
                else
                {
                    Debug.LogError("Can't find MetaAdBridge");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("MetaAdInterADMgr init error: " + e.Message);
            }
        }


        /// <summary>
        /// Ignores userId and sends only PosID, which may be empty if SetPOSID never ran.
        /// </summary>
        public override void ADLoad(string userId)
        {
            Debug.Log("MetaAdInterADMgr loadAd");
            if (_plugin != null)
            {
                try
                {
                    _plugin.CallStatic("adLoadInterAd", PosID);
                }
                catch (Exception e)
                {
                    Debug.Log("MetaAdInterADMgr ADLoad Error: " + e.Message);
                }
            }
        }

        public override bool ADShow()
        {
            Debug.Log(gameObject.name + " loadAd");
            base.ADShow();
            if (_plugin != null)
            {
                try
                {
                    // A false result, or a bridge exception inside HasCached, sends control to the
                    // load branch.
                    if (HasCached())
                    {
                        _plugin.CallStatic("adShowInterAd");
                        return true;
                    }
                    else
                    {
                        // A false return means a load was requested and nothing was shown.
                        ADLoad(_userId);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("MetaAdInterADMgr ADShow Error:" + e.Message);
                    return false;
                }
            }

            return false;
        }

        public override bool HasCached()
        {
            if (_plugin != null)
            {
                try
                {
                    return _plugin.CallStatic<bool>("hasInterAdCachedFinished");
                }
                catch (Exception e)
                {
                    Debug.LogError("MetaAdInterADMgr HasCached Error:" + e.Message);
                    return false;
                }
            }

            return false;
        }

        // interstitial callback
        public void MetaAdInterAdShow(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd inter VideoShow");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
            }
        }

        public void MetaAdInterAdClick(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Inter Clicked");
            }
        }

        public void MetaAdInterAdClosed()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd InterAdClosed");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
            }

            // No callback in this class sets m_IsCompleted, so this branch runs only when the flag
            // is already true when the close arrives; it is then cleared so that one close
            // requests at most one reward.
            if (m_IsCompleted)
            {
                ADMgrListener.Instance.RequestReward(SDKType);
                m_IsCompleted = false;
            }
        }

        public void MetaAdInterAdShowFail(string code_message)
        {
            // Reported only when m_WhenLoadFailIsReload is set. Unlike the fullscreen manager,
            // this one passes the bridge's code_message through unchanged.
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, code_message);
            }
        }
    }
}
