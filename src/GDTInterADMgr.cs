/*
 * Drives interstitial ads through the same Java bridge class as the banner manager, reporting the
 * style as FullScreenVideo. The flow matches the other GDT managers. The setters store the app key
 * and placement ID, and InitSDK binds the current Activity. ADLoad and ADShow then call the load
 * and show methods on the cached _plugin, and the native side reports back through the On*
 * methods, which forward events to ADMgr. Every bridge call is guarded by a null check and a try.
 */
using System;
using UnityEngine;

/// <summary>
/// 插屏广告代码
/// </summary>
internal class GDTInterADMgr : CADManager<GDTInterADMgr>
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

    public override EADStyle ADStyle//插屏是全屏广告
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
            return EADSDKType.GDTInter;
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
                // enableDebug runs in every build with the current debug flag. The bind that
                // follows reads AppKey, so SetAPPKEY must come first.
                _plugin.CallStatic("enableDebug", m_IsDebug, m_IsDebug);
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
                // The userId argument is ignored; only PosID is sent.
                _plugin.CallStatic("loadInter", PosID);
            }
            catch (Exception e)
            {
                Debug.Log(gameObject.name + " ADLoad Error: " + e.Message);
            }
        }
    }

    //显示广告
    public override bool ADShow()
    {
        // The base call runs first and its result is discarded; the return value depends only on
        // the Java call.
        base.ADShow();

        if (_plugin != null)
        {
            try
            {
                _plugin.CallStatic("showInter");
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
                // Reports whether the bridge has an interstitial ready; an exception and a missing
                // _plugin both read as not cached.
                return _plugin.CallStatic<bool>("hasInterCachedFinished");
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

        // Only marks completion. Close does not read the flag, so this class requests no reward.
        m_IsCompleted = true;
    }

    public void OnADLoadFail(string code_message)
    {
        if (ADMgr.Instance != null && m_WhenLoadFailIsReload)//加载失败时，预载下一条
        {
            // The raw code_message goes to ADMgr unchanged.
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
