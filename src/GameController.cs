/*
 * Keeps the match's actors keyed by index, the pool of scenes not yet played and the level count,
 * and survives scene loads. GenerateActor creates actors and gives the controlled one a
 * PlayerController. SwitchScene loads a scene and passes PlayerController the old and new map
 * types. GameOver resets the actors, the scene pool, lastScene, the level and the camera mode.
 */
using System.Collections.Generic;
using UnityEngine;
using ETModel;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    [HideInInspector]
    public Dictionary<int, Actor> allActors;

    /// <summary>
    /// Scene build indices that can be entered. mapTempList starts as a copy, loses each scene as
    /// it is entered, and GameOver refills it.
    /// </summary>
    List<int> mapEverList = new List<int> { 2, 3, 4, 5, 6 ,7, 8, 9 ,10 , 11};
    public List<int> mapTempList;//要进入的地图

    /// <summary>
    /// Maps scene index to map type. lastScene starts at 0, so the first switch passes MapType.None
    /// as the previous type. nextScene must be a key here, otherwise SwitchScene throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<int, MapType> mapDic = new Dictionary<int, MapType>
    {
        {0, MapType.None },
        { 2,MapType.Common},
        { 3,MapType.Common},
        { 4,MapType.Common},
        { 5,MapType.Common},
        { 6,MapType.Common},
        { 7,MapType.CountDown},
       {8,MapType.CountDown},
       {9,MapType.CountDown},
       {10,MapType.CountDown},
       {11,MapType.Common},

    }; //场景对应的地图类型

    int lastScene = 0;//上一个场景
    #region 闯关
    public int m_level;
    #endregion 闯关
    #region 是否成功被踢下去
    public bool isKick;
    #endregion
    public GameController()
    {
        allActors = new Dictionary<int, Actor>();
    }

    public AsyncOperation async;

    private void Awake()
    {
        // Only the first instance becomes Instance, yet every instance copies the pool and is kept
        // across scene loads.
        if (Instance == null)
        {
            Instance = this;
        }
        mapTempList = new List<int>(mapEverList);
        DontDestroyOnLoad(this);
    }
    public Actor GenerateActor(bool hascontrol, int index)
    {
        Actor actor;
        if (Instantiate(GlobalData.Instance.playerPrefabe).TryGetComponent(out actor))
        {
            DontDestroyOnLoad(actor);//跳场景也能保留角色
            if (hascontrol)
            {
                actor.gameObject.AddComponent<PlayerController>();
            }
            actor.Init(index, hascontrol);
            allActors.Add(index, actor);
        }
        return actor;
    }

    public void DestroyAllActor()
    {
        // Only empties the dictionary and the level; no actor GameObject is destroyed or
        // deactivated here.
        allActors.Clear();
        m_level = 0;
    }
    public void RemoveAcotr(Actor actor)
    {
        if (allActors.ContainsKey(actor.id))
        {
            CameraController.s_Instance.actors.Remove(actor);
            allActors.Remove(actor.id);
            actor.gameObject.SetActive(false);
        }
    }

    public void ConnectAllActors()
    {
        // Links each actor to the one before it, from the highest index down to 1; with 3 actors,
        // 2 connects to 1 and then 1 to 0. Keys must run 0..Count-1, or the indexer throws.
        for (int i = allActors.Count - 1; i >= 1; --i)
        {
            allActors[i].ConnectPlayer(allActors[i - 1]);
        }
    }

    public void DisConnectAllActors()
    {
        for (int i = allActors.Count - 1; i >= 1; --i)
        {
            allActors[i].DisconnectPlayer(allActors[i - 1]);
        }
    }

    public void   SwitchScene(int nextScene, bool gameover = false, bool _isreset = false)
    {
        // The game-over path loads GameLogin by name and leaves the pool, lastScene and m_level to
        // GameOver.
        if (gameover)//结算界面
        {
            SceneManager.LoadSceneAsync("GameLogin");
            async = null;
        }
        else
        {
            if (_isreset)//重来
            {
                // Retry reloads without removing the scene from the pool or changing lastScene and
                // m_level.
                async = SceneManager.LoadSceneAsync(nextScene);
                PlayerController.Instance. SwitchLevel(mapDic[lastScene], mapDic[nextScene], _isreset);
            }
            else//异步加载新场界面,同时进入新场景的逻辑
            {
                async = SceneManager.LoadSceneAsync(nextScene);
                // The notice is sent right after the async load starts, not once it finishes.
                // Example: entering scene 7 from 0 calls SwitchLevel(None, CountDown), removes 7
                // from the pool, sets lastScene to 7 and m_level to 1.
                C2MP_Actor_LoadSceneOver_Ntt ntt = new C2MP_Actor_LoadSceneOver_Ntt();
                SessionComponent.Instance.Session.Send(ntt);
                PlayerController.Instance.SwitchLevel(mapDic[lastScene], mapDic[nextScene],false);
               mapTempList.Remove(nextScene);
               lastScene = nextScene;
                m_level += 1;
            }
        }
    }
    public void GameOver()
    {
        if (CameraController.s_Instance != null)
        {
            // Stopping the camera first keeps Follow mode from recentring on actors while the
            // match is torn down.
            CameraController.s_Instance.CameramoveType = CameraController.moveType.Still;
        }
        GameControllerComponentSystem.Clear(GameControllerComponent.Instance);
        DestroyAllActor();
        mapTempList = new List<int>(mapEverList);
        lastScene = 0;
    }
}
