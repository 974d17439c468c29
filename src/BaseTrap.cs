using DG.Tweening;
using UnityEngine;

public class BaseTrap : MonoBehaviour
{
    [SerializeField, Header("陷阱类型")]
    protected TrapType type;


    protected virtual void OnBecameInvisible()
    {
    }

    protected virtual void OnBecameVisible()
    {
    }
    /// <summary>
    /// 摧毁时
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Kills this trap's playing DOTween tweens, not the others'. It walks backwards over the
        // list.
        var tweens = DOTween.PlayingTweens();
        if (tweens == null)
        {
            return;
        }
        for (int i = tweens.Count - 1; i >= 0; --i)
        {
            if (tweens[i].target == (object)transform)
                tweens[i].Kill();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }
}
