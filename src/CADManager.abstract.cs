/*
 * Abstract base for SDK ad managers: each subclass is a persistent singleton and implements
 * IADManager so ADMgr can drive it. SetAPPKEY and SetPOSID are public methods taking one string,
 * the shape ADMgr's config loader needs when it calls methods by name. The virtual members default
 * to doing nothing or returning false.
 */
using UnityEngine;

/// <summary>
/// 所有子的SDK均继承于此类
/// </summary>
public abstract class CADManager<T> : SingletonBehavior<T>, IADManager
    where T : MonoBehaviour
{
    #region 接入平台必须

    protected bool m_IsDebug = false;

    protected bool m_IsCompleted = false;

    /// <summary>
    /// 广告的形式
    /// </summary>
    public abstract EADStyle ADStyle { get; }

    public abstract EADSDKType SDKType { get; }

    #endregion

    #region 接入平台可选

    /// <summary>
    /// 展示失败时，是否重新加载
    /// </summary>
    protected bool m_WhenLoadFailIsReload = true;

    #endregion

    public abstract void SetAPPKEY(string _appKey);

    public abstract void SetPOSID(string _posId);

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public virtual void InitSDK()
    {
    }

    /// <summary>
    /// 加载广告
    /// </summary>
    public virtual void ADLoad(string userId)
    {
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <returns></returns>
    public virtual bool ADShow()
    {
        // Resets the completion flag before a show; an override that skips base keeps the previous
        // value.
        m_IsCompleted = false;
        return false;
    }

    protected CADManager()
    {
    }

    public virtual void ADClose()
    {
    }

    public virtual bool HasCached()
    {
        return false;
    }

    public virtual bool HasCachedAll()
    {
        return false;
    }
}
