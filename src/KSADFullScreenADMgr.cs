/*
 * Issues full-screen video ad requests through a Java bridge class and forwards its callbacks to
 * ADMgr. InitSDK binds the current activity with AppKey, and ADShow sends PosID with a load call.
 * ADShow returns true once that call is issued; the outcome arrives later through LoadOk or
 * LoadFail and then OnShow, OnComplete, OnSkip and OnClose. There is no separate cache check and
 * no local reward state.
 */
using UnityEngine;

public class KSADFullScreenADMgr : CADManager<KSADFullScreenADMgr>
{
    /// <summary>
    /// Empty until SetAPPKEY runs; bind sends whatever this holds when InitSDK runs.
    /// </summary>
    string AppKey = "";
    string PosID = "";

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "KSADFullScreenADMgr";
    }

    public override void SetAPPKEY(string _appKey)
    {
        AppKey = _appKey;
    }

    public override void SetPOSID(string _posId)
    {
        PosID = _posId;
    }

    public override EADStyle ADStyle
    {
        get
        {
            return EADStyle.FullScreenVideo;
        }

    }
    public override EADSDKType SDKType
    {
        get
        {
            return EADSDKType.KSFullScreen;
        }
    }
    /// <summary>
    /// Assigned only when a current activity exists. While it is null, ADShow returns false without
    /// calling the bridge.
    /// </summary>
    private AndroidJavaClass _ksADJC;
    /// <summary>
    /// AppKey is read only here, so SetAPPKEY has to run before InitSDK. If there is no current
    /// activity, nothing is bound and _ksADJC stays null, so ADShow returns false.
    /// </summary>
    public override void InitSDK()
    {
        m_IsDebug = Debug.isDebugBuild;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                try
                {
                    _ksADJC = new AndroidJavaClass("com.dordabex.kssdk.KSADBridge");
                    if (_ksADJC != null)
                    {
                        if (m_IsDebug)
                        {
                            _ksADJC.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                        }
                        // If bind throws, _ksADJC has already been assigned, so later ADShow calls
                        // still go into the bridge.
                        _ksADJC.CallStatic("bind", jo, AppKey);
                    }
                    else
                    {
                        Debug.LogError("[KSADMgr] init sdk fail.");
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("[KSADMgr] init sdk fail: " + e.Message);
                }
            }
        }
    }

    public override void ADLoad(string userId)
    {
        // Only defers to the base class; loading for this manager happens inside ADShow.
        base.ADLoad(userId);
    }

    public override bool ADShow()
    {
        base.ADShow();
        if (_ksADJC != null)
        {
            try
            {
                // true means the bridge call did not throw, not that an ad appeared. Display is
                // reported later through OnShow.
                _ksADJC.CallStatic("LoadFullScreen", PosID);
                return true;
            }
            catch (System.Exception e)
            {
                Debug.Log(gameObject.name + "ADLoad Error: " + e.Message);
                return false;
            }
        }
        return false;
    }

    // fullscreen ad callback
    public void LoadOk()
    {
        if (ADMgr.Instance != null)
        {
            // Sends an empty message; a load result reaches ADMgr whether or not debug logging is
            // on.
            ADMgr.Instance.TriggerADLoadOk(SDKType, "");
        }
        if (m_IsDebug)
        {
            Debug.Log(gameObject.name + "OnADLoadOk");
        }
    }
    public void LoadFail(string code_message)
    {
        if (ADMgr.Instance != null)
        {
            // Passes the bridge's failure text through unchanged and, unlike the video managers,
            // is not gated on a reload flag.
            ADMgr.Instance.TriggerADLoadFail(SDKType, code_message);
        }
        if (m_IsDebug)
        {
            Debug.Log(gameObject.name + "LoadFail:" + code_message);
        }
    }

    public void OnShow()
    {
        if (ADMgr.Instance != null)
        {
            ADMgr.Instance.TriggerADShow(SDKType, "");
        }
    }
    public void OnClick()
    {
        if (ADMgr.Instance != null)
        {
            ADMgr.Instance.TriggerADClicked(SDKType, "");
        }
    }
    public void OnSkip()
    {
        if (ADMgr.Instance != null)
        {
            ADMgr.Instance.TriggerADSkiped(SDKType, "");
        }
    }

    public void OnComplete()
    {
        if (ADMgr.Instance != null)
        {
            // Only reported to ADMgr; no local flag is kept, so OnClose does not depend on whether
            // this ran.
            ADMgr.Instance.TriggerADComplete(SDKType, "");
        }
    }

    public void OnClose()
    {
        if (ADMgr.Instance != null)
        {
            // Close is the only event here that carries a non-empty message.
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
        }
    }
}
