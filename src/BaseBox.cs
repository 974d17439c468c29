/*
 * Numbers the horizontal and vertical number boxes under this object so other code can refer to
 * them by integer index, as in PlayerController's MoveBox broadcasts. Start publishes s_Instance
 * and builds both index maps. The lookups walk those maps to turn a box or an actor into an index,
 * and AddMoveBox and RemoveBox forward players to the box at an index.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BaseBox : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs; PlayerController checks for null before using it.
    /// </summary>
    public static BaseBox s_Instance;

    private Dictionary<int, NumberBoxVl> numberBoxVlDics ;
    private Dictionary<int, NumberBoxHl> numberBoxHlDics ;


    void Start()
    {
        s_Instance = this;
        int index = 0;
        numberBoxHlDics = new Dictionary<int, NumberBoxHl>();
        numberBoxVlDics = new Dictionary<int, NumberBoxVl>();
        // Indices follow GetComponentsInChildren order, inactive children included, so reordering
        // the hierarchy renumbers the boxes.
        var listVl = new List<NumberBoxVl>(GetComponentsInChildren<NumberBoxVl>(true));
        foreach (var item in listVl)
        {
            numberBoxVlDics.Add(index++, item);
        }
        index = 0;
        var listHl= new List<NumberBoxHl>(GetComponentsInChildren<NumberBoxHl>(true));
        foreach (var item in listHl)
        {
            numberBoxHlDics.Add(index++, item);
        }

    }

    public int GetNumberBoxHlIndex(NumberBoxHl numberBoxHl)
    {
        foreach (var item in numberBoxHlDics)
        {
            if(item.Value ==  numberBoxHl)
            {
                return item.Key;
            }
        }
        // A box not in the map also yields 0, the same as the first box.
        return 0;
    }

    public int ContainActor(Actor actor)
    {
        foreach (var item in numberBoxHlDics)
        {
            if (item.Value.ContainActor(actor))
            {
                return item.Key;
            }
        }
        // -1 means the actor is in no horizontal box.
        return -1;
    } 
    public int GetNumberBoxVlIndex(NumberBoxVl numberBoxVl)
    {
        foreach (var item in numberBoxVlDics)
        {
            if(item.Value==numberBoxVl)
            {
                return item.Key;
            }
        }
        return 0;
    }
    
    
    public void AddMoveBox(int index, Actor actor, BoxType type, bool isRight=false)
    {
        switch(type)
        {
            case BoxType.BoxHl:
                // The dictionary indexer throws KeyNotFoundException for an index outside the map.
                numberBoxHlDics[index].AddPlayer(isRight, actor);
                break;
            case BoxType.BoxVl:
                numberBoxVlDics[index].AddPlayer(actor);
                break;
        }
    }

    public void RemoveBox(int index, Actor actor,BoxType boxType)
    {
        switch (boxType)
        {
            case BoxType.BoxHl:
                // The horizontal case ignores index and removes the actor from the first box whose
                // RemovePlayer reports success.
                foreach (var item in numberBoxHlDics)
                {
                    if (item.Value.RemovePlayer(actor))
                    {
                        return;
                    }
                }
                break;
            case BoxType.BoxVl:
                numberBoxVlDics[index].RemovePlayer(actor);
                break;
        }
    }

}
