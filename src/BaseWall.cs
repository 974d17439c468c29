/*
 * Lists the BtnWall children in hierarchy order, inactive ones included, so walls can be addressed
 * and scaled by index.
 */
using DG.Tweening;
using ETModel;
using System.Collections.Generic;
using UnityEngine;

public class BaseWall : MonoBehaviour
{
    public static BaseWall s_Instance;
    private List<BtnWall> btnWallList;



    void Start()
    {
        s_Instance = this;
        btnWallList = new List<BtnWall>(GetComponentsInChildren<BtnWall>(true));

    }

    public int GetBtnWallListIndex(BtnWall btnWall)
    {
        int index = 0;
        foreach (var item in btnWallList)
        {
            if(btnWall==item)
            {
                return index;
            }
            index++;
        }
        // A wall not in the list also yields 0, the same as the first wall.
        return 0;
    }

    public void WallScale(int index,bool _isBack)
    {
        btnWallList[index].WallScale(_isBack);
    }

}
