/*
 * Holds one character's physics parts, hand points and animation state, and serves both actors
 * with a controller and actors without one. Init sets the id, colors the cat sprite from
 * GlobalData by that id, and turns an actor without a controller into a static body. The CurState
 * setter runs LeaveState on the old state and then SetState on the new one. SetState sets Animator
 * booleans, applies horizontal velocity for Run and Push, and plays action audio when the state
 * changes. ConnectPlayer and DisconnectPlayer draw or clear a rope line and toggle the
 * SpringJoint2D to a neighbour. SwtitchDoor moves the actor between collision layers.
 */
using ETModel;
using UnityEngine;

public class Actor : MonoBehaviour
{
    #region 成员变量

    [Header("移速")]
    public float hlSpeed = 2.5f;
    [Header("跳跃力")]
    public float vlForce = 13f;

    public int catColor;
    public int id;
    
    [SerializeField]
    private SpriteRenderer catSprite;
    [SerializeField]
    private SpriteRenderer selfSprite;
    [SerializeField]
    [Tooltip("你猜我是左手还是右手")]
    public Transform rightHand;
    [SerializeField]
    [Tooltip("你猜我是左手还是右手")]
    public Transform leftHand;
    private LineRenderer lineRenderer;
    [HideInInspector]
    public SpringJoint2D springJoint;
    [HideInInspector]
    public BoxCollider2D boxCollider2D;
    [HideInInspector]
    public Rigidbody2D rigidbody2D;


    private bool inDoor;
    /// <summary>
    /// When false, Init makes the body static and blanks selfSprite, and SwtitchDoor leaves
    /// selfSprite's layer unchanged on exit.
    /// </summary>
    public bool hasController;
    /// <summary>
    /// Normally changed through CurState so the Animator booleans stay in step; SetDead writes it
    /// directly.
    /// </summary>
    private ActorAniamtionState curState = ActorAniamtionState.Idle;
    /// <summary>
    /// PlayerController.PlayerMoveState writes this every physics step; when false, entering Run or
    /// Push keeps the current velocity instead of applying input.
    /// </summary>
    public bool canMove = true;
    public bool faceRight;
    public bool needSync = true;
    public bool rebirth;


    private Animator animator;

    public LayerMask jumpLayerMask;
    public LayerMask moveLayerMask;

    /// <summary>
    /// PlayerController writes the int value of an ActorAniamtionState here; unlike CurState, it
    /// does not touch the Animator.
    /// </summary>
    public int state;
    /// <summary>
    /// Horizontal input: its sign sets facing in PlayerController.Move, and its value scales
    /// velocity in SetState.
    /// </summary>
    public float StickX;

    #endregion
    #region 生命周期函数
    void Awake()
    {

        boxCollider2D = GetComponent<BoxCollider2D>();
        // The LineRenderer sits on the same GameObject as the box collider.
        lineRenderer = boxCollider2D.GetComponent<LineRenderer>();
        springJoint = GetComponent<SpringJoint2D>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // A zero or negative x scale counts as facing left.
        faceRight = transform.localScale.x > 0;

    }


    #endregion
    #region 功能函数

    //活动进入门标记
    public void SwtitchDoor(bool isComeIn)
    {
        // Layer 13 is the layer on which PlayerController.FixedUpdate zeroes velocity and skips
        // movement, so entering a door freezes a controlled actor.
        inDoor = isComeIn;
        if (inDoor)
        {
            gameObject.layer = 13;
            selfSprite.gameObject.layer = 13;
        }
        else
        {
            // A controlled actor returns to layer 11, the layer PlayerController sets in Awake;
            // other actors go to layer 10, and only their root object changes.
            if (hasController)
            {
                gameObject.layer = 11;
                selfSprite.gameObject.layer = 11;
            }
            else
            {
                gameObject.layer = 10;
            }
        }
        
    }

    public void Init(int _id, bool _hascontrol)
    {
        id = _id;
        // The id doubles as the color index, so it must be a valid index into
        // GlobalData.colorsData.
        SetColor(_id);
        hasController = _hascontrol;
        if(!hasController)
        {
            rigidbody2D.bodyType = RigidbodyType2D.Static;
            selfSprite.sprite = null;
        }
    }

