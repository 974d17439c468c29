using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 过关页面,分数和波数展示页面
/// </summary>
public class UILevelSwitch : BaseUI
{
    [SerializeField]
    private Text level;

    private Sequence hideSequence;

    private void OnEnable()
    {
		AdMgrHelper.ShowAD(ETModel.ClientStaticConfig.Instance.EnableLevelSwitchAD, null, null, null, null, null, null);
		// Shows the level out of 4, for example 2/4.
		level.text = $"{GameController.Instance.m_level}/4";
        // Every enable hides the panel again after five seconds, unless it is hidden first.
        hideSequence = DOTween.Sequence().AppendInterval(5).OnComplete(()=>
        {
            this.gameObject.SetActive(false);
        }).SetAutoKill();
    }

    private void OnDisable()
    {
        hideSequence?.Kill();
    }
}
