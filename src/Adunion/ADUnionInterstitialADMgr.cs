/*
 * Manages full-screen interstitial ads through the ADUnion Android bridge class using Unity's JNI
 * wrappers. InitSDK binds the bridge with the app key and ADLoad requests an interstitial for
 * PosID. ADShow plays an ad only when the bridge reports one cached; otherwise it starts a load
 * and returns false. Callback methods forward load, show, close and completion events to ADMgr.
 * Completion sets m_IsCompleted, so the next close asks ADMgrListener for a reward and resets the
 * flag.
 */
using UnityEngine;

namespace Adunion
{
    class ADUnionInterstitialADMgr : CADManager<ADUnionInterstitialADMgr>
    {
        private AndroidJavaClass _plugin;
        /// <summary>
        /// Sent by bind during InitSDK, so SetAPPKEY must be called before InitSDK to take effect.
        /// </summary>
        private string AppKey = "YOUR_APP_KEY";
        /// <summary>
        /// The position id for adLoadInterstitialAd. It stays empty until SetPOSID runs.
        /// </summary>
        private string PosID = "";
        /// <summary>
        /// A fixed id that ADShow passes to ADLoad when nothing is cached. ADLoad does not use it.
        /// </summary>
        private string _userId = "user123";

        public override EADStyle ADStyle => EADStyle.FullScreenVideo;
        
        public override EADSDKType SDKType => EADSDKType.ADUnionInter;
        
        public override void SetAPPKEY(string appKey)
        {
            AppKey = appKey;
        }

        public override void SetPOSID(string posId)
        {
            PosID = posId;
        }

        protected override void Awake()
        {
            base.Awake();
            name = "ADUnionInterstitialADMgr";
        }

        public override void InitSDK()
        {
            try
            {
                // Assigned inside the try, before any JNI call that could throw, so debug logging
                // follows the build type even if init fails.
                m_IsDebug = Debug.isDebugBuild;
                // If this lookup or the bridge constructor throws, _plugin stays null. Every later
                // bridge call is then skipped and ADShow and HasCached return false.
                AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                _plugin = new AndroidJavaClass("com.dordabex.adunion.AdUnionBridge");
                if (_plugin != null)
                {
                    _plugin.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                    _plugin.CallStatic("bind", currentActivity, AppKey);
                }
                else
                {
                    Debug.LogError("Can't find AdUnionBridge");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError($"ADUnionInterstitialADMgr init error: {e.Message}");
            }
        }

        public override void ADLoad(string userId)
        {
            Debug.Log($"{name} loadAd");
            if (_plugin != null)
            {
                try
                {
                    // Only PosID reaches the bridge; the userId argument is unused. Errors are
                    // logged and swallowed.
                    _plugin.CallStatic("adLoadInterstitialAd", PosID);
                }
                catch (System.Exception e)
                {

                    Debug.Log($"ADUnionInterstitialADMgr ADLoad Error: {e.Message}");
                }
            }
        }

        public override bool ADShow()
        {
            Debug.Log("Adunion adShowInterstitialAd");
            // Base ADShow runs before the bridge check, so it runs even when false is returned.
            base.ADShow();
            if (_plugin != null)
            {
                try
                {
                    // Showing depends on the cache check. When nothing is cached,
                    // adLoadInterstitialAd is called and false is returned, so the caller has to
                    // call ADShow again after AdInterstitialLoaded fires.
                    if (HasCached())
                    {
                        _plugin.CallStatic("adShowInterstitialAd");
                        return true;
                    }
                    else
                    {
                        ADLoad(_userId);
                        return false;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"ADUnionInterstitialADMgr ADShow Error:{e.Message}");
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
                    // Any JNI exception here is treated as not cached.
                    return _plugin.CallStatic<bool>("hasInterstitialCachedFinished");
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"ADUnionInterstitialADMgr HasCached Error:{e.Message}");
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The init result message is logged as an error in every build, not just debug builds.
        /// </summary>
        public void AdUnionInitResult(string error)
        {
            Debug.LogError(error);
        }

        /// <summary>
        /// Forwards load success to ADMgr with a fixed tag. The bridge message is only logged.
        /// </summary>
        public void AdInterstitialLoaded(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log($"from android/ios, ADUnion FullADLoadOk:{msg}");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADLoadOk(SDKType, "ADVIDEO_LOAD_SUCCESS");
            }
        }

        /// <summary>
        /// The msg argument is ignored; ADMgr gets a fixed show tag.
        /// </summary>
        public void AdInterstitialShow(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion FullADVideoShow");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
            }
        }

        /// <summary>
        /// Clicks are only logged in debug builds and are not forwarded.
        /// </summary>
        public void AdInterstitialClick(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion FullADVideoClicked");
            }
        }

        /// <summary>
        /// Close is always forwarded when ADMgr exists. A reward is requested only if
        /// AdInterstitialComplete ran since the last reward. For example, complete then close gives
        /// one RequestReward, and close alone gives none. Clearing the flag stops a second close
        /// from rewarding again.
        /// </summary>
        public void AdInterstitialClosed()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion FullADVideoClose");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
            }

            if (m_IsCompleted)
            {
                ADMgrListener.Instance.RequestReward(SDKType);
                m_IsCompleted = false;
            }
        }

        /// <summary>
        /// posId is ignored. The flag set here is used and cleared by AdInterstitialClosed.
        /// </summary>
        public void AdInterstitialComplete(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion FullADVideoComplete");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");
            }

            m_IsCompleted = true;
        }

        public void AdInterstitialShowFail(string posId)
        {

        }

        /// <summary>
        /// Forwards a fixed failure tag only when reload-on-fail is set. code_message is neither
        /// logged nor forwarded.
        /// </summary>
        public void AdInterstitialLoadFailed(string code_message)
        {
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
            }
        }
    }
}
