/*
 * Drives a full-screen video ad through a Java bridge class on Android and passes its events on to
 * ADMgr. Call SetAPPKEY and SetPOSID before InitSDK and ADLoad, because InitSDK sends AppKey once
 * through bind and every load sends PosID. ADShow plays a cached ad; if none is ready, it starts a
 * load and returns false so the caller can try again. The public callbacks turn bridge events into
 * ADMgr triggers. m_IsCompleted links completion to close, so a reward is requested only when
 * completion arrives before close.
 */
using System;
using UnityEngine;

namespace AD.Platform.Android.MetaAd
{
    internal class MetaAdFullscreenMgr : CADManager<MetaAdFullscreenMgr>
    {
        /// <summary>
        /// bind reads this only while InitSDK runs, so a SetAPPKEY call made afterwards does not
        /// reach the bridge until InitSDK runs again.
        /// </summary>
        private string AppKey = "YOUR_META_AD_APP_KEY";

        private string PosID = "";
        
        /// <summary>
        /// Stays null until InitSDK assigns it. While it is null, ADLoad does nothing and both
        /// ADShow and HasCached return false.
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

        public override EADStyle ADStyle => EADStyle.FullScreenVideo;

        public override EADSDKType SDKType => EADSDKType.MetaAdFull;
        
        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "MetaAdFullscreenMgr";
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
                    // If bind throws, _plugin is already assigned, so later loads and shows still
                    // call into the bridge.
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
        /// The userId argument is ignored and the request carries only PosID. Errors are logged and
        /// not rethrown, so the caller never learns that a call failed.
        /// </summary>
        public override void ADLoad(string userId)
        {
            Debug.Log("MetaAdVideoADMgr loadAd");
            if (_plugin != null)
            {
                try
                {
                    _plugin.CallStatic("adLoadFullAd", PosID);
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
            base.ADShow();
            if (_plugin != null)
            {
                try
                {
                    // adShowFullAd is reached only when the bridge reports a finished cache.
                    if (HasCached())
                    {
                        _plugin.CallStatic("adShowFullAd");
                        return true;
                    }
                    else
                    {
                        // Starts a load instead of showing and returns false to mean nothing was
                        // displayed. A later ADShow, once the load has finished, shows the ad.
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
                    // A bridge exception counts as not cached, so ADShow falls back to loading.
                    return _plugin.CallStatic<bool>("hasFullAdCachedFinished");
                }
                catch (Exception e)
                {
                    Debug.LogError("MetaAdVideoADMgr HasCached Error:" + e.Message);
                    return false;
                }
            }

            return false;
        }

        // fullscreen callback
        public void MetaFullAdInitResult(string error)
        {
            if (m_IsDebug)
            {
                Debug.LogError(error);
            }
        }

        public void MetaAdFullAdLoaded(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Reward LoadOk Msg:" + msg);
            }
        }

        public void MetaAdFullAdShow(string msg)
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

        public void MetaAdFullAdClick(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd Reward VideoClicked");
            }
        }

        public void MetaAdFullAdClosed()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, MetaAd FullAdClosed");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
            }

            // Example: complete and then close gives a true flag here, so one reward is requested
            // and the flag is cleared; a second close requests nothing. A close without a
            // completion gives no reward.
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

            // Stays true until the next close consumes it.
            m_IsCompleted = true;
        }

        public void MetaAdFullAdSkip()
        {
            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADSkiped(SDKType, "ADVIDEO_SKIP");
            }
        }

        public void MetaAdFullAdFailed(string code_message)
        {
            // Load failures reach ADMgr only when m_WhenLoadFailIsReload is set, and then with a
            // fixed message; code_message is dropped.
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
            }
        }
    }
}
