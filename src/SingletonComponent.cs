/*
 * Scene-placed singleton: Instance stays null until an object's Awake registers itself. Later
 * duplicates are destroyed immediately, and only the registered one clears the slot when
 * destroyed.
 */
using UnityEngine;

public abstract class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
    private static T instance;

    public static T Instance
    {
        get { return instance; }
    }

    protected virtual void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
