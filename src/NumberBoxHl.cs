/*
 * Box pushed sideways by the difference in player counts. AddPlayer and RemovePlayer register
 * actors in a left or a right list, and Move compares the two counts every physics step. The
 * sprite shows how much more imbalance is still needed. The box stays Static until the imbalance
 * reaches playerNumber, then slides away from the larger side. Past the left or right marker x, it
 * becomes Dynamic and falls.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class NumberBoxHl : MonoBehaviour
{
    [SerializeField]
    protected int playerNumber = 4;
    [SerializeField]
    protected float hlSpeed = 1;

    [SerializeField]
    private Transform top;
    [SerializeField]
    private Transform left;
    [SerializeField]
    private Transform right;
    [SerializeField]
    protected GameObject numberText;

    [SerializeField]
    protected bool isFall;

    private List<Actor> rightActor;
    private List<Actor> leftActor;

    protected float leftFall;
    protected float rightFall;

    protected Rigidbody2D rb;

    private SpriteRenderer numberSprite;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        numberSprite = numberText.GetComponent<SpriteRenderer>();
        leftFall = left.position.x;
        rightFall = right.position.x;
    }

    private void Start()
    {
        rightActor = new List<Actor>();
        leftActor = new List<Actor>();
    }

    private void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        // With 3 on the left, 1 on the right and playerNumber 4: the difference is 2, the
        // direction -1 and num 2. The sprite becomes number2 and the box stays Static.
        int differenceValue = Math.Abs(leftActor.Count - rightActor.Count);
        int leftOrRight = leftActor.Count - rightActor.Count > 0 ? -1 : 1;
        int num = playerNumber - differenceValue;
        if (num <= 0)
        {
            numberSprite.sprite = Resources.Load<Sprite>("number0");
        }
        else
        {
            // The sprite is loaded by name from Resources on every step.
            numberSprite.sprite = Resources.Load<Sprite>($"number{num}");
        }


        // Resetting to Static each step makes the box stop as soon as the imbalance drops below
        // playerNumber.
        rb.bodyType = RigidbodyType2D.Static;
        if (differenceValue >= playerNumber)
        {
            rb.bodyType = RigidbodyType2D.Kinematic;
            // More left-list actors move the box toward negative x; a right majority or a tie
            // moves it toward positive x.
            rb.velocity = new Vector2(leftOrRight * hlSpeed, rb.velocity.y);
        }
        // This check runs last on every step, so once outside the markers the box is Dynamic
        // whatever the counts.
        if(rb.position.x < leftFall || rb.position.x > rightFall)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.velocity = new Vector2(rb.velocity.x, -9.81f);
            if(isFall)
            {
                // With isFall, x is frozen so the box drops straight down.
                rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

    public void AddPlayer(bool isRight , Actor actor)
    {
        if (isRight)
        {
            // Adding the same actor to the same side twice is ignored.
            if (!rightActor.Contains(actor))
            {
                rightActor.Add(actor);
            }
        }
        else
        {
            if (!leftActor.Contains(actor))
            {
                leftActor.Add(actor);
            }
        }
    }

    /// <summary>
    /// Returns whether the actor was found. The right list is checked first, and the actor is
    /// removed from only one list.
    /// </summary>
    public bool RemovePlayer(Actor _actor)
    {
        if (rightActor.Contains(_actor))
        {
            rightActor.Remove(_actor);
            return true;
        }
        if (leftActor.Contains(_actor))
        {
            leftActor.Remove(_actor);
            return true;
        }
        return false;
    }

    public bool ContainActor(Actor actor)
    {
        if (rightActor.Contains(actor))
        {
            return true;
        }
        if (leftActor.Contains(actor))
        {
            return true;
        }
        return false;
    }
}
