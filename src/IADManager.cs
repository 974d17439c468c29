/// <summary>
/// ADMgr 按配置创建的子SDK
/// </summary>
public interface IADManager
{
    EADSDKType SDKType { get; }

    void InitSDK();

    void ADLoad(string userId);
}
