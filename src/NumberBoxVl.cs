/*
 * Lift box that moves vertically according to how many actors are registered on it. The
 * controlling client broadcasts BoxVertical with 1 when its player stands on the box without
 * jumping, and with 0 when it jumps or leaves. Each message also carries this box's index from
 * BaseBox. AddPlayer and RemovePlayer keep each actor at most once in the list. Each physics step,
 * MoveTop or MoveBottom (chosen by isBottom) updates the count sprite and sets the body type and
 * velocity.
 */
using ETModel;
using System.Collections.Generic;
using UnityEngine;

public class NumberBoxVl : MonoBehaviour
{
    [SerializeField]
    protected int playerNumber = 4;
    /// <summary>
    /// This field is not serialized. MoveTop overwrites it every step with 0.1 or 1, while
    /// MoveBottom only reads it, so in bottom mode it stays 1.
    /// </summary>
    protected float vlSpeed = 1;
    /// <summary>
    /// False lifts the box when it is full, and true lowers it.
    /// </summary>
    public bool isBottom;

    [Space]
    [SerializeField]
    private Transform top;
    [Space]
    [SerializeField]
    private Transform bottom;
    [SerializeField]
    protected GameObject numberText;

    protected float initialY;
    protected float topY;
    protected float bottomY;

    protected Rigidbody2D rb;

    private SpriteRenderer numberSprite;
    private List<Actor> actors;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        numberSprite = numberText.GetComponent<SpriteRenderer>();
        // Starting Static keeps the box still until the first FixedUpdate decides.
        rb.bodyType = RigidbodyType2D.Static;

