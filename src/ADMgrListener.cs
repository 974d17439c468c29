/*
 * Logs every ad event raised by ADMgr and runs two timers on real time, so they are unaffected by
 * time scale. Start attaches all seven handlers only if the ADMgr singleton already exists, and
 * OnDestroy removes them. Register arms a one-shot callback that Update calls with false after
 * more than one second, unless Clear runs first. RequestReward queues SDK types, which Update
 * removes one at a time at least 0.7 seconds apart.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子SDK需要在这里监听，并处理事件
/// </summary>
public class ADMgrListener : SingletonComponent<ADMgrListener>
{
    private float m_RewardTime;  //请求奖励时，发送奖励请求的计时器
    private float m_ShowADTime;  //开始显示广告时的计时器
    /// <summary>
    /// Static, so only one show callback is pending at a time across instances; a new Register
    /// replaces the old callback and restarts the one-second window.
    /// </summary>
    private static System.Action<bool> m_ShowADCallback;
    private Queue<EADSDKType> _requestQueue = new Queue<EADSDKType>();
    
    /// <summary>
    /// 注册广告显示的监听
    /// </summary>
    private void Start()
    {
        // ADMgr.Instance is set only in ADMgr's Awake, so an ADMgr must already be awake when this
        // Start runs, or no handlers are attached.
        if (ADMgr.Instance)
        {
            ADMgr.Instance.OnADClicked += OnADClicked;
            ADMgr.Instance.OnADClose += OnADClose;
            ADMgr.Instance.OnADComplete += OnADComplete;
            ADMgr.Instance.OnADLoadFail += OnADLoadFail;
            ADMgr.Instance.OnADLoadOk += OnADLoadOk;
            ADMgr.Instance.OnADShow += OnADShow;
            ADMgr.Instance.OnADSkiped += OnADSkiped;
        }
    }
    /// <summary>
    /// 间隔时间 执行
    /// </summary>
    void Update()
    {
        if (m_ShowADCallback != null)
        {
            // Example: Register at t=5.0 with no Clear; the first frame after t=6.0 calls
            // callback(false) once and then drops it.
            if (Time.realtimeSinceStartup - m_ShowADTime > 1.0f)
            {
                m_ShowADCallback(false);
                m_ShowADCallback = null;
            } 
        }

        if (_requestQueue.Count == 0)
        {
            return;
        }

        // The timer resets on each dequeue, so three requests queued together at t=10 leave on the
        // first frames after 10.7, 11.4 and 12.1.
        if (Time.realtimeSinceStartup - m_RewardTime > 0.7f)
        {
            _requestQueue.Dequeue();
            m_RewardTime = Time.realtimeSinceStartup;
        }

    }
    /// <summary>
    /// 注销广告显示的监听
    /// </summary>
    protected override void OnDestroy()
    {
        // base.OnDestroy clears the singleton slot when this object is the registered instance.
        base.OnDestroy();
        if (ADMgr.Instance)
        {
            ADMgr.Instance.OnADClicked -= OnADClicked;
            ADMgr.Instance.OnADClose -= OnADClose;
            ADMgr.Instance.OnADComplete -= OnADComplete;
            ADMgr.Instance.OnADLoadFail -= OnADLoadFail;
            ADMgr.Instance.OnADLoadOk -= OnADLoadOk;
            ADMgr.Instance.OnADShow -= OnADShow;
            ADMgr.Instance.OnADSkiped -= OnADSkiped;
            
        }
    }

    public void OnADShow(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADShow:" + adSDKType + " Msg:" + msg);

    }
    public void OnADClose(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADClose:" + adSDKType + " Msg:" + msg);

    }
    public void OnADComplete(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADComplete:" + adSDKType + " Msg:" + msg);

    }
    public void OnADLoadFail(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADLoadFail:" + adSDKType + " Msg:" + msg);

    }
    public void OnADLoadOk(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADLoadOk:" + adSDKType + " Msg:" + msg);

    }
    public void OnADClicked(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADClicked:" + adSDKType + " Msg:" + msg);

    }
    public void OnADSkiped(EADSDKType adSDKType, string msg)
    {
        Debug.Log("OnADSkiped:" + adSDKType + " Msg:" + msg);

    }
    
    /// <summary>
    /// 将请求加入到队列中
    /// </summary>
    /// <param name="adSdkType"></param>
    public void RequestReward(EADSDKType adSdkType)
    {
        _requestQueue.Enqueue(adSdkType);

        // The timer starts only when the queue goes from empty to one item; later items wait
        // behind it without resetting the clock.
        if (_requestQueue.Count == 1)
        {
            m_RewardTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 注册广告显示回调
    /// </summary>
    /// <param name="callback"></param>
    public void Register(System.Action<bool> callback)
    {
        m_ShowADTime = Time.realtimeSinceStartup;
        m_ShowADCallback = callback;

    }
    /// <summary>
    /// 移除广告显示回调
    /// </summary>
    public void Clear()
    {
        m_ShowADCallback = null;
    }
}
