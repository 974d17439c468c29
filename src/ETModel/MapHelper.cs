/*
 * Scene navigation helpers, of which only BackToHall has a body. It adds a SceneChangeComponent,
 * awaits the change to the GameLogin scene and then removes the component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ETModel
{
    public static class MapHelper
    {
        public static string LastBundleName;
        public static async ETTask EnterMapAsync(string map)
        {
        }

        public static async ETVoid EnterMapAsync_Settle()
        {
        }
        
        /// <summary>
        /// 回到大厅
        /// </summary>
        public static async ETVoid BackToHall()
        {
            Game.Scene.AddComponent<SceneChangeComponent>();
            await Game.Scene.GetComponent<SceneChangeComponent>().ChangeSceneAsync(SceneName.GameLogin);
            // Removal waits for the awaited change to finish, so the component exists only for the
            // length of one scene change.
            Game.Scene.RemoveComponent<SceneChangeComponent>();
        }
        
        public static void UnloadLastScene()
        {
        }
    }
}
