using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ETModel
{
    /// <summary>
    /// 程序入口: 启动场景里的 Init 建立ET, 下载配置, 检查更新, 登录, 然后进入 GameLogin
    /// </summary>
    public class Init : MonoBehaviour
    {
        private void Start()
        {
            this.StartAsync().Coroutine();
        }

        private async ETVoid StartAsync()
        {
            // Set first so that awaited continuations resume on the main thread, where Update
            // pumps this context every frame.
            SynchronizationContext.SetSynchronizationContext(OneThreadSynchronizationContext.Instance);
            // Keeps this object, and so its Update pump, alive across LoadSceneAsync at the end.
            DontDestroyOnLoad(gameObject);
            // Systems must be registered before any AddComponent, or the Awake and Update systems
            // of these components would not run.
            Game.EventSystem.Add(typeof(Init).Assembly);

            Game.Scene.AddComponent<TimerComponent>();
            Game.Scene.AddComponent<NetOuterComponent>();
            Game.Scene.AddComponent<UIComponent>();
            Game.Scene.AddComponent<SessionComponent>();
            Game.Scene.AddComponent<GamerComponent>();
            Game.Scene.AddComponent<GameControllerComponent>();

            // Must finish before login, which reads the server address from
            // ClientStaticConfig.Instance.
            await Game.Scene.AddComponent<ClientStaicConfigComponent>().DownloadConfig();
            Log.Info($"配置已加载: 服务器 {ClientStaticConfig.Instance?.GameServerAdress}");

            // 有新的资源包时打开更新界面, 下载完再继续
            BundleDownloaderComponent bundleDownloader = Game.Scene.AddComponent<BundleDownloaderComponent>();
            await bundleDownloader.StartAsync(GlobalDefine.GetAssetBundleServerUrl());
            if (bundleDownloader.TotalSize > 0)
            {
                Game.EventSystem.Run("LoadingBegin");
                // Polls every 100 ms until every bundle has downloaded.
                while (bundleDownloader.Bundles.Count > 0)
                {
                    await Game.Scene.GetComponent<TimerComponent>().WaitAsync(100);
                }
                // 更新界面每秒刷新一次进度, 留两秒显示下载完的进度和速度, 再关掉更新界面
                await Game.Scene.GetComponent<TimerComponent>().WaitAsync(2000);
                Game.Scene.GetComponent<UIComponent>().Remove("UIDownLoaing");
                Game.Scene.GetComponent<UIComponent>().Remove("UILoading");
            }

            // Failures are caught inside, so the login scene still loads, with isConnect left
            // false.
            await LoginHelper.OnReconnectLoginAsync();
            SceneManager.LoadSceneAsync(SceneName.GameLogin);
        }

        private void Update()
        {
            OneThreadSynchronizationContext.Instance.Update();
            Game.EventSystem.Update();
        }
    }
}
