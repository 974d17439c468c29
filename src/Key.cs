/*
 * Once carried, the key trails its carrier. Each physics step it eases toward a point lerpDistance
 * above and behind the actor, with behind judged by the sign of the actor's x scale. A controlling
 * player's touch only broadcasts GetKey. This class never sets isBringKey or actor itself, and
 * Move needs actor to be set whenever isBringKey is true.
 */
using ETModel;
using UnityEngine;

public class Key : MonoBehaviour
{
    public bool isBringKey;

    [SerializeField]
    protected float lerpSpeed = 6f;
    [SerializeField]
    protected float lerpDistance = 0.5f;

    protected Transform selfTrans;

    protected Vector3 targetPos;
    protected Vector3 selfPos;


    public Actor actor;

    public static Key s_Instace;
    private void Start()
    {
        selfTrans = gameObject.transform;
        s_Instace = this;
    }

    private void FixedUpdate()
    {
        if (isBringKey)
        {
            Move();
        }
    }

    private void Move()
    {
        targetPos = actor.transform.position;
        // With the actor at (3, 1), a positive x scale and lerpDistance 0.5, the target is (2.5,
        // 1.5). With a negative x scale it is (3.5, 1.5).
        targetPos = actor.transform.localScale.x > 0 ? new Vector3(targetPos.x - lerpDistance, targetPos.y + lerpDistance, targetPos.z) : new Vector3(targetPos.x + lerpDistance, targetPos.y + lerpDistance, targetPos.z);

        selfPos = selfTrans.position;
        // Lerp by lerpSpeed * deltaTime covers a fixed fraction of the remaining gap each step, so
        // the key slows as it closes in. For example, 6 * 0.02 covers 12 percent per step.
        selfTrans.position = Vector3.Lerp(selfPos, targetPos, lerpSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            if(collision.TryGetComponent(out Actor actor))
            {
                if(actor.hasController)
                {
                    // GetKey carries no parameters and is sent only by the controlling client.
                    C2C_Actor_Brocast message = new C2C_Actor_Brocast()
                    {
                        Type = (int)GameBrocast.GetKey,
                    };
                    SessionComponent.Instance.Session.Send(message);
                }
            }
        }
    }
}
