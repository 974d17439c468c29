/*
 * Drives banner ads through a separate Java bridge class and relays that bridge's callbacks to
 * ADMgr. InitSDK binds the current Activity with the stored AppKey. After that, ADLoad, ADShow,
 * ADClose and HasCachedAll call the cached _plugin, and each does nothing or returns false while
 * _plugin is null. Every Java call is wrapped in a try, so a bridge failure is logged instead of
 * thrown to the caller. The On* methods are the callback entry points; they log in debug builds
 * and forward events tagged with SDKType.
 */
using System;
using UnityEngine;

/// <summary>
/// Banner广告代码
/// </summary>
internal class GDTBannerADMgr : CADManager<GDTBannerADMgr>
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

    public override EADStyle ADStyle
    {
        get
        {
            return EADStyle.Banner;
        }
    }

    public override EADSDKType SDKType
    {
        get
        {
            return EADSDKType.GDTBanner;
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
                // Unlike the CSJ managers, enableDebug is always called, carrying false in release
                // builds.
                _plugin.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
                // AppKey is read only here, so SetAPPKEY must run before InitSDK.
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
                // userId is not passed on; only the placement ID goes to the bridge.
                _plugin.CallStatic("loadBanner", PosID);//填用AdUnitId就行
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
                _plugin.CallStatic("showBanner");
                // true only means the show call did not throw; OnADShow confirms the display
                // later.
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

    public override void ADClose()
    {
        if (_plugin != null)
        {
            try
            {
                // Sends the hide request to the bridge; a failure is logged, not rethrown.
                _plugin.CallStatic("closeBanner");
            }
            catch (Exception e)
            {
                Debug.LogError(gameObject.name + " ADClose Error:" + e.Message);
            }
        }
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
                return _plugin.CallStatic<bool>("hasBannerCachedFinished");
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

        // Sets the completed flag kept by the base class; nothing in this class reads it.
        m_IsCompleted = true;
    }

    public void OnADLoadFail(string code_message)
    {
        if (ADMgr.Instance != null && m_WhenLoadFailIsReload)//加载失败时，预载下一条
        {
            // Unlike the CSJ managers, this passes the SDK's code_message on to ADMgr, and it is
            // also logged in debug builds.
            ADMgr.Instance.TriggerADLoadFail(SDKType, code_message);
        }

        if (m_IsDebug)
            Debug.Log(code_message);
    }

    public void OnADLoadOk()
    {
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
