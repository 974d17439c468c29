/*
 * Shows banner ads through the CSJ Android bridge class using Unity's JNI wrappers. InitSDK needs
 * a current Unity activity; it then creates the bridge, enables its debug mode only in debug
 * builds, and binds it with the app key and a fixed string. ADLoad, ADShow and ADClose call bridge
 * methods for loading, showing and closing the banner, and HasCached asks whether one is cached.
 * Callbacks forward show, close, completion and load events to ADMgr. Every bridge call is skipped
 * while _ttADJC is null.
 */
using UnityEngine;


namespace Adunion.TT
{
    class CSJBannerADMgr : CADManager<CSJBannerADMgr>
    {
        /// <summary>
        /// The bridge class handle. It stays null until InitSDK succeeds, and each method below
        /// checks it before calling.
        /// </summary>
        private AndroidJavaClass _ttADJC;

        /// <summary>
        /// Empty until SetAPPKEY runs. It is read only by bind in InitSDK, so it must be set before
        /// that.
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
        public override EADSDKType SDKType => EADSDKType.CSJBanner;
        public override EADStyle ADStyle => EADStyle.Banner;

        protected override void Awake()
        {
            base.Awake();
            name = "CSJBannerADMgr";
        }

        public override void InitSDK()
        {
            m_IsDebug = Debug.isDebugBuild;
            // The using block disposes only the UnityPlayer class wrapper. The activity object and
            // _ttADJC outlive it.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // This lookup sits outside the try, so an exception here propagates out of
                // InitSDK.
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // Without a current activity the bridge is never created, and every later call
                // becomes a no-op.
                if (jo != null)
                {
                    try
                    {
                        _ttADJC = new AndroidJavaClass("com.dordabex.csjsdk.CSJAdBridge");
                        if (_ttADJC != null)
                        {
                            // enableDebug is sent only in debug builds, whereas the ADUnion
                            // managers always send it.
                            if (m_IsDebug)
                            {
                                _ttADJC.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                            }
                            // bind gets the activity, the app key and a fixed string literal as
                            // its third argument.
                            _ttADJC.CallStatic("bind", jo,AppKey,"战地模拟器");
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

        public override void ADLoad(string userId)
        {
            if (_ttADJC != null)
            {
                try
                {
                    // Only PosID is sent; userId is unused. Errors are logged at info level and
                    // swallowed.
                    _ttADJC.CallStatic("loadBanner", PosID);
                }
                catch (System.Exception e)
                {
                    Debug.Log($"{name}ADLoad Error: {e.Message}");
                }
            }
        }

        public override bool ADShow()
        {
            // Base ADShow runs before the bridge check, so it also runs when false is returned.
            base.ADShow();
            if (_ttADJC != null)
            {
                try
                {
                    _ttADJC.CallStatic("showBanner");
                    // True only means showBanner did not throw.
                    return true;
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"{name} ADShow Error:{e.Message}");
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Calls closeBanner on the bridge and logs JNI errors without rethrowing. Nothing happens
        /// before InitSDK has created the bridge.
        /// </summary>
        public override void ADClose()
        {
            if (_ttADJC != null)
            {
                try
                {
                    _ttADJC.CallStatic("closeBanner");
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"{name} ADClose Error:{e.Message}");
                }
            }
        }

        public override bool HasCached()
        {
            // Delegates to HasCachedAll, so both give the same bridge result. An exception counts
            // as not cached.
            return HasCachedAll();
        }
        public override bool HasCachedAll()
        {
            if (_ttADJC != null)
            {
                try
                {
                    return _ttADJC.CallStatic<bool>("hasBannerCachedFinished");
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"{name}[HasCachedAll] error: {e.Message}");
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void OnADShow()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADShow");
            }

            if (ADMgr.Instance != null)
            {
                // Show and completion are forwarded with an empty tag, unlike the fixed tags the
                // ADUnion managers use.
                ADMgr.Instance.TriggerADShow(SDKType, "");
            }
        }

        public void OnADClose()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADClose");
            }

            if (ADMgr.Instance != null)
            {
                // Close is forwarded here, which the ADUnion banner manager does not do.
                ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
            }
        }

        public void OnADComplete()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADComplete");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADComplete(SDKType, "");
            }

            // Sets the base completion flag; this class never clears it.
            m_IsCompleted = true;
        }

        public void OnADLoadFail(string code_message)
        {
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                // Passes the bridge's code_message itself as the tag, where the other managers
                // send a fixed string. It is forwarded only when reload-on-fail is set.
                ADMgr.Instance.TriggerADLoadFail(SDKType, code_message);
            }

            if (m_IsDebug)
            {
                Debug.Log(code_message);
            }
        }

        public void OnADLoadOk()
        {
            // Load success is forwarded with a fixed tag before the debug log.
            ADMgr.Instance.TriggerADLoadOk(SDKType, "ADVIDEO_LOAD_SUCCESS");
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADLoadOk");
            }
        }

        public void OnADClicked()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADClicked");
            }
        }
    }
}
