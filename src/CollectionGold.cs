/*
 * Numbers the gold pickups so they can be referred to by an integer, and spawns the key once all
 * of them are taken. Start numbers every SpriteRenderer on this object and its children, inactive
 * ones included, from 0 in child order. GetCollectionSpriteIndex turns a sprite into that number,
 * and DestroyCollection takes the number back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionGold : MonoBehaviour
{
    public static CollectionGold s_Instance;
    [SerializeField]
    private GameObject keyObject;
    [SerializeField]
    private Vector3 keyPos = new Vector3(0f, -2.5f, 0f);

    private Dictionary<int, SpriteRenderer> goldSpriteDic;
    private int createKey = 0;
    private int record = 0;

    private void Awake()
    {
        s_Instance = this;
    }

    private void Start()
    {
        int index = 0;
        SpriteRenderer[] array = GetComponentsInChildren<SpriteRenderer>(true);
        createKey = array.Length;
        goldSpriteDic = new Dictionary<int, SpriteRenderer>();
        foreach(SpriteRenderer sprite in array)
        {
            goldSpriteDic.Add(index++, sprite);
        }
    }

    public int GetCollectionSpriteIndex(SpriteRenderer _sprite)
    {
        foreach(KeyValuePair<int, SpriteRenderer> key in goldSpriteDic)
        {
            if(_sprite == key.Value)
            {
                return key.Key;
            }
        }
        // An unknown sprite also yields 0, which is the first pickup's number.
        return 0;
    }

    public void DestroyCollection(int _id)
    {
        if(goldSpriteDic.ContainsKey(_id))
        {
            // The pickup is moved far off-screen rather than destroyed.
            goldSpriteDic[_id].transform.localPosition = Vector3.one * 2000f;
            if (goldSpriteDic.ContainsKey(_id))
            {
                goldSpriteDic.Remove(_id);
            }

            AudioManager.s_Instance.GoldAudio();
            ++record;

            // Each id is removed once it is used, so repeated ids do nothing and record counts
            // distinct pickups. With 5 sprites, the key spawns at keyPos on the fifth.
            if (record == createKey)
            {
                Instantiate(keyObject, keyPos, Quaternion.identity);
            }
        
        }
    }
}
