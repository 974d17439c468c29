/*
 * Requests loads of MetaAd video, full-screen and interstitial ads once at Start, each passed a
 * random integer from 1 to 9999999.
 */
using UnityEngine;
public class Advertiment : MonoBehaviour
{
    private void Start()
    {
        //视频
        ADMgr.Instance.LoadAD(EADSDKType.MetaAdVideo, Random.Range(1, 10000000).ToString());
        //全屏
        ADMgr.Instance.LoadAD(EADSDKType.MetaAdFull, Random.Range(1, 10000000).ToString());
        //插屏
        ADMgr.Instance.LoadAD(EADSDKType.MetaAdInter, Random.Range(1, 10000000).ToString());
    }
}
