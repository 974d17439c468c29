/*
 * Handles rewarded video ads through the ADUnion Android bridge using Unity's JNI wrappers.
 * InitSDK binds the bridge with the app key and ADLoad asks it for a video at PosID. ADShow plays
 * one only when hasVideoAdCachedFinished is true; otherwise it starts a load and returns false.
 * Callbacks forward show, close, completion and load failure to ADMgr, while a successful load is
 * only logged. The completion callback sets m_IsCompleted, and the close callback turns it into
 * one RequestReward call on ADMgrListener before clearing it.
 */
using UnityEngine;

namespace Adunion
{
    class ADUnionVideoADMgr : CADManager<ADUnionVideoADMgr>
    {
        private AndroidJavaClass _plugin;
        /// <summary>
        /// Sent by bind during InitSDK; later SetAPPKEY calls do not rebind.
        /// </summary>
        private string AppKey = "YOUR_APP_KEY";
        /// <summary>
        /// The position id passed to adLoadVideoAd. It stays empty until SetPOSID runs.
        /// </summary>
        private string PosID = "";
        /// <summary>
        /// A fixed id that ADShow passes to ADLoad on a cache miss. ADLoad does not use it.
        /// </summary>
        private string _userId = "user123";

        public override void SetAPPKEY(string appKey)
        {
            AppKey = appKey;
        }

        public override void SetPOSID(string posId)
        {
            PosID = posId;
        }

        public override EADStyle ADStyle => EADStyle.RewardVideo;

        public override EADSDKType SDKType => EADSDKType.ADUnionVideo;

        protected override void Awake()
        {
            base.Awake();
            name = "ADUnionVideoADMgr";
        }

        public override void InitSDK()
        {
            try
            {
                // Set first inside the try, so it holds even if the JNI steps below throw.
                m_IsDebug = Debug.isDebugBuild;
                // If this lookup or the bridge constructor throws, _plugin stays null and every
                // method below skips the bridge or returns false.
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
                Debug.LogError($"ADUnionVideoADMgr init error: {e.Message}");
            }
        }

        public override void ADLoad(string userId)
        {
            Debug.Log("ADUnionVideoADMgr loadAd");
            if (_plugin != null)
            {
                try
                {
                    // Only PosID reaches the bridge. JNI errors are logged at info level and
                    // swallowed.
                    _plugin.CallStatic("adLoadVideoAd", PosID);
                }
                catch (System.Exception e)
                {
                    Debug.Log($"ADUnionVideoADMgr ADLoad Error: {e.Message}");
                }
            }
        }

        public override bool ADShow()
        {
            Debug.Log($"{name} loadAd");
            // Base ADShow runs before the bridge check, including on the false paths.
            base.ADShow();
            if (_plugin != null)
            {
                try
                {
                    // On a cache miss, a load is started and false is returned. The caller must
                    // retry ADShow after the load finishes, and this manager does not forward that
                    // event.
                    if (HasCached())
                    {
                        _plugin.CallStatic("adShowVideoAd");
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
                    Debug.LogError($"ADUnionVideoADMgr ADShow Error:{e.Message}");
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
                    // A JNI exception counts as not cached.
                    return _plugin.CallStatic<bool>("hasVideoAdCachedFinished");
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"ADUnionVideoADMgr HasCached Error:{e.Message}");
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the interstitial manager, init errors are logged only in debug builds.
        /// </summary>
        public void AdUnionInitResult(string error)
        {
            if (m_IsDebug)
            {
                Debug.LogError(error);
            }
        }

        /// <summary>
        /// Load success is not forwarded to ADMgr; it only produces a debug log.
        /// </summary>
        public void AdUnionVideoAdLoaded(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log($"from android/ios, ADUnion Reward LoadOk Msg:{msg}");
            }
        }

        public void AdUnionVideoAdShow(string msg)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion Reward VideoShow");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
            }
        }

        /// <summary>
        /// Clicks are only logged and not forwarded.
        /// </summary>
        public void AdUnionVideoAdClick(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion Reward VideoClicked");
            }
        }

        /// <summary>
        /// Close is always forwarded when ADMgr exists. The reward follows only a completion seen
        /// since the last reward: complete then close gives one RequestReward, and a close without
        /// completion gives none.
        /// </summary>
        public void AdUnionVideoAdClosed()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion ADVideoClose");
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
        /// posId is ignored. The flag set here is used and reset by AdUnionVideoAdClosed.
        /// </summary>
        public void AdUnionVideoAdComplete(string posId)
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, ADUnion Reward VideoComplete");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");
            }

            m_IsCompleted = true;
        }

        public void AdUnionVideoAdShowFail(string posId)
        {

        }

        /// <summary>
        /// Forwards a fixed failure tag only when reload-on-fail is set. code_message is dropped.
        /// </summary>
        public void AdUnionVideoAdFailed(string code_message)
        {
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
            }
        }
    }
}