        // initialY is the rest height both modes return to. The top and bottom markers are only
        // read here, not destroyed.
        initialY = transform.position.y;
        topY = top.position.y;
        bottomY = bottom.position.y;
    }

    private void Start()
    {
        actors = new List<Actor>();
    }

    private void FixedUpdate()
    {
        if (isBottom)
        {
            MoveBottom();
            return;
        }

        MoveTop();
    }

    private void MoveTop()
    {
        int actorCount = actors.Count;
        // num is how many more actors are needed. With playerNumber 4 and 1 actor the sprite is
        // number3; 4 or more actors show number0.
        int num = playerNumber - actorCount;
        if (num <= 0)
        {
            numberSprite.sprite = Resources.Load<Sprite>("number0");
        }
        else
        {
            numberSprite.sprite = Resources.Load<Sprite>($"number{num}");
        }

        // When empty, the box stays Static at or below initialY and otherwise descends at vlSpeed.
        if (actorCount == 0)
        {
            rb.bodyType = RigidbodyType2D.Static;
            if (initialY < transform.position.y)
            {
                rb.bodyType = RigidbodyType2D.Kinematic;
                rb.velocity = new Vector2(rb.velocity.x, -vlSpeed);
            }
        }
        else if (actorCount > 0 && actorCount < playerNumber)
        {
            // A partial load behaves like empty, so the box does not rise until it is full.
            if (initialY < transform.position.y)
            {
                rb.bodyType = RigidbodyType2D.Kinematic;
                rb.velocity = new Vector2(rb.velocity.x, -vlSpeed);
            }
            else
            {
                rb.bodyType = RigidbodyType2D.Static;
            }
        }
        else if (actorCount >= playerNumber)
        {
            // When full, the box rises and turns Static once it passes topY. The rise is
            // re-applied on each step.
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.velocity = new Vector2(rb.velocity.x, vlSpeed);
            if (transform.position.y > topY)
            {
                rb.bodyType = RigidbodyType2D.Static;
            }
        }


        // Within 0.1 of topY, or above it, the speed becomes 0.1 for the next step, which slows
        // both the final rise and the start of the descent. For example, with topY 5, y 4.95 gives
        // 0.1.
        if (transform.position.y > topY - 0.1)
        {
            vlSpeed = 0.1f;
        }
        else
        {
            vlSpeed = 1f;
        }
    }

    /// <summary>
    /// In this mode a partial load, or nobody on it, lifts the box back up to its start height.
    /// </summary>
    private void MoveBottom()
    {
        int actorCount = actors.Count;
        int num = playerNumber - actorCount;
        // num 0 loads number0 directly. A negative num first tries an invalid name and is then
        // replaced by number0.
        numberSprite.sprite = Resources.Load<Sprite>($"number{ num}");
        if (num < 0)
        {
            numberSprite.sprite = Resources.Load<Sprite>("number0");
        }

        if (actorCount == 0)
        {
            rb.bodyType = RigidbodyType2D.Static;
            // This mirrors MoveTop with the directions swapped: below initialY, the box rises at
            // vlSpeed.
            if (initialY > transform.position.y)
            {
                rb.bodyType = RigidbodyType2D.Kinematic;
                rb.velocity = new Vector2(rb.velocity.x, vlSpeed);
            }
        }
        else if (actorCount > 0 && actorCount < playerNumber)
        {
            if (initialY > transform.position.y)
            {
                rb.bodyType = RigidbodyType2D.Kinematic;
                rb.velocity = new Vector2(rb.velocity.x, vlSpeed);
            }
            else
            {
                rb.bodyType = RigidbodyType2D.Static;
            }
        }
        else if (actorCount >= playerNumber)
        {
            // When full, the box descends at vlSpeed and turns Static once below bottomY.
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.velocity = new Vector2(rb.velocity.x, -vlSpeed);
            if (transform.position.y < bottomY)
            {
                rb.bodyType = RigidbodyType2D.Static;
            }
        }
    }

    /// <summary>
    /// This runs every physics step while overlapping, so a change in jump state is caught without
    /// a new Enter. Only the controlling client sends.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (collision.TryGetComponent(out Actor actor))
            {
                if(actor.hasController)
                {
                    // A jumping player already in the list is reported with 0.
                    if(actor.CurState == ActorAniamtionState.Jump && actors.Contains(actor))
                    {
                        C2C_Actor_Brocast message = new C2C_Actor_Brocast()
                        {
                            Type = (int)GameBrocast.BoxVertical,
                            IParams =
                            {
                                {0},
                                {BaseBox.s_Instance.GetNumberBoxVlIndex(this)}
                            }
                        };
                        SessionComponent.Instance.Session.Send(message);
                        return;
                    }
                    else if(!actors.Contains(actor) && actor.CurState != ActorAniamtionState.Jump)
                    {
                        C2C_Actor_Brocast message = new C2C_Actor_Brocast()
                        {
                            Type = (int)GameBrocast.BoxVertical,
                            IParams =
                            {
                                {1},
                                {BaseBox.s_Instance.GetNumberBoxVlIndex(this)}
                            }
                        };
                        SessionComponent.Instance.Session.Send(message);
                        return;
                    }
                }

            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (collision.TryGetComponent(out Actor actor))
            {
                if (actor.hasController)
                {
                    // Leaving sends 0 only for an actor already in the list.
                    if (actors.Contains(actor))
                    {
                        C2C_Actor_Brocast message = new C2C_Actor_Brocast()
                        {
                            Type = (int)GameBrocast.BoxVertical,
                            IParams =
                            {
                                {0},
                                {BaseBox.s_Instance.GetNumberBoxVlIndex(this)}
                            }
                        };
                        SessionComponent.Instance.Session.Send(message);
                        return;
                    }
                }

            }
        }
    }



    public void AddPlayer(Actor _actor)
    {
        // Duplicates are ignored, so an actor counts once however often it is added.
        if(!actors.Contains(_actor))
        {
            actors.Add(_actor);
        }
    }

    public void RemovePlayer(Actor _actor)
    {
        // Removing an actor not in the list does nothing.
        if (actors.Contains(_actor))
        {
            actors.Remove(_actor);
        }
    }
}
