/*
 * Each physics contact becomes a network message here, so every client can act on the wall in
 * step. The message carries 1 on entry or 0 on exit, plus this button's position in BaseWall's
 * list. WallScale does the visible work: it shows btn_On and tweens the wall back to its starting
 * scale, or hides btn_On and tweens the chosen axes toward wallSize. Awake must run before any
 * WallScale call, so the starting scale is known.
 */
using DG.Tweening;
using ETModel;
using Google.Protobuf.Collections;
using UnityEngine;

/// <summary>
/// Pressure button for a wall. Contact does not change the wall here; it is broadcast as a
/// ControlWall message, and the wall changes only when WallScale is called.
/// </summary>
public class BtnWall : MonoBehaviour
{
    /// <summary>
    /// Only when this is true can WallScale return the wall to its starting scale. When it is
    /// false, every call scales toward wallSize.
    /// </summary>
    [Header("还原")]
    public bool isBack;
    [Header("墙壁大小")]
    public float wallSize;
    /// <summary>
    /// hlSwitch and vlSwitch choose which axes are set to wallSize. Both may be on; with neither,
    /// only btn_On changes.
    /// </summary>
    [Header("左右")]
    public bool hlSwitch;
    [Header("上下")]
    public bool vlSwitch;
    /// <summary>
    /// Duration in seconds of each DOTween scale tween.
    /// </summary>
    [Header("时间")]
    public float scaleTime = 2f;

    [SerializeField]
    protected GameObject btn_On;
    [SerializeField]
    protected GameObject moveItem;

    protected Vector3 m_initialScale;


    private void Awake()
    {
        // Keeps the starting scale, so that a returning button can tween the wall back to it.
        m_initialScale = moveItem.transform.localScale;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag("BoxHl"))
        {
            // An object with an Actor sends only on the client that controls it, so other clients'
            // copies of the same player stay silent. An object without an Actor, such as a box,
            // sends on every client that sees the contact.
            if(collision.TryGetComponent(out Actor actor))
            {
                if(actor.hasController)
                {
                    C2C_Actor_Brocast message = new C2C_Actor_Brocast()
                    {
                        Type = (int)GameBrocast.ControlWall,
                        IParams =
                        {
                            {1},
                            {BaseWall.s_Instance.GetBtnWallListIndex(this)}
                        }
                    };
                    SessionComponent.Instance.Session.Send(message);

                    return;
                }
            }
            else
            {
                C2C_Actor_Brocast message = new C2C_Actor_Brocast()
                {
                    Type = (int)GameBrocast.ControlWall,
                    IParams =
                        {
                            {1},
                            {BaseWall.s_Instance.GetBtnWallListIndex(this)}
                        }
                };
                SessionComponent.Instance.Session.Send(message);

                return;
            }
        }
    }

    /// <summary>
    /// Exit mirrors entry with 0 as the first parameter, and the same Actor rule decides who sends.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag("BoxHl"))
        {
            if (collision.TryGetComponent(out Actor actor))
            {
                if (actor.hasController)
                {
            C2C_Actor_Brocast message = new C2C_Actor_Brocast()
            {
                Type = (int)GameBrocast.ControlWall,
                IParams =
                {
                    {0},
                    {BaseWall.s_Instance.GetBtnWallListIndex(this)}
                }
            };
            SessionComponent.Instance.Session.Send(message);

            return;
        }
        }
            else
            {
            C2C_Actor_Brocast message = new C2C_Actor_Brocast()
            {
                Type = (int)GameBrocast.ControlWall,
                IParams =
                {
                    {0},
                    {BaseWall.s_Instance.GetBtnWallListIndex(this)}
                }
            };
            SessionComponent.Instance.Session.Send(message);

            return;
        }
    }
    }

    public void WallScale(bool _need)
    {
        // With isBack true and a true argument, the wall tweens back to m_initialScale over
        // scaleTime. With isBack true and false, or isBack false with either value, control falls
        // through to scaling toward wallSize.
        if (isBack && _need)
        {
            btn_On.SetActive(true);
            moveItem.transform.DOScale(m_initialScale, scaleTime);
            return;
        }

        btn_On.SetActive(false);
        if (hlSwitch)
        {
            // Only the enabled axes change. For example, with hlSwitch on and wallSize 0.2, the
            // width shrinks to 0.2 over 2 seconds while the height keeps its current value.
            moveItem.transform.DOScaleX(wallSize, scaleTime);
        }
        if (vlSwitch)
        {
            moveItem.transform.DOScaleY(wallSize, scaleTime);
        }
    }
}
