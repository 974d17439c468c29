/*
 * Drives rewarded video ads through the GDT Java bridge and forwards its callbacks to ADMgr.
 * SetAPPKEY must precede InitSDK and SetPOSID must precede ADLoad, since bind reads AppKey and
 * each load reads PosID. A load passes the caller's user ID with the placement ID, and a show
 * reports success once the Java call returns without an exception. Completion, skip, close and
 * load results come back through the On* methods. OnADComplete sets m_IsCompleted, but OnADClose
 * only reports the close and requests no reward itself.
 */
using System;
using UnityEngine;

/// <summary>
/// 激励广告
/// </summary>
internal class GDTRewardADMgr : CADManager<GDTRewardADMgr>
{
    //开发者账户信息
    private string AppKey = "";
    private string PosID = "";

    AndroidJavaClass _plugin;

    public override void SetAPPKEY(string appKey)
    {
        AppKey = appKey;
    }

    public override void SetPOSID(string _posId)
    {
        PosID = _posId;
    }

    public override EADStyle ADStyle//激励视频是全屏的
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
            return EADSDKType.GDTReward;
        }
    }

    public override void InitSDK()
    {
        m_IsDebug = Debug.isDebugBuild;

        //仿照前篇的Debug，这一句是为了防止使用iOS会出现错误
        try
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            _plugin = new AndroidJavaClass("com.soul.gdtsdkbridge.GDTADBridge");
            if (_plugin != null)
            {
                _plugin.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                // bind receives the current Activity and AppKey. If any step throws, the error is
                // logged, and _plugin may still be set.
                _plugin.CallStatic("bind", activity, AppKey, "TEST");
            }
            else
                Debug.LogError("Can't find GDTADBridge");
        }
        catch (Exception e)
        {
            Debug.LogError(gameObject.name + " init error: " + e.Message);
        }

    }

    public override void ADLoad(string userId)
    {
        if (_plugin != null)
        {
            try
            {
                // Unlike the other GDT managers, this forwards the caller's userId along with
                // PosID.
                _plugin.CallStatic("loadRewardAd", PosID, userId); //填用AdUnitId和用户标识类型type_UserId就行
            }
            catch (Exception e)
            {
                Debug.Log(gameObject.name + " ADLoad Error: " + e.Message);
            }
        }
    }

    public override bool ADShow()
    {
        base.ADShow();
        if (_plugin != null)
        {
            try
            {
                _plugin.CallStatic("showRewardAd");
                // true means the request was dispatched without an exception; OnADShow reports the
                // actual display.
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
        if (_plugin != null)
        {
            try
            {
                // Checks the bridge's reward cache; a null _plugin and a Java exception both give
                // false.
                return _plugin.CallStatic<bool>("hasCachedFinished");
            }
            catch (Exception e)
            {
                Debug.LogError(gameObject.name + "[HasCachedAll] error: " + e.Message);
                return false;
            }
        }
        return false;
    }

    #region Android/iOS 暴露给原生代码的方法
    public void OnADShow()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, OnADShow");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADShow(SDKType, "");
    }

    public void OnADClose()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, OnADClose");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADClose(SDKType, "ADVIDEO_CLOSE");
    }
    public void OnADComplete()
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, OnADComplete");

        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADComplete(SDKType, "");

        // The flag stays set after OnADClose, since close here does not clear it.
        m_IsCompleted = true;
    }
    public void OnADSkip()
    {
        // A skip raises only the skip event and leaves m_IsCompleted as it was.
        if (ADMgr.Instance != null)
            ADMgr.Instance.TriggerADSkiped(SDKType, "");
    }

    public void OnADLoadFail(string code_message)
    {
        if (ADMgr.Instance != null && m_WhenLoadFailIsReload)//加载失败时，预载下一条
        {
            ADMgr.Instance.TriggerADLoadFail(SDKType, code_message);
        }

        if (m_IsDebug)
            Debug.Log(code_message);
    }
    public void OnADLoadOk()
    {
        // Unlike the other callbacks, this one calls ADMgr.Instance without a null check, so ADMgr
        // must exist before a load succeeds.
        ADMgr.Instance.TriggerADLoadOk(SDKType, "ADVIDEO_LOAD_SUCCESS");

        if (m_IsDebug)
            Debug.Log("from android/ios, OnADLoadOk");        
    }

    public void OnADClicked() 
    {
        if (m_IsDebug)
            Debug.Log("from android/ios, OnADClicked"); 
    }
    #endregion
}
