/*
 * Sends numeric ad requests to provider managers and turns ADMgr events into one-shot callbacks.
 * The type codes are 1 banner, 2 full screen, 3 reward and 4 interstitial, and the provider order
 * comes from lists in ClientStaticConfig. Init must run first so the handlers are attached to
 * ADMgr.Instance. ShowAD then stores the caller's callbacks in static fields and calls
 * ShowADGeneral, which applies a shared 180-second cooldown before dispatching to a Show method.
 * Each event handler runs and clears its matching stored callback and builds an event name through
 * DottingReport.
 */
using UnityEngine;
using System;
using ETModel;
using System.Text;
using Adunion;
using Adunion.TT;
using AD.Platform.Android.MetaAd;

public static class AdMgrHelper
{
    /// <summary>
    /// Guards Init so the handlers are attached once per process; nothing in this class resets it.
    /// </summary>
    private static bool hasInit = false;

    /// <summary>
    /// Only when this is 0 does a completion event reach HandleAdComplete. ShowAD sets it to 0, and
    /// any other value set through SwitchAdHandle suppresses the success callback.
    /// </summary>
    private static int AD_HANDLE = 0;
    /// <summary>
    /// Callbacks from the latest ShowAD call. Each is cleared after it runs, and a new ShowAD
    /// overwrites all of them, so only one set is pending at a time. They are not tied to the ad
    /// type: any matching ADMgr event runs them, whichever provider or format raised it.
    /// </summary>
    private static Action mSuccessCall = null;
    private static Action mdFailCall = null;
    private static Action mShowCall = null;
    private static Action mCloseCall = null;
    private static Action mSkipCall = null;
    private static Action mOnClick = null;
    /// <summary>
    /// Whole seconds since LocalDB.start_timestamp at the last non-banner request that passed the
    /// cooldown. Starting at 0 makes the first window end 180 seconds after start_timestamp.
    /// </summary>
    private static int timeStamp = 0;
    public static void Init()
    {
        if (hasInit)
        {
            return;
        }

        hasInit = true;
        /**
         * 	OnADComplete  完整播放
            *  OnADClose     关闭
            *  OnADClicked    点击
            *  OnADShow   开始播放
            *  OnADSkiped    跳过广告
            *  OnADLoadOk   加载Ok
            *  OnADLoadFail   加载失败
            */
        {
            // Removing each handler before adding it leaves exactly one subscription per handler,
            // even if ADMgr.Instance already held that delegate.
            ADMgr.Instance.OnADComplete -= OnAdComplete;
            ADMgr.Instance.OnADComplete += OnAdComplete;
            ADMgr.Instance.OnADClose -= OnAdClose;
            ADMgr.Instance.OnADClose += OnAdClose;
            ADMgr.Instance.OnADClicked -= OnAdClicked;
            ADMgr.Instance.OnADClicked += OnAdClicked;
            ADMgr.Instance.OnADShow -= OnAdShow;
            ADMgr.Instance.OnADShow += OnAdShow;
            ADMgr.Instance.OnADSkiped -= OnAdSkiped;
            ADMgr.Instance.OnADSkiped += OnAdSkiped;
            ADMgr.Instance.OnADLoadOk -= OnAdLoadOk;
            ADMgr.Instance.OnADLoadOk += OnAdLoadOk;
            ADMgr.Instance.OnADLoadFail -= OnAdLoadFail;
            ADMgr.Instance.OnADLoadFail += OnAdLoadFail;
        }
    }

    /// <summary>
    /// Callbacks are stored before the show attempt, so they stay pending even when this returns
    /// false and can run on a later ad event. The result is ShowADGeneral's: true only when some
    /// provider's ADShow was called.
    /// </summary>
    public static bool ShowAD(int type, Action successCall = null, Action failCall = null, 
        Action showCall = null, Action closeCall = null, Action skipCall = null, Action onClick = null)
    {
        SwitchAdHandle(0);
        mSuccessCall = successCall;
        mdFailCall = failCall;
        mShowCall = showCall;
        mCloseCall = closeCall;
        mSkipCall = skipCall;
        mOnClick = onClick;
        return ShowADGeneral(type);
    }
    /// <summary>
    /// Completion is passed on for every ad type while the handle is 0; HandleAdComplete filters
    /// out non-reward types.
    /// </summary>
    private static void OnAdComplete(EADSDKType type, string data)
    {
        if(AD_HANDLE == 0)
        {
            HandleAdComplete(type, data);
        }
        DottingReport(type, "Complete");
    }

