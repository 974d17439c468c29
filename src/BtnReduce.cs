/*
 * Shrinks a Player that enters the trigger by tweening it to playerSize times the button's scale
 * over reduceTime, and hides btn_Reduce_on until the player leaves.
 */
using DG.Tweening;
using UnityEngine;

public class BtnReduce : MonoBehaviour
{

    [Header("时间")]
    public float reduceTime = 1;
    [Header("大小")]
    public float playerSize = 0.5f;
    [SerializeField]
    protected GameObject btn_Reduce_on;



    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag=="Player")
        {
            btn_Reduce_on.SetActive(false);
            // The size comes from the button's scale, not the player's: button scale (1,1) with
            // playerSize 0.5 gives (0.5,0.5,1), or (-0.5,0.5,1) when facing left.
            if (collision.transform.localScale.x > 0f)
                collision.transform.DOScale(new Vector3(playerSize * transform.localScale.x, playerSize * transform.localScale.y, 1f), reduceTime);
            else
                collision.transform.DOScale(new Vector3(-playerSize * transform.localScale.x, playerSize * transform.localScale.y, 1f), reduceTime);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            btn_Reduce_on.SetActive(true);
        }
    }
}
