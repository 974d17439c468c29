/*
 * When a Player enters the trigger, hides the pressed marker and tweens the player's scale with
 * DOTween to playerSize times this button's own scale over enlargeTime, keeping the player's
 * facing sign. Leaving the trigger shows the marker again.
 */
using DG.Tweening;
using UnityEngine;

public class BtnEnlarge : MonoBehaviour
{
    [Header("时间")]
    public float enlargeTime = 1;
    [Header("大小")]
    public float playerSize = 2f;

    [SerializeField]
    protected GameObject btn_Enlarge_on;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag=="Player")
        {
            btn_Enlarge_on.SetActive(false);
            // With button scale (1,1) and playerSize 2, a right-facing player goes to (2,2,1) and
            // a left-facing one to (-2,2,1).
            if (collision.transform.localScale.x > 0f)
                collision.transform.DOScale(new Vector3(playerSize * transform.localScale.x, playerSize * transform.localScale.y, 1f), enlargeTime);
            else
                collision.transform.DOScale(new Vector3(-playerSize * transform.localScale.x, playerSize * transform.localScale.y, 1f), enlargeTime);

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            btn_Enlarge_on.SetActive(true);
        }
    }
}