    private static void OnAdClose(EADSDKType type, string data)
    {
        if(mCloseCall != null)
        {
            mCloseCall();
            // Clearing after the call means repeated close events from a provider run the callback
            // only once per ShowAD; the same pattern holds for click, skip and show.
            mCloseCall = null;
        }
        DottingReport(type, "Close");
    }

    private static void OnAdClicked(EADSDKType type, string data)
    {
        if(mOnClick != null)
        {
            mOnClick();
            mOnClick = null;
        }
        DottingReport(type, "Click");
    }

    private static void OnAdSkiped(EADSDKType type, string data)
    {
        if(mSkipCall != null)
        {
            mSkipCall();
            mSkipCall = null;
        }
        DottingReport(type, "Skip");
    }

    private static void OnAdShow(EADSDKType type, string data)
    {
        if(mShowCall != null)
        {
            mShowCall();
            mShowCall = null;
        }
        DottingReport(type, "Show");
    }

    /// <summary>
    /// Load results only produce event names; they run no stored callback.
    /// </summary>
    private static void OnAdLoadFail(EADSDKType type, string data)
    {
        DottingReport(type, "LoadFail");
    }

    private static void OnAdLoadOk(EADSDKType type, string data)
    {
        DottingReport(type, "LoadOk");
    }

    /// <summary>
    /// A nonzero handle set after ShowAD keeps completions from running the success callback until
    /// the next ShowAD resets it to 0.
    /// </summary>
    public static void SwitchAdHandle(int handle)
    {
        AD_HANDLE = handle;
    }

    private static void HandleAdComplete(EADSDKType type, string data)
    {
        if (mSuccessCall != null && IsRewardType(type))
        {
            mSuccessCall();
        }
        mSuccessCall = null;
    }

    private static void HandleAdFail(EADSDKType type, string data)
    {
        if (mdFailCall != null)
        {
            mdFailCall();
            mdFailCall = null;
        }
    }

