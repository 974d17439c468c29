/*
 * Requests reward ads through a Java bridge class and forwards its callbacks to ADMgr. InitSDK
 * must run after SetAPPKEY because bind reads AppKey once. ADShow sends PosID with the reward load
 * call and returns true as soon as the call is issued. Results come back through LoadOk, LoadFail,
 * OnShow, OnClick, OnSkip, OnComplete and OnClose, which only trigger ADMgr; no completion flag is
 * kept here.
 */
using UnityEngine;

public class KSADRewardADMgr : CADManager<KSADRewardADMgr>
{
    string AppKey = "";
    string PosID = "";

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "KSADRewardADMgr";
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
            return EADStyle.RewardVideo;
        }
    }
    public override EADSDKType SDKType
    {
        get
        {
            return EADSDKType.KSVideo;
        }
    }
    private AndroidJavaClass _ksADJC;
    /// <summary>
    /// Nothing happens when there is no current activity, so _ksADJC stays null. The UnityPlayer
    /// class wrapper is disposed by the using block once the activity has been read.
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
                            // Runs only in debug builds, so both flags passed are always true.
                            _ksADJC.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                        }
                        // If this throws, _ksADJC keeps its value and ADShow keeps calling the
                        // bridge.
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
        // Leaves loading to the base class; the reward request is sent by ADShow.
        base.ADLoad(userId);
    }

    public override bool ADShow()
    {
        base.ADShow();
        if (_ksADJC != null)
        {
            try
            {
                // Request and display go together in this one call, so no separate cache check is
                // needed before it.
                _ksADJC.CallStatic("LoadRewardAd", PosID);
                // true means the request was sent, not that the ad was shown or completed.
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

    // reward ad callback
    public void LoadOk()
    {
        if (ADMgr.Instance != null)
        {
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
            // The bridge's text is forwarded unchanged, with no reload flag in between.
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
            // Only reported to ADMgr; OnClose does not check whether completion came first.
            ADMgr.Instance.TriggerADComplete(SDKType, "");
        }
    }

    public void OnClose()
    {
        if (ADMgr.Instance != null)
        {
            // The fixed close message is the only non-empty message this class sends.
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
        }
    }
}
