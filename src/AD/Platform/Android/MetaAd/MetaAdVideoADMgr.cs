/*
 * Manages a rewarded video ad through a Java bridge on Android. InitSDK binds the activity with
 * AppKey, and ADLoad and ADShow use PosID, so both setters must run first. ADShow shows a cached
 * ad or starts a load and returns false. The bridge callbacks report show, completion, close and
 * load failure to ADMgr. Completion sets m_IsCompleted, and the following close turns that flag
 * into one reward request and then clears it.
 */
using System;
using UnityEngine;

namespace AD.Platform.Android.MetaAd
{
    internal class MetaAdVideoADMgr : CADManager<MetaAdVideoADMgr>
    {
        private string AppKey = "YOUR_META_AD_APP_KEY";
        private string PosID = "";
        /// <summary>
        /// Null until InitSDK assigns it; while it is null, loading is skipped and showing and
        /// cache checks return false.
        /// </summary>
        private AndroidJavaClass _plugin;

        public override void SetAPPKEY(string appKey)
        {
            AppKey = appKey;
        }

        public override void SetPOSID(string _posId)
        {
            PosID = _posId;
        }

        public override EADStyle ADStyle => EADStyle.RewardVideo;

        public override EADSDKType SDKType => EADSDKType.MetaAdVideo;

        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "MetaAdVideoADMgr";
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
                    // bind sends the AppKey value held at this moment; if it throws, _plugin stays
                    // assigned.
                    _plugin.CallStatic("bind", androidJavaObject, AppKey);
                }
                else
                {
                    Debug.LogError("Can't find MetaAdBridge");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("MetaAdVideoADMgr init error: " + e.Message);
            }
        }


        /// <summary>
        /// The userId parameter is unused; only PosID goes to the bridge, and a bridge exception is
        /// only logged.
        /// </summary>
        public override void ADLoad(string userId)
        {
            Debug.Log("MetaAdVideoADMgr loadAd");
            if (_plugin != null)
            {
                try
                {
                    _plugin.CallStatic("adLoadVideoAd", PosID);
                }
                catch (Exception e)
                {
                    Debug.Log("MetaAdVideoADMgr ADLoad Error: " + e.Message);
                }
            }
        }

        public override bool ADShow()
        {
            Debug.Log(gameObject.name + " loadAd");
            // Runs before the plugin and cache checks, so it happens even when the call ends up
            // loading instead of showing.
            base.ADShow();
            if (_plugin != null)
            {
                try
                {
                    if (HasCached())
                    {
                        _plugin.CallStatic("adShowVideoAd");
                        return true;
                    }
                    else
                    {
                        // Asks for a load and returns false, so the caller must call ADShow again
                        // once the ad is cached.
                        ADLoad(_userId);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("MetaAdVideoADMgr ADShow Error:" + e.Message);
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
                    // An exception here is logged and read as not cached.
                    return _plugin.CallStatic<bool>("hasVideoAdCachedFinished");
                }
                catch (Exception e)
                {
                    Debug.LogError("MetaAdVideoADMgr HasCached Error:" + e.Message);
                    return false;
                }
            }

            return false;
        }

        // reward callback
        public void MetaAdInitResult(string error)
        {
            // Init results are logged only in debug builds; in release builds they are dropped.
            if (m_IsDebug)
            {
                Debug.LogError(error);
            }
        }

        public void MetaAdVideoAdLoaded(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Reward LoadOk Msg:" + msg);
            }
        }

        public void MetaAdVideoAdShow(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Reward VideoShow");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
            }
        }

        public void MetaAdVideoAdClick(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Reward VideoClicked");
            }
        }

        public void MetaAdVideoAdClosed()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd ADVideoClose");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
            }

            // Rewards depend on order: VideoComplete must arrive before this close. Example:
            // complete, then close, gives one reward request and resets the flag; a close alone
            // gives none.
            if (m_IsCompleted)
            {
                ADMgrListener.Instance.RequestReward(SDKType);
                m_IsCompleted = false;
            }
        }

        public void MetaAdVideoAdComplete(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Reward VideoComplete");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");
            }

            // Set after ADMgr is told, and left true until the next close consumes it.
            m_IsCompleted = true;
        }

        public void MetaAdVideoAdShowFail(string posId)
        {
        }

        public void MetaAdVideoAdFailed(string code_message)
        {
            // Skipped unless m_WhenLoadFailIsReload is set, and the bridge's code_message is
            // replaced by a fixed string.
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
            }
        }
    }
}
