/// <summary>
/// 广告SDK类型: 每个广告管理类一个
/// </summary>
public enum EADSDKType
{
    CSJBanner,
    CSJFullscreen,
    CSJInterstitial,
    CSJNewInterstitial,
    CSJReward,
    GDTBanner,
    GDTInter,
    GDTReward,
    KSFullScreen,
    KSInterstitial,
    KSVideo,
    MetaAdFull,
    MetaAdInter,
    MetaAdVideo,
    ADUnionBanner,
    ADUnionInter,
    ADUnionVideo,
}

/// <summary>
/// 广告的形式
/// </summary>
public enum EADStyle
{
    Banner,
    FullScreenVideo,
    Interstitial,
    RewardVideo,
}
