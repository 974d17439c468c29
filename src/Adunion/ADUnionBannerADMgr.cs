/*
 * Drives banner ads through an Android Java bridge class using Unity's JNI wrappers. InitSDK gets
 * the current Unity activity and stores the bridge class. In debug builds it turns on the bridge's
 * debug mode, and it then binds the bridge with the app key, so SetAPPKEY has to run before
 * InitSDK. ADLoad and ADShow call static bridge methods, and HasCached asks the bridge whether a
 * banner has finished caching. The public On... methods pass show, completion and load results to
 * ADMgr. Every bridge call is skipped when the bridge was never created.
 */
using UnityEngine;

namespace Adunion
{
    class ADUnionBannerADMgr : CADManager<ADUnionBannerADMgr>
    {
        private AndroidJavaClass _plugin;
        /// <summary>
        /// The key sent by bind in InitSDK. Later changes made through SetAPPKEY are not resent,
        /// because bind is called only from InitSDK.
        /// </summary>
        private string AppKey = "YOUR_APP_KEY";
        /// <summary>
        /// The position id passed to adLoadBanner. It stays empty until SetPOSID runs.
        /// </summary>
        private string PosID = "";

        public override void SetAPPKEY(string appKey)
        {
            AppKey = appKey;
        }

        public override void SetPOSID(string posId)
        {
            PosID = posId;
        }
        
        public override EADSDKType SDKType => EADSDKType.ADUnionBanner;

        public override EADStyle ADStyle => EADStyle.Banner;

        protected override void Awake()
        {
            base.Awake();
            // The log messages below interpolate name, so fixing it here makes them identify this
            // manager.
            name = "ADUnionBannerADMgr";
        }
        
        public override void InitSDK()
        {
            // Debug builds pass true twice to enableDebug and turn on the callback logging below;
            // release builds pass false.
            m_IsDebug = Debug.isDebugBuild;
            try
            {
                // If this lookup or the bridge constructor throws, the catch only logs it and
                // _plugin stays null. ADLoad then does nothing and ADShow and HasCachedAll return
                // false.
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
                Debug.LogError($"{name} init error: {e.Message}");
            }
        }

        /// <summary>
        /// userId is ignored; only PosID reaches the bridge. Failures are logged at info level and
        /// not rethrown.
        /// </summary>
        public override void ADLoad(string userId)
        {
            Debug.Log($"{name} loadAd");
            if (_plugin != null)
            {
                try
                {
                    _plugin.CallStatic("adLoadBanner", PosID);
                }
                catch (System.Exception e)
                {
                    Debug.Log($"{name}ADLoad Error: {e.Message}");
                }
            }
        }

        public override bool ADShow()
        {
            Debug.Log("Adunion adShowBanner");
            // Base ADShow runs first, even when the bridge is missing and false is returned.
            base.ADShow();
            if (_plugin != null)
            {
                try
                {
                    _plugin.CallStatic("adShowBanner");
                    // True only means the show call reached the bridge without throwing. It does
                    // not confirm that a banner was cached.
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

        public override bool HasCached()
        {
            // Delegates to HasCachedAll, so both queries give the same bridge answer. A JNI
            // exception counts as not cached.
            return HasCachedAll();
        }
        public override bool HasCachedAll()
        {
            if (_plugin != null)
            {
                try
                {
                    return _plugin.CallStatic<bool>("hasBannerCachedFinished");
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

        /// <summary>
        /// Forwards to ADMgr with this manager's SDKType and a fixed tag, and does nothing when
        /// ADMgr has no instance.
        /// </summary>
        public void OnADShow()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADShow");
            }

            if (ADMgr.Instance != null)
            {
                ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
            }
        }

        /// <summary>
        /// Close is only logged in debug builds and is not forwarded to ADMgr; the same holds for
        /// clicks below.
        /// </summary>
        public void OnADClose()
        {
            if (m_IsDebug)
            {
                Debug.Log("from android/ios, OnADClose");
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
                ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");
            }

            // Sets the base completion flag; nothing in this class clears it.
            m_IsCompleted = true;
        }

        public void OnADLoadFail(string code_message)
        {
            // Forwards a fixed failure tag only when the base reload-on-fail flag is set. The raw
            // code_message is only logged, in debug builds.
            if (ADMgr.Instance != null && m_WhenLoadFailIsReload)
            {
                ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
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
