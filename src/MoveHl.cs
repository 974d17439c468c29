/*
 * Patrols back and forth along x between two marker transforms. Their x positions are read once in
 * Awake, before the markers are destroyed. Each frame it sets the horizontal velocity toward the
 * current end and keeps the vertical one. On passing that end it flips the x scale and turns
 * round.
 */
using UnityEngine;

public class MoveHl : MonoBehaviour
{
    [Header("移速")]
    public float hlSpeed;

    [Space]
    [SerializeField]
    protected Transform left;
    [Space]
    [SerializeField]
    protected Transform right;

    protected float leftx;
    protected float rightx;
    protected bool isLeft = true;

    protected Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();

        leftx = left.position.x;
        rightx = right.position.x;

        Destroy(left.gameObject);
        Destroy(right.gameObject);
    }

    private void Update()
    {
        Move();
    }

    private void Move()
    {
        if (isLeft)
        {
            rb.velocity = new Vector2(-hlSpeed, rb.velocity.y);
            if (transform.position.x < leftx)
            {
                // The scale is set to fixed values, so any size set in the editor is replaced on
                // the first turn.
                transform.localScale = new Vector3(-1, 3, 1);
                isLeft = false;
            }
        }
        else
        {
            rb.velocity = new Vector2(hlSpeed, rb.velocity.y);
            if (transform.position.x > rightx)
            {
                transform.localScale = new Vector3(1, 3, 1);
                isLeft = true;
            }
        }
    }
}
