/*
 * Central ad hub: a JSON config names ad SDK manager types, and each one is built as a component
 * on a new GameObject, configured by reflection, initialised and stored by its SDK type. LoadAD
 * later forwards load requests to the stored manager. SDK managers report back through the Trigger
 * methods, which raise the matching events; ADMgrListener and this class's own Start subscribe to
 * those events. The manager table and the init flag are static, so they are shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 广告管理类
/// </summary>
public class ADMgr : SingletonComponent<ADMgr>
{
    public int advertisementLength;

    public bool switchOver;
    
    #region 回调事件
    public event Action<EADSDKType, string> OnADLoadOk;

    public event Action<EADSDKType, string> OnADLoadFail;

    public event Action<EADSDKType, string> OnADShow;

    public event Action<EADSDKType, string> OnADClose;

    public event Action<EADSDKType, string> OnADComplete;

    public event Action<EADSDKType, string> OnADClicked;

    public event Action<EADSDKType, string> OnADSkiped;

    /// <summary>
    /// Each Trigger method raises its event only when it has subscribers; with none, the call does
    /// nothing.
    /// </summary>
    public void TriggerADLoadOk(EADSDKType type, string msg)
    {
        OnADLoadOk?.Invoke(type, msg);
    }

    public void TriggerADLoadFail(EADSDKType type, string msg)
    {
        OnADLoadFail?.Invoke(type, msg);
    }

    public void TriggerADShow(EADSDKType type, string msg)
    {
        OnADShow?.Invoke(type, msg);
    }

    public void TriggerADClose(EADSDKType type, string msg)
    {
        OnADClose?.Invoke(type, msg);
    }

    public void TriggerADComplete(EADSDKType type, string msg)
    {
        OnADComplete?.Invoke(type, msg);
    }

    public void TriggerADClicked(EADSDKType type, string msg)
    {
        OnADClicked?.Invoke(type, msg);
    }

    public void TriggerADSkiped(EADSDKType type, string msg)
    {
        OnADSkiped?.Invoke(type, msg);
    }
    #endregion

    /// <summary>
    /// Returns the device's unique identifier, falling back to a fixed placeholder id when Unity
    /// reports a null or empty one; Start passes it to every automatic reload.
    /// </summary>
    public static string DEFAULT_USER
    {
        get
        {
            string uuid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (!string.IsNullOrEmpty(uuid))
            {
                return uuid;
            }

            return "user123";
        }
    }

    /// <summary>
    /// 支持的平台类型
    /// </summary>
    private List<int> mAllADType = new List<int>();
    
    /// <summary>
    /// 保存全部已经创建的SDk
    /// </summary>
    private static Dictionary<EADSDKType, ADMgrInfo> mAdMgrDic = new Dictionary<EADSDKType, ADMgrInfo>();

    /// <summary>
    /// 是否已经有初始化了SDK
    /// </summary>
    private static bool mHasInitSDK = false;
    
    /// <summary>
    /// A complete or load-fail event for a type reloads that same type, so if loading keeps
    /// failing, each reported failure starts another load.
    /// </summary>
    private void Start()
    {
        //广告完成事件 - 再加载广告
        OnADComplete += (adType, msg) =>
        {
            LoadAD(adType, DEFAULT_USER);
        };

        OnADLoadFail += (adType, msg) =>
        {
            LoadAD(adType, DEFAULT_USER);
        };
        
        OnADShow += (adType, msg) =>
        {
        };

        AdMgrHelper.Init();
    }

    #region 子SDK初始化
    
    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <param name="jsonConfig"></param>
    public void InitSDK(string jsonConfig)
    {
        // Returns early once any call has succeeded, and because the flag is static, later calls
        // on any instance are ignored. A null or empty config leaves the flag false, so a later
        // call can try again.
        if (mHasInitSDK)
        {
            return;
        }

        if(!InitSDKByJsonConfig(jsonConfig))
        {
            return;
        }
        
        mHasInitSDK = true;
    }
    
    private bool ParseConfig(string config)
    {
        if (string.IsNullOrEmpty(config))
        {
            return false;
        }
        string[] types = config.Split(',');
        foreach (var t in types)
        {
            mAllADType.Add(int.Parse(t));
        }

        return true;
    }

    /// <summary>
    /// 通过json格式的配置，初始化SDK
    /// </summary>
    /// <param name="jsonConfig"></param>
    /// <returns></returns>
    public bool InitSDKByJsonConfig(string jsonConfig)
    {
        if (string.IsNullOrEmpty(jsonConfig))
        {
            return false;
        }
        // Top-level keys are type names; a value such as {"SetAPPKEY": "k", "SetPOSID": "p"} under
        // a type key makes the inner loop call SetAPPKEY("k") and SetPOSID("p") on the new manager
        // before InitSDK. Keys that don't resolve to a type are skipped.
        System.Collections.IDictionary json = JsonMapper.ToObject(jsonConfig);
        foreach (var key in json.Keys)
        {
            Type type = Type.GetType(key.ToString());
            if (type != null)
            {
                IADManager adMgr = CreateADMgrGameobjectByType(type);

                if (adMgr != null)
                {
                    //获取子SDK对应的平台的配置
                    var configJson = json[key] as System.Collections.IDictionary;
                    foreach (var configKey in configJson.Keys)
                    {
                        //执行方法
                        type.GetMethod(configKey.ToString()).Invoke(adMgr, new object[] { configJson[configKey].ToString() });
                    }

                    adMgr.InitSDK();
                    
                    //将创建成功的GameObject加到字典里保存
                    mAdMgrDic[adMgr.SDKType] = new ADMgrInfo()
                    {
                        _adMgr = adMgr
                    };

                    mAllADType.Add((int)adMgr.SDKType);
                }
            }
        }

        // Returns true for any non-empty config, even when no key resolved to a usable type.
        return true;
    }

    /// <summary>
    /// 通过类型，创建一个子SDK
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private IADManager CreateADMgrGameobjectByType(Type type)
    {
        // If AddComponent throws, the new GameObject is destroyed and null is returned; the outer
        // catch covers a failure while creating the GameObject itself.
        try
        {
            var gameObject = new UnityEngine.GameObject(type.Name);
            try
            {
                return gameObject.AddComponent(type) as IADManager;
            }
            catch (Exception)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }
    #endregion

    /// <summary>
    /// 外部接口 - 请求加载广告
    /// </summary>
    /// <param name="sdkType"></param>
    public void LoadAD(EADSDKType sdkType, string userId = "")
    {
        // Types never registered by InitSDKByJsonConfig are ignored without any message; the
        // default empty userId is passed through unchanged.
        if (mAdMgrDic.TryGetValue(sdkType, out var adMgrInfo))
        {
            if (adMgrInfo != null && adMgrInfo._adMgr != null)
            {
                adMgrInfo._adMgr.ADLoad(userId);
            }
        }
    }
}

/// <summary>
/// Per-SDK entry in the manager table, holding the manager created during config init.
/// </summary>
internal class ADMgrInfo
{
    public IADManager _adMgr;
}