    public void ConnectPlayer(Actor nextActor)
    {
        if (nextActor == null)
        {
            return;
        }
        // The line ends are set once per call, so they follow the hands only while ConnectPlayer
        // keeps being called.
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, leftHand.position);
        lineRenderer.SetPosition(1, nextActor.rightHand.position);
        springJoint.enabled = true;
        // connectedBody follows the neighbour, so a later call with a different actor takes its body.
        if (springJoint.connectedBody != nextActor.rigidbody2D)
        {
            springJoint.connectedBody = nextActor.rigidbody2D;
        }
    }

    public void DisconnectPlayer(Actor nextActor)
    {
        if (nextActor == null)
        {
            return;
        }
       
        if (lineRenderer.positionCount > 0)
        {
            lineRenderer.positionCount = 0;
        }
        // Only the joint is disabled; connectedBody stays set, so a later ConnectPlayer with the
        // same actor skips reassigning it.
        springJoint.enabled = false;
    }

    public void SetColor(int _colorIndex)
    {
        // Each call makes a new material from the shader, so every actor carries its own body and
        // hand colors.
        catSprite.material = new Material(GlobalData.Instance.PlayerShader);
        catSprite.material.SetColor("_BodyColor", GlobalData.Instance.colorsData[_colorIndex].bodyColor);
        catSprite.material.SetColor("_HandColor", GlobalData.Instance.colorsData[_colorIndex].handColor);
    }

    public void UpdateFacing(bool _faceRight)
    {
        // Only the sign of x changes; its magnitude and y are kept and z is forced to 1. faceRight
        // is not written here.
        if (_faceRight)
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        else
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
    }

    public void SetDead()
    {
        // Sets the field without LeaveState or SetState, so no Animator boolean changes and no
        // audio plays.
        curState = ActorAniamtionState.Dead;
    }

    public ActorAniamtionState CurState
    {
        get
        {
            return curState;
        }
        set
        {
            // curState is assigned after SetState, so SetState still compares against the old
            // state and plays audio only on a real change; repeating Run or Push reapplies
            // velocity silently.
            LeaveState(curState);
            SetState(value);
            curState = value;
        }

    }

    private void SetState(ActorAniamtionState nextstate)
    {
        float horizontalMove = StickX;
        switch (nextstate)
        {
            case ActorAniamtionState.Run:
                if (hasController&&canMove)
                {
                    rigidbody2D.velocity = new Vector2(horizontalMove * hlSpeed, rigidbody2D.velocity.y);
                }
                animator.SetBool("Run", true);
                break;
            case ActorAniamtionState.Push:
                if (hasController && canMove)
                {
                    rigidbody2D.velocity = new Vector2(horizontalMove * hlSpeed, rigidbody2D.velocity.y);
                }
                animator.SetBool("Push", true);
                break;
            // Jump, Dead and Idle only touch the Animator; Idle sets nothing, so clearing the
            // previous state's boolean is what returns the Animator to idle.
            case ActorAniamtionState.Jump:
                animator.SetBool("Jump", true);
                break;
            case ActorAniamtionState.Dead:
                animator.SetBool("Dead", true);
                break;
            case ActorAniamtionState.Idle:
                break;
            default:
                break;
        }
        if (nextstate != curState)
        {
            AudioManager.s_Instance.ActorActionAudio(nextstate);
        }
    }
    private void LeaveState(ActorAniamtionState laststate)
    {
        switch (laststate)
        {
            case ActorAniamtionState.Run:
                animator.SetBool("Run", false);
                break;

           case ActorAniamtionState.Push:
                animator.SetBool("Push", false);
                break;
            case ActorAniamtionState.Jump:
                animator.SetBool("Jump", false);
                break;
            case ActorAniamtionState.Idle:
                break;
            // Leaving Dead clears nothing, so the Dead boolean stays set once it is entered
            // through CurState.
            case ActorAniamtionState.Dead:
                break;
            default:
                break;
        }
    }
    RaycastHit2D Raycast(Vector2 offset, Vector2 rayDiraction, float length, LayerMask layer)
    {
        // The ray starts at the transform position plus a world-space offset.
        return Physics2D.Raycast((Vector2)transform.position + offset, rayDiraction, length, layer);
    }

    #endregion
}
