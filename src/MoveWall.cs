/*
 * Kinematic wall that can patrol horizontally, vertically or both, between marker transforms read
 * once in Awake and then destroyed. hlSwitch and vlSwitch choose the axes and also set the
 * starting direction, left and up; markers for a disabled axis are left in place. Each frame, each
 * enabled mover sets velocity toward its current end and flips the sign of the matching scale on
 * turning.
 */
using UnityEngine;

public class MoveWall : MonoBehaviour
{
    [Header("墙壁大小")]
    public float wallSizeX=1;
    public float wallSizeY=1;

    [SerializeField]
    protected Transform left;
    [SerializeField]
    protected Transform right;
    [SerializeField]
    protected Transform top;
    [SerializeField]
    protected Transform bottom;

    [Header("左右移动")]
    public bool hlSwitch;
    public float hlSpeed;
    [Header("上下移动")]
    public bool vlSwitch;
    public float vlSpeed;

    protected bool isLeft;
    protected bool isTop;

    protected float leftx;
    protected float rightx;

    protected float topy;
    protected float bottomy;

    protected Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Kinematic means the set velocity drives the wall without gravity or pushes. Full
        // kinematic contacts let it still report contacts with static and kinematic bodies.
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.useFullKinematicContacts = true;

        if (hlSwitch)
        {
            isLeft = true;
            // The wallSizeX and wallSizeY scale is applied only when at least one axis is enabled.
            transform.localScale = new Vector3(wallSizeX, wallSizeY, 1);
        }
        if (vlSwitch)
        {
            isTop = true;
            transform.localScale = new Vector3(wallSizeX, wallSizeY, 1);
        }
        if (isLeft)
        {
            leftx = left.position.x;
            rightx = right.position.x;

            Destroy(left.gameObject);
            Destroy(right.gameObject);
        }
        if (isTop)
        {
            topy = top.position.y;
            bottomy = bottom.position.y;

            Destroy(top.gameObject);
            Destroy(bottom.gameObject);
        }
    }

    private void Update()
    {
        if (hlSwitch)
        {
            HlMove();
        }
        if (vlSwitch)
        {
            VlMove();
        }
    }

    private void HlMove()
    {
        if (isLeft)
        {
            rb.velocity = new Vector2(-hlSpeed, rb.velocity.y);
            if (transform.position.x < leftx)
            {
                // After the left turn the x scale is negative while heading right. After the right
                // turn it is positive while heading left.
                transform.localScale = new Vector3(-wallSizeX, wallSizeY, 1);
                isLeft = false;
            }
        }
        else
        {
            rb.velocity = new Vector2(hlSpeed, rb.velocity.y);
            if (transform.position.x > rightx)
            {
                transform.localScale = new Vector3(wallSizeX, wallSizeY, 1);
                isLeft = true;
            }
        }
    }

    private void VlMove()
    {
        if (isTop)
        {
            rb.velocity = new Vector2(rb.velocity.x, vlSpeed);
            if (transform.position.y > topy)
            {
                transform.localScale = new Vector3(wallSizeX, wallSizeY, 1);
                isTop = false;
            }
        }
        else
        {
            rb.velocity = new Vector2(rb.velocity.x, -vlSpeed);
            if (transform.position.y < bottomy)
            {
                // The y scale is positive while descending after the top turn and negative while
                // rising after the bottom turn.
                transform.localScale = new Vector3(wallSizeX, -wallSizeY, 1);
                isTop = true;
            }
        }
        // Within 0.1 of either end the speed becomes 0.1, and elsewhere 1, taking effect on the
        // next frame's velocity. Any vlSpeed set in the editor therefore lasts only one frame. For
        // example, with topy 5, y 4.95 gives 0.1.
        if (transform.position.y > topy - 0.1 || transform.position.y < bottomy + 0.1)
        {
            vlSpeed = 0.1f;
        }
        else
        {
            vlSpeed = 1f;
        }
    }
}
