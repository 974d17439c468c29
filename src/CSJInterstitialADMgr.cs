/*
 * Drives interstitial ads through a Java bridge class on Android and relays the bridge's callbacks
 * to ADMgr. SetAPPKEY and SetPOSID only store strings: InitSDK reads AppKey once when it binds the
 * current Activity, and ADLoad reads PosID on every load, so each setter must run before the call
 * that uses it. After InitSDK, the cached bridge class _ttADJC gates loading, showing and cache
 * checks; while it is null, load returns quietly and show and the cache checks return false. The
 * public TT* methods are callback entry points for the native side; each logs in debug builds and
 * forwards an event tagged with SDKType.
 */
using System;
using UnityEngine;

public class CSJInterstitialADMgr : CADManager<CSJInterstitialADMgr>
{
    private string AppKey = "";
    private string PosID = "";

    /// <summary>
    /// Static handle to the Java bridge. It stays null until InitSDK creates it, and it stays set
    /// if the later bind call throws.
    /// </summary>
    AndroidJavaClass _ttADJC;

    public override void SetAPPKEY(string appKey)
    {
        AppKey = appKey;
    }

    public override void SetPOSID(string key)
    {
        PosID = key;
    }

    public override EADStyle ADStyle
    {
        get
        {
            return EADStyle.Interstitial;
        }
    }

    public override EADSDKType SDKType
    {
        get
        {
            return EADSDKType.CSJInterstitial;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Gives the object a fixed name, so callbacks addressed to a GameObject by name can find
        // this instance.
        this.gameObject.name = "CSJInterstitialADMgr";
    }

    public override void InitSDK()
    {
        m_IsDebug = Debug.isDebugBuild;

        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");

            if (activity != null)
            {
                try
                {
                    _ttADJC = new AndroidJavaClass("com.dordabex.csjsdk.CSJAdBridge");
                    if (_ttADJC != null)//成功创建Android类
                    {
                        if (m_IsDebug)
                            _ttADJC.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                        // bind receives the Activity, the stored AppKey and an app name string. An
                        // AppKey set after this point is never sent.
                        _ttADJC.CallStatic("bind", activity, AppKey, "战地模拟器");
                    }
                    else
                        Debug.LogError("[TTADMgr] init sdk fail.");
                }
                catch (Exception e)
                {
                    Debug.LogWarning("[TTADMgr] init sdk fail: " + e.Message);
                }
            }
        }
    }

    public override void ADLoad(string userID)
    {
        if (_ttADJC != null)
        {
            try
            {
                // userID is not passed on here; only the placement ID stored by SetPOSID goes to
                // the bridge.
                _ttADJC.CallStatic("loadInteraction", PosID);
            }
            catch (Exception e)
            {
                Debug.Log(gameObject.name + "ADLoad Error: " + e.Message);
            }
        }
    }

    public override bool ADShow()
    {
        // The base result is discarded; the returned value reflects only whether the Java call
        // threw.
        base.ADShow();

        if (_ttADJC != null)
        {
            try
            {
                _ttADJC.CallStatic("showInteractionAd");
                // true means the show request reached the bridge without an exception, not that
                // the ad appeared; TTInteractionShowed reports the appearance later.
                return true;
            }
            catch(Exception e)
            {
               
                Debug.LogError(gameObject.name + " ADShow Error:" + e.Message);
                return false;
            }
        }
        return false;
    }

    public override bool HasCached()
    {
        return HasCachedAll();
    }

    public override bool HasCachedAll()
    {
        if (_ttADJC != null)
        {
            try
            {
                return _ttADJC.CallStatic<bool>("hasInteractionFinished");
            }
            catch (Exception e)
            {
                Debug.LogError("[CSJ Interaction HasCachedAll] error: " + e.Message);
                return false;
            }
        }
        return false;
    }

    public void TTInteractionShowed()
    {   
        if(m_IsDebug)
            Debug.Log("from android/ios, TTInteractionShowed");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADShow(SDKType, "");
    }

    public void TTInteractionClosed()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTInteractionClosed");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
    }

    public void TTInteractionRenderSuccess()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTInteractionRenderSuccess");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");

        // This class treats render success as completion, so the completed flag is raised here and
        // not on close.
        m_IsCompleted = true;
    }

    public void TTInteractionLoadFail(string code_message)
    {
        // code_message is not forwarded; ADMgr always receives the same fixed tag.
        if (ADMgr.Instance != null && m_WhenLoadFailIsReload)//加载失败时，预载下一条
        {
            ADMgr.Instance.TriggerADLoadFail(SDKType, "TTInteractionLoadFail");
        }
    }

    public void TTInteractionLoadOk()
    {
        ADMgr.Instance.TriggerADLoadOk(SDKType, "ADVIDEO_LOAD_SUCCESS");

        if (m_IsDebug)
            Debug.Log("from android/ios, TTInteractionLoadOk");        
    }

    public void TTInteractionOnClicked()
    {
        if (m_IsDebug)
           Debug.Log("from android/ios, TTInteractionOnClicked");
    }
}
