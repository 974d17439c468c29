/*
 * Numbers the active BoxCollider2D children as countdown buttons for PlayerController's Countdown
 * broadcast and switches a button off by index.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BtnCountDown : MonoBehaviour
{
    protected Collider2D coll;
    public static BtnCountDown s_Instance;
    private Dictionary<int, BoxCollider2D> btnDics;



    void Start()
    {
        s_Instance = this;
        int index = 0;
        var collider = GetComponentsInChildren<BoxCollider2D>();
        btnDics = new Dictionary<int, BoxCollider2D>();
        foreach (var item in collider)
        {
            btnDics.Add(index++, item);
        }

    }

    public void BtnOff(int index)
    {
        // Hides the second SpriteRenderer found under the button, disables its collider and drops
        // its key; the remaining keys are not renumbered.
        btnDics[index].GetComponentsInChildren<SpriteRenderer>()[1].gameObject.SetActive(false);
        btnDics[index].enabled = false;
        if (btnDics.ContainsKey(index))
        {
            btnDics.Remove(index);
        }
    }

    public int GetColliderIndex(BoxCollider2D _collider)
    {
        foreach (var item in btnDics)
        {
            if (_collider == item.Value)
            {
                return item.Key;
            }

        }
        // A removed or unknown collider yields 0.
        return 0;
    }
}
