/*
 * Reports a level failure to the session fallTime seconds after a player touches this object,
 * using a DOTween delay sequence. Each contact starts its own sequence, so several touches send
 * several messages.
 */
using ETModel;
using DG.Tweening;
using UnityEngine;

public class Electricity : MonoBehaviour
{
    [Range(0, 3)]
    [SerializeField]
    protected float fallTime = 2f;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            DOTween.Sequence()
                .AppendInterval(fallTime)
                .OnComplete(() =>
                {
                    C2MP_Actor_LevelFailed_Ntt message = new C2MP_Actor_LevelFailed_Ntt();
                    SessionComponent.Instance.Session.Send(message);
                })
                .SetAutoKill();
        }
    }
}
