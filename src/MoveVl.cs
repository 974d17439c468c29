/*
 * Platform that shuttles between its start position and a target marker along one axis only. Start
 * chooses the axis: vertical if the marker's local x is exactly 0, horizontal otherwise. It also
 * sets direction to the sign pointing toward the target. moveLock false means heading out and true
 * means heading back, with velocity set every physics step.
 */
using UnityEngine;

public class MoveVl : BaseTrap
{
    [Header("移速")]
    [SerializeField]
    [Range(0.2f, 2f)]
    private float vlSpeed = 2.5f;

    [Header("目标位置")]
    [SerializeField]
    private Transform targetTrans;

    private Vector3 firstPositon;
    private Vector3 targetPosion;

    private bool moveLock;

    private Rigidbody2D rigidbody2D;

    private int direction;

    private MoveDirection move;

    private void Start()
    {
        firstPositon = transform.position;
        targetPosion = targetTrans.position;
        rigidbody2D = GetComponent<Rigidbody2D>();

        if (targetTrans.localPosition.x == 0)
        {
            move = MoveDirection.Vertical;
            // With start y 2 and target y -1, direction is -1. Equal positions give +1.
            direction = targetPosion.y - firstPositon.y < 0 ? -1 : 1;
        }
        else
        {
            move = MoveDirection.Horizontal;
            direction = targetPosion.x - firstPositon.x < 0 ? -1 : 1;
        }
    }

    private void FixedUpdate()
    {
        switch (move)
        {
            case MoveDirection.Horizontal:
                if (!moveLock)
                {
                    rigidbody2D.velocity = new Vector2(vlSpeed * direction, 0);
                    // Multiplying by direction turns "reached or passed the target" into one test
                    // for either sign. For example, with target x 5 and direction -1, x 4.9 gives
                    // 0.1 * -1, which is <= 0, so the platform turns.
                    if ((targetPosion.x - transform.position.x) * direction <= 0)
                        moveLock = true;
                }
                // This is not an else, so on the step the target is reached the return velocity is
                // applied at once.
                if (moveLock)
                {
                    rigidbody2D.velocity = new Vector2(-direction * vlSpeed, 0);
                    // The same sign trick detects reaching the start again, which switches the
                    // platform back to heading out.
                    if ((transform.position.x - firstPositon.x) * direction <= 0)
                        moveLock = false;
                }
                break;
            case MoveDirection.Vertical:
                if (!moveLock)
                {
                    rigidbody2D.velocity = new Vector2(0, vlSpeed * direction);
                    if ((targetPosion.y - transform.position.y) * direction <= 0)
                        moveLock = true;
                }
                if (moveLock)
                {
                    rigidbody2D.velocity = new Vector2(0, -direction * vlSpeed);
                    if ((transform.position.y - firstPositon.y) * direction <= 0)
                        moveLock = false;
                }
                break;
        }

    }
}
