/*
 * Hides its spawn markers on Awake and returns a marker's position by index, with Vector3.zero for
 * a null entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class BornPoint : MonoBehaviour
{
    public static BornPoint s_Instance;

    [SerializeField]
    private List<Transform> bornPoints = new List<Transform>();

    void Awake()
    {
        s_Instance = this;
        foreach (var item in bornPoints)
        {
            item.gameObject.SetActive(false);
        }
    }

    public Vector3 GetPosion(int index)
    {
        // An index past the end of the list throws instead of returning zero.
        if (bornPoints[index] != null)
            return bornPoints[index].position;
        return Vector3.zero;
    }
}
