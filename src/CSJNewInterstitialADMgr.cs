/*
 * Drives full-screen video ads through the same Java bridge class as the CSJ interstitial manager,
 * and turns the bridge's callbacks into ADMgr events plus a reward request. The setters store the
 * app key and placement ID. InitSDK binds the current Activity with the key, and ADLoad, ADShow
 * and HasCachedAll then use the cached bridge class. Rewards depend on callback order:
 * TTNewInterADVideoComplete, or a skip that routes through it, raises m_IsCompleted, and the close
 * that follows requests the reward and clears the flag.
 */
using System;
using UnityEngine;

internal class CSJNewInterstitialADMgr : CADManager<CSJNewInterstitialADMgr>
{
    private string AppKey = "";
    private string PosID = "";

    AndroidJavaClass _ttADJC;

    public override void SetAPPKEY(string appKey)
    {
        AppKey = appKey;
    }

    public override void SetPOSID(string posId)
    {
        PosID = posId;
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
            return EADSDKType.CSJNewInterstitial;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "CSJNewInterstitialADMgr";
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
                    if (_ttADJC != null)
                    {
                        if (m_IsDebug)
                            _ttADJC.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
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
        // Passes the placement ID and the literal 2 as given. _ttADJC is used without a null check
        // here, so InitSDK must have created it first.
        _ttADJC.CallStatic("loadFullScreenAd", PosID, 2);
    }

    public override bool ADShow()
    {
        // Unlike the other managers here, the result comes from the bridge's own boolean, and the
        // base ADShow is not called.
        bool bRes =_ttADJC.CallStatic<bool>("showFullScreenAd");
        Debug.Log(bRes);
        return bRes;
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
                return _ttADJC.CallStatic<bool>("hasFullScreenCachedFinished");
            }
            catch (Exception e)
            {
                Debug.LogError("[CSJ FullScreen HasCachedAll] error: " + e.Message);
                return false;
            }
        }
        return false;
    }

    public void TTNewInterADVideoShow()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTNewInterADVideoShow");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
    }

    public void TTNewInterADVideoClose()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTNewInterADVideoClose");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");

        // A reward is granted only if completion came before close, and clearing the flag means
        // one completion yields at most one reward. Example: complete then close gives one
        // RequestReward; close alone gives none.
        if (m_IsCompleted)
        {
            ADMgrListener.Instance.RequestReward(SDKType);
            m_IsCompleted = false;
        }
    }

    public void TTNewInterADVideoComplete()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTNewInterADVideoComplete");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");

        m_IsCompleted = true;
    }

    public void TTNewInterADLoadFail(string code_message)
    {
        if (ADMgr.Instance != null && m_WhenLoadFailIsReload)//加载失败时，预载下一条
        {
            // The incoming code_message is dropped; ADMgr gets a fixed tag.
            ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
        }
    }

    public void TTNewInterADLoadOk()
    {
        if (m_IsDebug)
           Debug.Log("from android/ios, TTNewInterADLoadOk");
    }

    public void TTNewInterADVideoClicked()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTNewInterADVideoClicked");
    }
    
    public void TTNewInterADVideoSkip()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTNewInterADVideoSkip");
        // A skip counts as a completion, so closing after a skip still requests the reward.
        TTNewInterADVideoComplete();
    }
}
