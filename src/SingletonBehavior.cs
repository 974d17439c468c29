/*
 * Lazy singleton: Instance creates a GameObject named after T and adds T when none is registered,
 * while Awake adopts an existing component instead; either way the object persists across scene
 * loads.
 */
using UnityEngine;

public class SingletonBehavior<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get { return GetInstance(); }
    }

    public static T GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            _instance = go.AddComponent<T>();
        }

        return _instance;
    }


    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = GetComponent<T>();
        }
        DontDestroyOnLoad(gameObject);
    }
}
