/*
 * Drives rewarded video ads through the Java bridge, reports each stage to ADMgr, and asks
 * ADMgrListener for a reward when a completed video is closed. InitSDK must follow SetAPPKEY,
 * since bind reads AppKey at that moment. ADLoad must follow both SetPOSID and a successful
 * InitSDK, since it uses _ttADJC unchecked. The completed flag links TTADVideoComplete to
 * TTADVideoClose: completion raises it and close consumes it.
 */
using System;
using UnityEngine;

internal class CSJRewardADMgr : CADManager<CSJRewardADMgr>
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
            return EADStyle.RewardVideo;
        }
    }

    public override EADSDKType SDKType
    {
        get
        {
            return EADSDKType.CSJReward;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        this.gameObject.name = "CSJRewardADMgr";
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
                        // bind sends the current Activity, AppKey and an app name string; this is
                        // the only place AppKey is read.
                        _ttADJC.CallStatic("bind", activity, AppKey, "怪鸭乱斗");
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
        // Passes the placement ID, the literal 2 and the caller's userID to the bridge.
        _ttADJC.CallStatic("loadAd", PosID, 2, userID);
    }

    public override bool ADShow()
    {
        // Returns the bridge's own answer; a null _ttADJC or a Java exception is not caught here.
        return _ttADJC.CallStatic<bool>("showAd");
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
                return _ttADJC.CallStatic<bool>("hasCachedFinished");//判断广告是否有缓存
            }
            catch (Exception e)
            {
                Debug.LogError("[CSJ Reward HasCachedAll] error: " + e.Message);
                return false;
            }
        }
        return false;
    }

    public void TTADVideoShow()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTADVideoShow");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADShow(SDKType, "ADVIDEO_SHOW");
    }

    public void TTADVideoClose()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTADVideoClose");


        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");

        // Close grants the reward only after TTADVideoComplete, and clearing the flag keeps a
        // second close from granting it again.
        if (m_IsCompleted)
        {
            ADMgrListener.Instance.RequestReward(SDKType);
            m_IsCompleted = false;
        }
    }

    public void TTADVideoComplete()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTADVideoComplete");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADComplete(SDKType, "ADVideoComplete");

        m_IsCompleted = true;
    }

    public void TTADLoadFail(string code_message)
    {
        if (ADMgr.Instance != null && m_WhenLoadFailIsReload)//加载失败时，预载下一条
        {
            ADMgr.Instance.TriggerADLoadFail(SDKType, "ADVideoLoadFail");
        }
    }

    public void TTADLoadOk()
    {
        if (m_IsDebug)
           Debug.Log("from android/ios, TTADLoadOk");
    }

    public void TTADClicked()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, TTADClicked");
    }
    
    /// <summary>
    /// A skip raises only the skip event and leaves m_IsCompleted untouched. A skip followed by
    /// close therefore requests no reward unless completion was also reported.
    /// </summary>
    public void TTADSkiped()
    {
        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADSkiped(SDKType, "ADVIDEO_SKIP");
    }
    
}
