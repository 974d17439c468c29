/*
 * Numbers the Rigidbody2D components on this object and its children from 0, so a falling platform
 * can be named by index. GroundDown waits fallTime seconds, then gives that body a downward
 * velocity and drops it from the dictionary.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class FallGround : MonoBehaviour
{
    [Range(0, 3)]
    [SerializeField]
    protected float fallTime;

    protected Rigidbody2D rb;

    [SerializeField]
    private Dictionary<int, Rigidbody2D> fallGroundDic;

    public static FallGround s_Instance;

    private void Start()
    {
        s_Instance = this;
        rb = GetComponent<Rigidbody2D>();

        Rigidbody2D[] array = GetComponentsInChildren<Rigidbody2D>(true);
        fallGroundDic = new Dictionary<int, Rigidbody2D>();
        int index = 0;
        foreach (Rigidbody2D fall in array)
        {
            fallGroundDic.Add(index++, fall);
        }

    }

    public int GetFallGroundIndex(Rigidbody2D _rig)
    {
        foreach (KeyValuePair<int, Rigidbody2D> fall in fallGroundDic)
        {
            if (fall.Value == _rig)
            {
                return fall.Key;
            }
        }
        // An unknown body also yields 0, which is the first entry's index.
        return 0;
    }

    public void GroundDown(int index)
    {
        DOTween.Sequence()
            .AppendInterval(fallTime)
            .OnComplete(() =>
            {
                if (fallGroundDic.ContainsKey(index))
                {
                    fallGroundDic[index].velocity = new Vector2(fallGroundDic[index].velocity.x, -9.81f);
                    // Removing the entry means a later GroundDown for the same index does nothing
                    // once the first one has fired.
                    fallGroundDic.Remove(index);
                }
            })
            .SetAutoKill();
    }
}
