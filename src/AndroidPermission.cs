/*
 * Polls every 0.1 seconds until read-storage, write-storage and record-audio permissions are all
 * granted, then stops its repeating call. Each tick first drops granted permissions, asks Android
 * for any still missing at most once every five seconds, and then checks again. When read-storage
 * is found granted, DataPersist loads its player file, which sits on external storage. The
 * component survives scene loads, so polling continues across them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AndroidPermission : MonoBehaviour
{
    const float span = 0.1f;
    const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
    const string RECORD_AUDIO = "android.permission.RECORD_AUDIO";

    float requestTime;
    List<string> permissions = new List<string>()
    {
        READ_EXTERNAL_STORAGE,
        WRITE_EXTERNAL_STORAGE,
        RECORD_AUDIO,
    };

    void Awake()
    {
        DontDestroyOnLoad(this);
    }


    void Start()
    {
        InvokeRepeating("UpdateTime", span, span);
    }

    void UpdateTime()
    {
        Check();
        // requestTime starts at 0, so the first tick with missing permissions sends a request
        // immediately.
        if (permissions.Count > 0 && Time.realtimeSinceStartup > requestTime)
        {
            RequestPermissions(permissions.ToArray());
            Check();
            requestTime = Time.realtimeSinceStartup + 5.0f;
        }

        if (permissions.Count <= 0)
        {
            // CancelInvoke with no arguments stops every Invoke on this behaviour, including the
            // UpdateTime repeat.
            CancelInvoke();
        }
    }

    void Check()
    {
        // Walks backwards so that RemoveAt doesn't shift items not yet visited.
        for (int i = permissions.Count - 1; i >= 0; i--)
        {
            string permission = permissions[i];
            if (CheckPermission(permission))
            {
                HandlePermission(permission);
                permissions.RemoveAt(i);
            }
        }
    }

    /**
     *  申请权限
     */
    void RequestPermissions(string[] permissions)
    {
        try
        {
            //获取UnityPlayerActivity对象
            AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                GetStatic<AndroidJavaObject>("currentActivity");
            //调用UnityPlayerActivity的requestPermissions方法
            jo.Call("requestPermissions", permissions, 0);
        }
        catch (System.Exception e)
        {
            Debug.Log("DataPersist error : " + e);
        }
    }


    bool CheckPermission(string permission)
    {
        try
        {
            //获取UnityPlayerActivity对象
            AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                GetStatic<AndroidJavaObject>("currentActivity");
            // 调用checkSelfPermission()方法，结果为-1表示权限未通过
            var result = jo.Call<int>("checkSelfPermission", permission);
            Debug.Log("==============> result :" + result);
            // -1 is Android's denied value; any other result counts as granted.
            return result != -1;
        }
        catch (System.Exception e)
        {
            Debug.Log("DataPersist error : " + e);
        }

        // An exception, such as when running outside Android, counts as granted, so off-device the
        // list empties on the first tick and HandlePermission runs for each permission.
        return true;
    }

    void HandlePermission(string permission)
    {
        switch (permission)
        {
            case WRITE_EXTERNAL_STORAGE:
                break;
            case READ_EXTERNAL_STORAGE:
                DataPersist.LoadPlayerJson();
                break;
            case RECORD_AUDIO:
                break;
        }
    }
}
