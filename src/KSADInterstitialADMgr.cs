/*
 * Requests interstitial ads through a Java bridge class and passes its callbacks to ADMgr. InitSDK
 * binds the current activity with AppKey, so SetAPPKEY must come first, and ADShow sends PosID
 * with the interstitial load call. ADShow reports success as soon as that call returns without
 * throwing. Load results, display, click, skip, completion and close come back through the public
 * callbacks, each checking that ADMgr has an instance before triggering it.
 */
using UnityEngine;

public class KSADInterstitialADMgr : CADManager<KSADInterstitialADMgr>
{
    string AppKey = "";
    /// <summary>
    /// Empty until SetPOSID runs; ADShow sends it as-is.
    /// </summary>
    string PosID = "";

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "KSADInterstitialADMgr";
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
            return EADStyle.Interstitial;
        }
    }
    public override EADSDKType SDKType
    {
        get
        {
            return EADSDKType.KSInterstitial;
        }
    }
    /// <summary>
    /// Null until InitSDK finds an activity and assigns it, and a null value makes ADShow return
    /// false.
    /// </summary>
    private AndroidJavaClass _ksADJC;
    /// <summary>
    /// Debug logging is enabled only in debug builds. AppKey is sent once by bind, so set it first.
    /// With no current activity, _ksADJC stays null and every ADShow returns false.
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
                        // A throw from bind is only logged. _ksADJC is already set, so ADShow
                        // still attempts calls.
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
        // Adds nothing to the base behaviour; the interstitial request is made by ADShow.
        base.ADLoad(userId);
    }

    /// <summary>
    /// The base call runs first, even when the bridge is missing.
    /// </summary>
    public override bool ADShow()
    {
        base.ADShow();
        if (_ksADJC != null)
        {
            try
            {
                _ksADJC.CallStatic("LoadInterAd", PosID);
                // Returning true only confirms the request was sent; a failed load shows up later
                // in LoadFail.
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

    // interstitial ad callback
    public void LoadOk()
    {
        if (ADMgr.Instance != null)
        {
            // The message is empty; logging comes after the trigger and only in debug builds.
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
            // Forwards code_message as received, with no reload flag check.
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
            // Forwards completion to ADMgr without recording it locally.
            ADMgr.Instance.TriggerADComplete(SDKType, "");
        }
    }

    public void OnClose()
    {
        if (ADMgr.Instance != null)
        {
            // Uses a fixed close message, while the other callbacks send an empty one.
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
        }
    }
}
