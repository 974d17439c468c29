/*
 * Runs full-screen video ads through the CSJ Android bridge class using Unity's JNI wrappers.
 * InitSDK binds the bridge with the current activity and app key. After that, ADLoad requests an
 * ad for PosID and ADShow returns whatever the bridge's show call reports. The TTFull... callbacks
 * forward show, close, completion and load failure to ADMgr. Completion, or a skip routed through
 * it, sets m_IsCompleted, and the next close turns that into one RequestReward on ADMgrListener
 * and clears the flag.
 */
using System;
using UnityEngine;

namespace Adunion.TT
{
    class CSJFullscreenADMgr : CADManager<CSJFullscreenADMgr>
    {
        /// <summary>
        /// Null until InitSDK creates it. ADLoad and ADShow use it without checking, so InitSDK
        /// must have succeeded before they are called.
        /// </summary>
        private AndroidJavaClass _ttADJC;

        /// <summary>
        /// Empty until SetAPPKEY runs; it is read only when bind is called in InitSDK.
        /// </summary>
        private string AppKey = "";
        private string PosID = "";
        public override void SetAPPKEY(string appKey)
        {
            AppKey = appKey;
        }
        public override void SetPOSID(string _posId)
        {
            PosID = _posId;
        }

        public override EADStyle ADStyle => EADStyle.FullScreenVideo;

        public override EADSDKType SDKType => EADSDKType.CSJFullscreen;

        protected override void Awake()
        {
            base.Awake();
            name = "CSJFullscreenADMgr";
        }

        public override void InitSDK()
        {
            m_IsDebug = Debug.isDebugBuild;
            // Only the UnityPlayer wrapper is disposed at the end of the block. The activity
            // lookup is outside the try, so an exception there is not caught here.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    try
                    {
                        _ttADJC = new AndroidJavaClass("com.dordabex.csjsdk.CSJAdBridge");
                        if (_ttADJC != null)
                        {
                            if (m_IsDebug)
                            {
                                // Debug mode is enabled on the bridge only in debug builds.
                                _ttADJC.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                            }
                            _ttADJC.CallStatic("bind", jo, AppKey,"战地模拟器");
                        }
                        else
                        {
                            Debug.LogError("[TTADMgr] init sdk fail.");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogWarning("[TTADMgr] init sdk fail: " + e.Message);
                    }
                }
            }
        }

        public override void ADLoad(string userID)
        {
            // The second argument is passed as a fixed integer. There is no try here, so a JNI
            // exception, or a null _ttADJC before InitSDK, reaches the caller.
            _ttADJC.CallStatic("loadFullScreenAd", PosID, 2);
        }

        public override bool ADShow()
        {
            // The bridge's own bool result is returned directly. Unlike the other managers, this
            // method neither calls base.ADShow nor checks the cache first.
            bool result = _ttADJC.CallStatic<bool>("showFullScreenAd");
            Debug.Log(result);
            return result;
        }

        public override bool HasCached()
        {
            // Delegates to HasCachedAll. A JNI exception or a missing bridge gives false.
            return HasCachedAll();
        }

        public override bool HasCachedAll()
        {
            if (_ttADJC != null)
            {
                try
                {
                    return _ttADJC.CallStatic<bool>("hasFullScreenCachedFinished");
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"[CSJ FullScreen HasCachedAll] error: {e.Message}");
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void TTFullADVideoShow() {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, TTFullADVideoShow");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
            }
        }

        /// <summary>
        /// Close is forwarded when ADMgr exists. A reward is requested only if a completion or skip
        /// came since the last reward. For example, skip then close gives one RequestReward, and
        /// close alone gives none.
        /// </summary>
        public void TTFullADVideoClose()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, TTFullADVideoClose");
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

        public void TTFullADVideoComplete()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, TTFullADVideoComplete");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");
            }

            // Set here and used and cleared by TTFullADVideoClose.
            m_IsCompleted = true;
        }

        /// <summary>
        /// Forwards a fixed failure tag only when reload-on-fail is set. code_message is dropped.
        /// </summary>
        public void TTFullADLoadFail(string code_message)
        {
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
            }
        }

        /// <summary>
        /// Load success is only logged in debug builds and is not forwarded to ADMgr.
        /// </summary>
        public void TTFullADLoadOk()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, TTFullADLoadOk");
            }
        }

        public void TTFullADVideoClicked()
        {

            if (m_IsDebug)
            {
                Debug.Log("from android/ios, TTFullADVideoClicked");
            }
        }

        public void TTFullADVideoSkip()
        {

            if (m_IsDebug)
            {
                Debug.Log("from android/ios, TTFullADVideoSkip");
            }
            // A skip is treated as a completion. It also forwards the completion event and sets
            // the flag, so the following close requests a reward.
            this.TTFullADVideoComplete();
        }
    }
}
