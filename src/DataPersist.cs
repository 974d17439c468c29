/*
 * Key-value store that mirrors PlayerPrefs into a dictionary saved as a JSON file on Android
 * external storage. Until LoadPlayerJson runs (AndroidPermission calls it once read-storage is
 * granted), the dictionary is null: setters reach only PlayerPrefs and getters read from
 * PlayerPrefs. After loading, getters copy missing keys from PlayerPrefs into memory, and every
 * setter rewrites the whole file before updating PlayerPrefs. File bytes are UTF-8 JSON XORed with
 * one constant character.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using LitJson;

class DataPersist
{
    private static string BASE_PATH = "picopark";

    private static string FILE_NAME = "/player.json";

    private static Dictionary<string, object> playerData = null;


    static void SavePlayerJson()
    {
        try
        {
            // Before LoadPlayerJson has run there is nothing to write, so saving is skipped.
            if (null == playerData)
            {
                return;
            }

            String sPath = GetPersistPath();
            if (sPath == null)
            {
                return;
            }

            sPath = sPath + BASE_PATH;
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }

            // The full path is <external root>/picopark/<app identifier>/player.json; both folders
            // are created on demand.
            sPath = sPath + Path.DirectorySeparatorChar + Application.identifier;
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }

            string playerDataJson = JsonMapper.ToJson(playerData);
            if (playerDataJson.Length <= 0)
            {
                return;
            }

            var fileData = Xor(Encoding.UTF8.GetBytes(playerDataJson));
            File.WriteAllBytes(sPath + FILE_NAME, fileData);
        }
        catch (Exception e)
        {
            Debug.Log("DataPersist error : " + e);
        }
    }

    /// <summary>
    /// XOR with the same character is its own inverse, so this one routine encodes on save and
    /// decodes on load; it overwrites the passed array in place.
    /// </summary>
    static byte[] Xor(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (byte)(data[i] ^ 'q');
        }

        return data;
    }

    /// <summary>
    /// Returns the external storage root with a trailing slash, or null when the Android call
    /// fails, for example in the editor; callers then skip file work.
    /// </summary>
    static string GetPersistPath()
    {
        try
        {
            AndroidJavaObject env = new AndroidJavaClass("android.os.Environment");
            AndroidJavaObject path = env.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
            string sPhonePath = path.Call<string>("getAbsolutePath");
            if (!sPhonePath.EndsWith("/"))
            {
                sPhonePath += "/";
            }

            return sPhonePath;
        }
        catch (Exception e)
        {
            Debug.Log("DataPersist error : " + e);
        }

        return null;
    }

    public static void LoadPlayerJson()
    {
        try
        {
            string sPath = GetPersistPath();
            if (sPath == null)
            {
                return;
            }
            sPath = sPath + BASE_PATH + Path.DirectorySeparatorChar + Application.identifier + FILE_NAME;
            if (File.Exists(sPath))
            {
                var fileData = Xor(File.ReadAllBytes(sPath));
                string playerDataJson = Encoding.UTF8.GetString(fileData);
                playerData = JsonMapper.ToObject<Dictionary<string, object>>(playerDataJson);
                return;
            }
        }
        catch (Exception e)
        {
            Debug.Log("DataPersist error : " + e);
        }

        // A missing or unreadable file leaves an empty dictionary, which turns on in-memory
        // caching from then on.
        playerData = new Dictionary<string, object>();
    }

    /// <summary>
    /// Returns the value unchanged so getters can store and return in one expression; before
    /// loading, it stores nothing.
    /// </summary>
    static object SetData(string key, object value)
    {
        if (null == playerData)
        {
            return value;
        }

        if (playerData.ContainsKey(key))
        {
            playerData[key] = value;
        }
        else
        {
            playerData.Add(key, value);
        }

        return value;
    }

    /// <summary>
    /// Clears memory only; neither the file nor PlayerPrefs change until a later save rewrites the
    /// file.
    /// </summary>
    public static void DeleteAll()
    {
        if (null == playerData)
        {
            return;
        }
        playerData.Clear();
    }

    public static void DeleteKey(string key)
    {
        if (null == playerData || !playerData.ContainsKey(key))
        {
            return;
        }

        playerData.Remove(key);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        float fValue = 0;
        // Floats are kept as strings in the dictionary. Example: key absent and PlayerPrefs holds
        // 0.5, so 0.5 is returned and "0.5" is cached in memory but not written to disk.
        if (null == playerData || !playerData.ContainsKey(key) || !float.TryParse((string)playerData[key], out fValue))
        {
            fValue = PlayerPrefs.GetFloat(key, defaultValue);
            SetData(key, fValue.ToString());
        }

        return fValue;
    }

    public static float GetFloat(string key)
    {
        return GetFloat(key, 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        if (null == playerData || !playerData.ContainsKey(key))
        {
            return (int)SetData(key, PlayerPrefs.GetInt(key, defaultValue));
        }

        return (int)playerData[key];
    }

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static string GetString(string key, string defaultValue)
    {
        if (null == playerData || !playerData.ContainsKey(key))
        {
            return (string)SetData(key, PlayerPrefs.GetString(key, defaultValue));
        }

        return (string)playerData[key];
    }

    public static string GetString(string key)
    {
        return GetString(key, "");
    }

    public static bool HasKey(string key)
    {
        // True if either the dictionary or PlayerPrefs has the key.
        return null != playerData && playerData.ContainsKey(key) || PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// Flushes both stores; the setters write the file themselves but leave PlayerPrefs.Save to
    /// this call.
    /// </summary>
    public static void Save()
    {
        SavePlayerJson();
        PlayerPrefs.Save();
    }

    public static void SetFloat(string key, float value)
    {
        SetData(key, value.ToString());
        SavePlayerJson();
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetInt(string key, int value)
    {
        SetData(key, value);
        SavePlayerJson();
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetString(string key, string value)
    {
        SetData(key, value);
        SavePlayerJson();
        PlayerPrefs.SetString(key, value);
    }
}
