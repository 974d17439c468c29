/*
 * Keeps settings that outlive scene loads: the prefabs, the player shader and the per-index colors
 * that Actor.SetColor reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    public static  bool isConnect = false;
    public GameObject playerPrefabe;
    public GameObject controlPagePrefabe;
    [Tooltip("玩家颜色")]
    public List<ColorData> colorsData;
    public static GlobalData Instance;
    public Shader PlayerShader;

    void Awake()
    {
        // Only the first instance becomes Instance, but DontDestroyOnLoad runs for every instance.
        if (Instance == null)
        {
            Instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

}

[System.Serializable]
public class ColorData
{
    public ColorType colorType;
    public Color bodyColor;
    public Color handColor;
}