    /// <summary>
    /// Builds a name of the form ev_&lt;category&gt;_&lt;EADSDKType&gt;_&lt;action&gt;; for
    /// example, a CSJBanner show event gives ev_ADBanner_CSJBanner_Show. Categories are checked in
    /// the order banner, full screen, reward. Types in none of them leave at the early return,
    /// including every interstitial type as well as GDTInter and ADUnionInter.
    /// </summary>
    private static void DottingReport(EADSDKType type, string action)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("ev_");
        if(IsBannerType(type))
        {
            sb.Append("ADBanner_");
        }
        else if(IsFullScreenType(type))
        {
            sb.Append("ADFullScreen_");
        }
        else if (IsRewardType(type))
        {
            sb.Append("ADReward_");
        }
        else
        {
            return;
        }
        sb.Append(type.ToString());
        sb.Append("_");
        sb.Append(action);
    }

    /// <summary>
    /// Type 1 skips the cooldown. Every other value, including unknown ones, must pass it before
    /// dispatch.
    /// </summary>
    public static bool ShowADGeneral(int type)
    {
        if (type != 1)
        {
            // The cast truncates, so this counts elapsed whole seconds since
            // LocalDB.start_timestamp.
            int t = (int)(DateTime.Now - LocalDB.start_timestamp).TotalSeconds;
            // Example: a request that passes at t=200 sets timeStamp to 200, so the next
            // non-banner request succeeds only at t>=380. The window restarts here, before any
            // provider is tried. An attempt that then finds nothing cached, or has an unknown
            // type, still starts a new 180-second wait.
            if (t - timeStamp >= 180)
            {
                timeStamp = t;
            }
            else
            {
                return false;
            }
        }

        if (type == 1)
        {
            return ShowBanner();
        }
        else if (type == 2)
        {
            return ShowFullScreen();
        }
        else if (type == 3)
        {
            return ShowReward();
        }
        else if(type == 4)
        {
            return ShowInterstitial();
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A reward EADSDKType missing from this list would never run the success callback and would
    /// get no ADReward_ event name.
    /// </summary>
    public static bool IsRewardType(EADSDKType type)
    {
        if(type == EADSDKType.CSJReward || type == EADSDKType.ADUnionVideo || type == EADSDKType.GDTReward || type == EADSDKType.MetaAdVideo
            || type == EADSDKType.KSVideo)
        {
            return true;
        }
        return false;
    }

    public static bool IsBannerType(EADSDKType type)
    {
        if (type == EADSDKType.ADUnionBanner || type == EADSDKType.CSJBanner || type == EADSDKType.GDTBanner )
        {
            return true;
        }
        return false;
    }
    public static bool IsFullScreenType(EADSDKType type)
    {
        if (type == EADSDKType.CSJFullscreen || type == EADSDKType.MetaAdFull || type == EADSDKType.KSFullScreen )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// DottingReport does not consult this check, so interstitial types get no event name there.
    /// </summary>
    public static bool IsInterType(EADSDKType type)
    {
        if (type == EADSDKType.CSJInterstitial  || type == EADSDKType.GDTInter || type == EADSDKType.MetaAdInter || type == EADSDKType.CSJNewInterstitial ||
                  type == EADSDKType.KSInterstitial )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Walks OrderADBanner but returns at the first recognized name, whether or not an ad is
    /// cached; unrecognized names are skipped. Example: with order [X, GDT, CSJ], X is skipped and
    /// GDT is tried. If GDT has nothing cached, a GDT load is requested and false is returned
    /// without trying CSJ. An empty list, or one with only unknown names, returns false.
    /// </summary>
    public static bool ShowBanner()
    {
        var staticConfig = ClientStaticConfig.Instance;
        if (staticConfig.EnableADBanner == false)
        {
            return false;
        }

        for(int i=0; i<staticConfig.OrderADBanner.Count; ++i)
        {
            var name = staticConfig.OrderADBanner[i];
            if (name == "CSJ")
            {
                if (CSJBannerADMgr.Instance != null && CSJBannerADMgr.Instance.HasCached())
                {
                    // The Request event name is built only on the path where an ad is actually
                    // shown.
                    DottingReport(EADSDKType.CSJBanner, "Request");
                    CSJBannerADMgr.Instance.ADShow();
                    return true;
                }
                // Requesting a load lets a later call find this provider cached, while the current
                // call still returns false.
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.CSJBanner, "");
                }
                return false;
            }
            else if (name == "GDT")
            {
                if (GDTBannerADMgr.Instance != null && GDTBannerADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.GDTBanner, "Request");
                    GDTBannerADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.GDTBanner, "");
                }
                return false;
            }
            else if (name == "M4399")
            {
                if (ADUnionBannerADMgr.Instance != null && ADUnionBannerADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.ADUnionBanner, "Request");
                    ADUnionBannerADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.ADUnionBanner, "");
                }
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Follows the same first-recognized-name rule as ShowBanner over OrderADReward, and adds the
    /// M233 and KS providers.
    /// </summary>
    public static bool ShowReward()
    {
        var staticConfig = ClientStaticConfig.Instance;
        if (staticConfig.EnableADReward == false)
        {
            return false;
        }
        for (int i = 0; i < staticConfig.OrderADReward.Count; ++i)
        {
            var name = staticConfig.OrderADReward[i];

            if (name == "CSJ")
            {
                if(CSJRewardADMgr.Instance != null && CSJRewardADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.CSJReward, "Request");
                    CSJRewardADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.CSJReward, "");
                }
                return false;
            }
            else if (name == "GDT")
            {
                if(GDTRewardADMgr.Instance != null && GDTRewardADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.GDTReward, "Request");
                    GDTRewardADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.GDTReward, "");
                }
                return false;
            }
            else if(name == "M4399")
            {
                if(ADUnionVideoADMgr.Instance != null && ADUnionVideoADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.ADUnionVideo, "Request");
                    ADUnionVideoADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.ADUnionVideo, "");
                }
                return false;
            }
            else if(name == "M233")
            {
                if(MetaAdVideoADMgr.Instance != null && MetaAdVideoADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.MetaAdVideo, "Request");
                    MetaAdVideoADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.MetaAdVideo, "");
                }
                return false;
            }
            else if(name == "KS")
            {
                // KS is shown without a cache check and never triggers a load, so true here only
                // means its ADShow was called.
                if (KSADRewardADMgr.Instance != null)
                {
                    DottingReport(EADSDKType.KSVideo, "Request");
                    KSADRewardADMgr.Instance.ADShow();
                    return true;
                }
                return false;
            }

        }

        return false;
    }

    /// <summary>
    /// Follows the same first-recognized-name rule over OrderADFullScreen. The GDT and M4399
    /// entries use their interstitial managers and types, which DottingReport gives no name.
    /// </summary>
    public static bool ShowFullScreen()
    {
        var staticConfig = ClientStaticConfig.Instance;
        if (staticConfig.EnableADFullScreen == false)
        {
            return false;
        }

        for(int i=0; i<staticConfig.OrderADFullScreen.Count; ++i)
        {
            var name = staticConfig.OrderADFullScreen[i];
            if(name == "CSJ")
            {
                if (CSJFullscreenADMgr.Instance != null && CSJFullscreenADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.CSJFullscreen, "Request");
                    CSJFullscreenADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.CSJFullscreen, "");
                }
                return false;
            }
            else if (name == "GDT")
            {
                // Both this path and ShowInterstitial check and show the same GDTInterADMgr
                // instance.
                if (GDTInterADMgr.Instance != null && GDTInterADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.GDTInter, "Request");
                    GDTInterADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.GDTInter, "");
                }
                return false;
            }
            else if (name == "M4399")
            {
                if (ADUnionInterstitialADMgr.Instance != null && ADUnionInterstitialADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.ADUnionInter, "Request");
                    ADUnionInterstitialADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.ADUnionInter, "");
                }
                return false;
            }
            else if (name == "M233")
            {
                if (MetaAdFullscreenMgr.Instance != null && MetaAdFullscreenMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.MetaAdFull, "Request");
                    MetaAdFullscreenMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.MetaAdFull, "");
                }
                return false;
            }
            else if (name == "KS")
            {
                if (KSADFullScreenADMgr.Instance != null)
                {
                    DottingReport(EADSDKType.KSFullScreen, "Request");
                    KSADFullScreenADMgr.Instance.ADShow();
                    return true;
                }
                return false;
            }

        }

        return false;
    }

    /// <summary>
    /// Follows the same first-recognized-name rule over OrderADInterstitial. CSJ and CSJNEW map to
    /// separate managers and types, and KS shows without a cache check.
    /// </summary>
    public static bool ShowInterstitial()
    {
        var staticConfig = ClientStaticConfig.Instance;
        if (staticConfig.EnableADInterstitial == false)
        {
            return false;
        }
        for (int i = 0; i < staticConfig.OrderADInterstitial.Count; ++i)
        {
            var name = staticConfig.OrderADInterstitial[i];
            if (name == "GDT")
            {
                if (GDTInterADMgr.Instance != null && GDTInterADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.GDTInter, "Request");
                    GDTInterADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.GDTInter, "");
                }
                return false;
            }
            else if (name == "CSJ")
            {
                if (CSJInterstitialADMgr.Instance != null && CSJInterstitialADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.CSJInterstitial, "Request");
                    CSJInterstitialADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.CSJInterstitial, "");
                }
                return false;
            }
            else if (name == "CSJNEW")
            {
                if (CSJNewInterstitialADMgr.Instance != null && CSJNewInterstitialADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.CSJNewInterstitial, "Request");
                    CSJNewInterstitialADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.CSJNewInterstitial, "");
                }
                return false;
            }
            else if (name == "KS")
            {
                if (KSADInterstitialADMgr.Instance != null)
                {
                    DottingReport(EADSDKType.KSInterstitial, "Request");
                    KSADInterstitialADMgr.Instance.ADShow();
                    return true;
                }
                return false;
            }
            else if (name == "M233")
            {
                if (MetaAdInterstitialADMgr.Instance != null && MetaAdInterstitialADMgr.Instance.HasCached())
                {
                    DottingReport(EADSDKType.MetaAdInter, "Request");
                    MetaAdInterstitialADMgr.Instance.ADShow();
                    return true;
                }
                if (ADMgr.Instance != null)
                {
                    ADMgr.Instance.LoadAD(EADSDKType.MetaAdInter, "");
                }
                return false;
            }

        }

        return false;
    }
}
