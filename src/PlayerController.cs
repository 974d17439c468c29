/*
 * Drives the locally controlled actor. Each physics step it tunes rope springs when the map is
 * Connect, freezes on the door layer, applies a pending jump and writes the movement state. It
 * then raycasts below the feet and ahead to find ground, blockers and things to push. Collisions
 * and triggers with tagged objects either set bounce velocity or send C2C_Actor_Brocast messages,
 * carrying indices from BaseBox, BtnCountDown, FallGround and CollectionGold. Update watches
 * GameController's async operation and, once it finishes, returns the player to its spawn point
 * and broadcasts Reborn. SwitchLevel links or unlinks all actors as the map type changes.
 */
using DG.Tweening;
using ETModel;
using Google.Protobuf.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

//活动类型
public enum MapType
{
    Common,
    Door,
    Connect,
    CountDown,
    None,
}
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    [Header("移速")]
    public float hlSpeed = 2.5f;
    [Header("跳跃力")]
    public float vlForce = 13f;
    /// <summary>
    /// Set as the vertical velocity on touching a Spring-tagged collider, replacing any fall speed;
    /// Spring1 uses springForce1.
    /// </summary>
    [Header("Spring")]
    public float springForce = 25f;
    [Header("Sping1")]
    public float springForce1 = 34f;
    /// <summary>
    /// The foot rays write isJump and isGround every physics step, and Move and Jump read them.
    /// </summary>
    protected bool isJump;
    [SerializeField]
    public bool isGround;
    public bool needJump;
    public bool canEnterDoor;
    private float rayLength = 0.1f;
    private bool isDead;
    private bool up = true;
    protected Rigidbody2D rb;
    protected Collider2D coll;
    public Actor actor;

    private float widthoffset;
    private float heightoffset;
    /// <summary>
    /// Slope and intercept of the spring-frequency ramp in SpringUpdate.
    /// </summary>
    private float linearK;
    private float linearA;
    private Vector3 d_value;
    private Actor headActor;//当前脚下object

    /// <summary>
    /// Only Connect makes FixedUpdate run SpringUpdate; SwitchLevel writes this after adjusting the
    /// links.
    /// </summary>
    public  MapType curMapType = MapType.Common;
    private bool down = false;
    private bool headOffsetSettled = false;

    void Awake()
    {

        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<Collider2D>();
        actor = GetComponent<Actor>();
        Instance = this;
        // Layer 11 is also the layer SwtitchDoor and ResetPlayer restore for a controlled actor.
        gameObject.layer = 11;
        linearK = 3.993333f;
        // linearA makes the ramp reach 6 at distance 4: 6 - 4 × 3.993333 = -9.973332. At distance
        // 2.5 the ramp gives about 0.01, matching the lower clamp.
        linearA = 6f - (linearK * 4f);

    }

    private void FixedUpdate()
    {
        // Runs before the layer check, so spring frequencies keep updating while the actor is
        // frozen in a door.
        if (curMapType == MapType.Connect)
        {
            SpringUpdate();
        }
        // Actor.SwtitchDoor sets layer 13 on entering a door; here velocity is zeroed and any
        // pending jump is dropped.
        if (gameObject.layer == 13)
        {
            needJump = false;
            rb.velocity = Vector2.zero;
            return;
        }

        if (needJump)
        {
            // needJump is cleared even when Jump does nothing in the air, so a jump request does
            // not wait for landing.
            Jump();
            needJump = false;
        }
        Move();

        // The foot check must come first because it computes widthoffset and heightoffset, which
        // the face rays reuse.
        DetectionFootCollider();
        DetectionFaceCollider();

    }

    void Update()
    {
        ResetPlayer();
    }

    public void Move()
    {
        float horizontalMove = actor.StickX;

        // Any nonzero input sets facing from its sign and requests Run; horizontal velocity itself
        // is not written here.
        if (horizontalMove != 0)
        {
            actor.faceRight = horizontalMove>0;
            actor.state = (int)ActorAniamtionState.Run;
        }
        else
        {
            // With no input, Idle is chosen only when the last foot check found ground and the
            // actor is not dead; in the air, Jump is also pushed through CurState so the Animator
            // switches.
            if (!isJump)
            {
                if (!isDead)
                {
                    actor.state = (int)ActorAniamtionState.Idle;
                }
            }
            else if (!isGround)
            {
                actor.state = (int)ActorAniamtionState.Jump;
                actor.CurState = ActorAniamtionState.Jump;
            }
            // Releasing the stick stops horizontal motion at once while keeping vertical speed.
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
    public void Jump()
    {
       
        // isGround comes from the previous step's foot rays; the new velocity keeps x and replaces
        // y with vlForce.
        if (isGround)
        {
            rb.velocity = new Vector2(rb.velocity.x, vlForce);
        }

    }

    void SpringUpdate()
    {
        // Neighbours are looked up by id minus one and plus one in GameController.allActors, and a
        // missing id skips that side. This actor's joint is tuned from its distance to the
        // previous actor, and the next actor's joint from its distance to the next actor.
        if (GameController.Instance.allActors.TryGetValue(actor.id - 1, out Actor prevActor))
        {
            float distance = Vector2.Distance(this.transform.position, prevActor.transform.position);
            // The frequency is 0.01 below 2.5 units, 6 at 4 or more, and linear between; at
            // distance 3 it is 3.993333 × 3 - 9.973332, about 2.01.
            if (distance < 2.5f)
            {
                this.actor.springJoint.frequency = 0.01f;
            }
            else if (distance < 4f)
            {
                this.actor.springJoint.frequency = linearK * distance + linearA;
            }
            else
            {
                this.actor.springJoint.frequency = 6f;
            }
        }

        if (GameController.Instance.allActors.TryGetValue(actor.id + 1, out Actor nextActor))
        {
            float distance = Vector2.Distance(this.transform.position, nextActor.transform.position);
            if (distance < 2.5f)
            {
                nextActor.springJoint.frequency = 0.01f;
            }
            else if (distance < 4f)
            {
                nextActor.springJoint.frequency = linearK * distance + linearA;
            }
            else
            {
                nextActor.springJoint.frequency = 6f;
            }
        }
    }

    public void SendDead()
    {
        // isDead stops Move from resetting the state to Idle until Reborn clears it.
        isDead = true;
        C2MP_Actor_LevelFailed_Ntt notify = new C2MP_Actor_LevelFailed_Ntt();
        SessionComponent.Instance.Session.Send(notify);
    }
    
    //dead gameObject reBorn not load scene
    public void Reborn(Vector3 position)
    {
        isDead = false;
        actor.state = (int)ActorAniamtionState.Idle;
        transform.position = position;
    }


    private void ResetPlayer()
    {
        // Runs once per load: async is cleared at the end, so later frames skip this until
        // GameController sets a new operation.
        if (GameController.Instance.async != null && GameController.Instance.async.isDone)
        {
            // The spawn point index is the actor id.
            transform.position = BornPoint.s_Instance.GetPosion(actor.id);
            canEnterDoor = false;
            actor.gameObject.layer = 11;
            // Every child is put on layer 11 as well, which undoes door layer 13 on the root and
            // the sprite.
            foreach (var item in GetComponentsInChildren<Transform>())
            {
                item.gameObject.layer = 11;
            }
            actor.faceRight = true;
            // A unit scale faces right and undoes any size tween from the enlarge or reduce
            // buttons.
            actor.transform.localScale = Vector3.one;
            C2C_Actor_Brocast brocast = new C2C_Actor_Brocast();
            brocast.Type = ActionType.Reborn;
            SessionComponent.Instance.Session.Send(brocast);
            GameController.Instance.async = null;

        }
    }

    public void SwitchLevel(MapType lastMapType,MapType nextMapType , bool isreset = false)
    {
        // Only Connect→Common, Connect→CountDown and Common→Connect change the links; other
        // transitions, such as CountDown→Connect, leave them as they are.
        switch (nextMapType)
        {
            case MapType.Common:
                if (lastMapType == MapType.Connect)
                {
                    GameController.Instance.DisConnectAllActors();
                }
                break;
            case MapType.Connect:
                if (lastMapType == MapType.Common)
                {
                    GameController.Instance.ConnectAllActors();
                }
                break;
            case MapType.CountDown:
                if (lastMapType == MapType.Connect)
                {
                    GameController.Instance.DisConnectAllActors();
                }
                break;
        }
        // Updated on every transition, Door and None included.
        curMapType = nextMapType;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        switch (collision.gameObject.tag)
        {
            // The spring tags set upward velocity directly instead of adding force, so the bounce
            // height does not depend on fall speed.
            case "Spring":
                rb.velocity = new Vector2(rb.velocity.x, springForce);
                break;
            case "Spring1":
                rb.velocity = new Vector2(rb.velocity.x, springForce1);
                break;
            case "FallGround":
                // The platform is identified by its Rigidbody2D's index in FallGround.s_Instance,
                // sent as the only parameter.
                C2C_Actor_Brocast brocast = new C2C_Actor_Brocast();
                brocast.Type = ActionType.FallGround;
                RepeatedField<int> param = new RepeatedField<int>();
                param.Add(FallGround.s_Instance.GetFallGroundIndex(collision.gameObject.GetComponent<Rigidbody2D>()));
                brocast.IParams = param;
                SessionComponent.Instance.Session.Send(brocast);
                break;
            default:
                break;
        }
      
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A message is built for every trigger, but only the Collection and CountDown tags send
        // it.
        C2C_Actor_Brocast brocast = new C2C_Actor_Brocast();
        RepeatedField<int> param;
        switch (collision.gameObject.tag)
        {
            case "Collection":
                brocast.Type = ActionType.Collection;
                param = new RepeatedField<int>();
                param.Add(CollectionGold.s_Instance.GetCollectionSpriteIndex(collision.gameObject.GetComponent<SpriteRenderer>()));
                brocast.IParams = param;
                SessionComponent.Instance.Session.Send(brocast);
                break;

            case "CountDown":
                brocast.Type = ActionType.Countdown;
                param = new RepeatedField<int>();
                // The button index comes from BtnCountDown; a button already switched off reports
                // 0.
                param.Add(BtnCountDown.s_Instance.GetColliderIndex(collision.gameObject.GetComponent<BoxCollider2D>()));
                brocast.IParams = param;
                SessionComponent.Instance.Session.Send(brocast);
                break;
        }
    }

    void DetectionFootCollider()
    {
        // Half-extents in world units, with the absolute x scale because a left-facing actor has
        // negative x. A 1×1 collider at scale (2,2) gives 1 and 1, so the rays start at x ±0.97 on
        // the bottom edge and reach 0.15 down.
        widthoffset = actor.boxCollider2D.size.x * Mathf.Abs(actor.transform.localScale.x)  / 2f;
        heightoffset = actor.boxCollider2D.size.y * actor.transform.localScale.y / 2f ;
    
        RaycastHit2D left = Raycast(new Vector2(-widthoffset + 0.03f, -heightoffset), Vector2.down, 0.15f, actor.jumpLayerMask);
        RaycastHit2D right = Raycast(new Vector2(widthoffset - 0.03f, -heightoffset), Vector2.down, 0.15f, actor.jumpLayerMask);
        JoinFootObject(left);
        JoinFootObject(right);
        // A hit on either ray counts as grounded; the actor is marked airborne only when both rays
        // miss.
        if (!(left) && !(right) )
        {
            isGround = false;
            isJump = true;
        }
    }

    void DetectionFaceCollider()
    {
        RaycastHit2D execute;
        RaycastHit2D move;
        // execute starts at the top corner of the facing side and feeds canMove; move starts at
        // mid-height and finds something to push.
        if (actor.faceRight)
        {
            execute = Raycast(new Vector2(widthoffset, heightoffset), Vector2.right, 0.1f, actor.moveLayerMask);
            move = Raycast(new Vector2(widthoffset, 0f), Vector2.right, rayLength, actor.moveLayerMask);

        }
        else
        {
          
             execute = Raycast(new Vector2(-widthoffset, heightoffset), Vector2.left, 0.1f, actor.moveLayerMask);
            move = Raycast(new Vector2(-widthoffset, 0f), Vector2.left, rayLength, actor.moveLayerMask);        }
        PlayerMoveState(execute);
        // Pushing needs both a hit and stick input; otherwise the else branch asks to leave any
        // box the actor is in.
        if (move && actor.StickX != 0)
        {

            if (BaseBox.s_Instance != null)
            {
                // Hitting a horizontal box while in no box sends a join request of [1, isRight,
                // box index].
                if (move.collider.CompareTag("BoxHl") && BaseBox.s_Instance.ContainActor(actor) ==-1)
                {
                    C2C_Actor_Brocast boxBrocast = new C2C_Actor_Brocast();
                    boxBrocast.Type = ActionType.MoveBox;
                    RepeatedField<int> param = new RepeatedField<int>();
                    param.Add(1);                                                                                   //__var   是否是箱子
                    param.Add(actor.faceRight ? 1 : 0);                                                                   //__isRight
                    param.Add(BaseBox.s_Instance.GetNumberBoxHlIndex(move.collider.GetComponent<NumberBoxHl>()));   //__numIndex
                    boxBrocast.IParams = param;
                    SessionComponent.Instance.Session.Send(boxBrocast);
                }
                else if (move.collider.TryGetComponent<Actor>(out Actor _actor))
                {
                    int index = BaseBox.s_Instance.ContainActor(_actor);
                    if (index != -1)
                    {
                        C2C_Actor_Brocast boxBrocast = new C2C_Actor_Brocast();
                        boxBrocast.Type = ActionType.MoveBox;
                        RepeatedField<int> param = new RepeatedField<int>();
                        param.Add(1);                                                                                   //__var   是否是箱子
                        param.Add(actor.faceRight ? 1 : 0);                                                                   //__isRight
                        param.Add(index);                                                                               //__numIndex
                        boxBrocast.IParams = param;
                        SessionComponent.Instance.Session.Send(boxBrocast);
                    }
                }
            }
            // Push is set for any forward hit with input, even when no message is sent.
            actor.state = (int)ActorAniamtionState.Push;
        }
        else
        {
            if (BaseBox.s_Instance != null)
            {
                // When not pushing, an actor still counted in a box sends [0], which the inline
                // note defines as not a box.
                if ( BaseBox.s_Instance.ContainActor(actor)!=-1)
                {
                    //_var 0代表不是箱子 1代表箱子       __isRight 表示向右推    __numIndex表示是箱子中的第几个人
                    C2C_Actor_Brocast boxBrocast = new C2C_Actor_Brocast();
                    boxBrocast.Type = ActionType.MoveBox;
                    RepeatedField<int> param = new RepeatedField<int>();
                    param.Add(0);
                    boxBrocast.IParams = param;
                    SessionComponent.Instance.Session.Send(boxBrocast);
                }
            }
        }
    }

    void PlayerMoveState(RaycastHit2D raycastHit2)
    {
        // Only a MainCamera or Player tag at head height blocks movement; any other hit, or no
        // hit, leaves canMove true.
        if(raycastHit2)
        {
            if (raycastHit2.collider.CompareTag("MainCamera") || raycastHit2.collider.CompareTag("Player"))
                actor.canMove = false;
            else
                actor.canMove = true;
        }
        else
            actor.canMove = true;
    }

    void JoinFootObject(RaycastHit2D raycastHit2D)
    {
        if (raycastHit2D)
        {
            isGround = true;
            isJump = false;
            raycastHit2D.collider.TryGetComponent<Actor>(out Actor actor);
            if (actor == null) return;
        }
    }

    void JoinHeadObject(RaycastHit2D raycastHit2D)
    {
        if (raycastHit2D)
        {
            // For an Idle actor, the offset is re-recorded until two calls in a row see the same
            // value; the other actor is then held at that offset with needSync off. A non-Idle
            // actor, or losing the hit, turns needSync back on.
            if (raycastHit2D.collider.TryGetComponent<Actor>(out Actor actor))
            {
                if (actor.CurState == ActorAniamtionState.Idle)
                {
                    if (!headOffsetSettled)
                    {
                        if (d_value != transform.position - actor.transform.position)
                        {
                            d_value = transform.position - actor.transform.position;
                        }
                        else
                        {
                            headOffsetSettled = true;
                        }
                    }
                 
                    actor.transform.position = transform.position - d_value;
                    actor.needSync = false;
                    headActor = actor;
                }
                else
                {
                    headOffsetSettled = false;
                    actor.needSync = true;
                }
            }
        }
        else
        {
            if (headActor != null)
            {
                headActor.needSync = true;
            }
        }
    }


    RaycastHit2D Raycast(Vector2 offset, Vector2 rayDiraction, float length, LayerMask layer)
    {
        return Physics2D.Raycast((Vector2)transform.position + offset, rayDiraction, length, layer);
    }
}
