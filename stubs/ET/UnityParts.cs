// Stand-in for ET's Unity-side pieces: UnityWebRequestAsync, SceneChangeComponent (both completed
// from the event system's Update), UI/UIComponent/UILoadingFactory (UI prefabs from Resources,
// kept across scene loads like ET's global UI root until removed), the named-child lookup
// GameObject.Get<T>(name), UnityEvent.Add(Action) and BundleDownloaderComponent.
// Bundle list: <server url>BundleList.json = {"Files": [{"Name": "ui/uilogin.unity3d", "Size": 1234,
// "MD5": "hex"}]}; Name is relative to the server url and to the local folder
// Application.persistentDataPath/Bundles; a file counts as downloaded when it exists there with
// that MD5 (or that size when MD5 is empty).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace ETModel
{
    public class UnityWebRequestAsync : Component
    {
        public UnityWebRequest Request;
        private ETTaskCompletionSource tcs;

        public float Progress => this.Request?.downloadProgress ?? 0;

        public ulong ByteDownloaded => this.Request?.downloadedBytes ?? 0;

        /// <summary>
        /// Completes once the request is done; throws on a network or HTTP error.
        /// </summary>
        public ETTask DownloadAsync(string url)
        {
            this.Request?.Dispose();
            this.tcs = new ETTaskCompletionSource();
            ETTask task = this.tcs.Task;
            this.Request = UnityWebRequest.Get(url.Replace(" ", "%20"));
            this.Request.SendWebRequest();
            this.Update();
            return task;
        }

        public void Update()
        {
            if (this.tcs == null || this.Request == null || !this.Request.isDone)
            {
                return;
            }
            ETTaskCompletionSource t = this.tcs;
            this.tcs = null;
            if (this.Request.isNetworkError || this.Request.isHttpError)
            {
                t.SetException(new Exception($"request error: {this.Request.error} ({this.Request.url})"));
                return;
            }
            t.SetResult();
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            ETTaskCompletionSource t = this.tcs;
            this.tcs = null;
            this.Request?.Dispose();
            this.Request = null;
            t?.TrySetException(new Exception("request disposed"));
        }
    }

    [ObjectSystem]
    public class UnityWebRequestAsyncUpdateSystem : UpdateSystem<UnityWebRequestAsync>
    {
        public override void Update(UnityWebRequestAsync self) => self.Update();
    }

    public class SceneChangeComponent : Component
    {
        public AsyncOperation loadMapOperation;
        private ETTaskCompletionSource tcs;

        public int Process => this.loadMapOperation == null ? 0 : (int)(this.loadMapOperation.progress * 100);

        public ETTask ChangeSceneAsync(string sceneName)
        {
            this.tcs = new ETTaskCompletionSource();
            ETTask task = this.tcs.Task;
            this.loadMapOperation = SceneManager.LoadSceneAsync(sceneName);
            if (this.loadMapOperation == null)
            {
                this.tcs = null;
                return Failed($"scene {sceneName} cannot be loaded");
            }
            this.Update();
            return task;
        }

        private static ETTask Failed(string message)
        {
            ETTaskCompletionSource failed = new ETTaskCompletionSource();
            failed.SetException(new Exception(message));
            return failed.Task;
        }

        public void Update()
        {
            if (this.tcs == null || this.loadMapOperation == null || !this.loadMapOperation.isDone)
            {
                return;
            }
            ETTaskCompletionSource t = this.tcs;
            this.tcs = null;
            t.SetResult();
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.loadMapOperation = null;
            this.tcs = null;
        }
    }

    [ObjectSystem]
    public class SceneChangeComponentUpdateSystem : UpdateSystem<SceneChangeComponent>
    {
        public override void Update(SceneChangeComponent self) => self.Update();
    }

    public sealed class UI : Entity
    {
        public string Name { get; private set; }

        public void Awake(string name, GameObject gameObject)
        {
            this.Name = name;
            this.GameObject = gameObject;
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            UnityEngine.Object.Destroy(this.GameObject);
            this.GameObject = null;
        }
    }

    [ObjectSystem]
    public class UIAwakeSystem : AwakeSystem<UI, string, GameObject>
    {
        public override void Awake(UI self, string name, GameObject gameObject) => self.Awake(name, gameObject);
    }

    public class UIComponent : Component
    {
        private readonly Dictionary<string, UI> uis = new Dictionary<string, UI>();

        /// <summary>
        /// Instantiates Resources' prefab uiName as a UI and adds componentType to it (its Awake
        /// system runs then). fullScreen is ET's window flag, without effect here.
        /// </summary>
        public UI Create(Type componentType, string uiName, bool fullScreen)
        {
            GameObject prefab = Resources.Load<GameObject>(uiName);
            if (prefab == null)
            {
                throw new Exception($"UI prefab {uiName} not found in Resources");
            }
            UI ui = NewUI(uiName, UnityEngine.Object.Instantiate(prefab));
            this.Add(ui);
            ui.AddComponent(componentType);
            return ui;
        }

        internal static UI NewUI(string uiName, GameObject gameObject)
        {
            gameObject.name = uiName;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            return ComponentFactory.Create<UI, string, GameObject>(uiName, gameObject, false);
        }

        /// <summary>
        /// A UI of the same name already there is disposed.
        /// </summary>
        public void Add(UI ui)
        {
            if (this.uis.TryGetValue(ui.Name, out UI old) && old != ui)
            {
                old.Dispose();
            }
            ui.Parent = this;
            this.uis[ui.Name] = ui;
        }

        public UI Get(string name)
        {
            this.uis.TryGetValue(name, out UI ui);
            return ui;
        }

        public void Remove(string name)
        {
            if (this.uis.Remove(name, out UI ui))
            {
                ui.Dispose();
            }
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (UI ui in new List<UI>(this.uis.Values))
            {
                ui.Dispose();
            }
            this.uis.Clear();
        }
    }

    public static class UILoadingFactory
    {
        /// <summary>
        /// The loading UI from Resources "UILoading" (an empty object when there is none),
        /// registered in the scene's UIComponent when there is one.
        /// </summary>
        public static UI Create()
        {
            GameObject prefab = Resources.Load<GameObject>("UILoading");
            GameObject gameObject = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject("UILoading");
            // ET's factory also adds a UILoadingComponent to the new UI, while this one adds no
            // component to it.
            UI ui = UIComponent.NewUI("UILoading", gameObject);
            Game.Scene.GetComponent<UIComponent>()?.Add(ui);
            return ui;
        }
    }

    public static class GameObjectHelper
    {
        /// <summary>
        /// The nearest descendant named name (inactive ones included): the GameObject itself for
        /// T = GameObject, else its component T; null when absent.
        /// </summary>
        public static T Get<T>(this GameObject gameObject, string name) where T : class
        {
            // The name is found by walking the hierarchy breadth first and matching child
            // GameObject names, whereas ET's Get<T> looks the name up as a key in the object's own
            // ReferenceCollector.
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(gameObject.transform);
            while (queue.Count > 0)
            {
                Transform parent = queue.Dequeue();
                for (int i = 0; i < parent.childCount; i++)
                {
                    Transform child = parent.GetChild(i);
                    if (child.name == name)
                    {
                        return typeof(T) == typeof(GameObject) ? child.gameObject as T : child.GetComponent(typeof(T)) as T;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }

    public static class ActionHelper
    {
        public static void Add(this UnityEvent unityEvent, Action action)
        {
            unityEvent.AddListener(() => action());
        }
    }

    public class BundleFile
    {
        public string Name;
        public long Size;
        public string MD5;
    }

    public class BundleList
    {
        public List<BundleFile> Files = new List<BundleFile>();
    }

    public class BundleDownloaderComponent : Component
    {
        public const string ListName = "BundleList.json";
        public string ServerUrl;
        public readonly Queue<BundleFile> Bundles = new Queue<BundleFile>();
        public long TotalSize;
        public long DownloadedSize;
        public UnityWebRequestAsync webRequest;
        private Stopwatch watch;

        public static string LocalPath => Path.Combine(Application.persistentDataPath, "Bundles");

        private long CurrentBytes => this.DownloadedSize + (this.webRequest != null && !this.webRequest.IsDisposed ? (long)this.webRequest.ByteDownloaded : 0);

        /// <summary>
        /// 0-100.
        /// </summary>
        public int Progress => this.TotalSize <= 0 ? 100 : (int)Math.Min(100, this.CurrentBytes * 100 / this.TotalSize);

        /// <summary>
        /// Bytes per second since DownloadAsync started.
        /// </summary>
        public float Speed => this.watch == null || this.watch.Elapsed.TotalSeconds < 0.001 ? 0 : (float)(this.CurrentBytes / this.watch.Elapsed.TotalSeconds);

        /// <summary>
        /// Reads the bundle list under url and queues the files not yet downloaded; TotalSize is
        /// their size.
        /// </summary>
        public async ETTask StartAsync(string url)
        {
            this.ServerUrl = url.EndsWith("/") ? url : url + "/";
            this.Bundles.Clear();
            this.TotalSize = 0;
            this.DownloadedSize = 0;
            using (UnityWebRequestAsync request = ComponentFactory.Create<UnityWebRequestAsync>())
            {
                await request.DownloadAsync(this.ServerUrl + ListName);
                BundleList list = JsonHelper.FromJson<BundleList>(request.Request.downloadHandler.text);
                foreach (BundleFile file in list.Files)
                {
                    if (!IsDownloaded(file))
                    {
                        this.Bundles.Enqueue(file);
                        this.TotalSize += file.Size;
                    }
                }
            }
        }

        private static string LocalFile(BundleFile file) => Path.Combine(LocalPath, file.Name);

        public static bool IsDownloaded(BundleFile file)
        {
            string path = LocalFile(file);
            if (!File.Exists(path))
            {
                return false;
            }
            if (string.IsNullOrEmpty(file.MD5))
            {
                return new FileInfo(path).Length == file.Size;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(stream)).Equals(file.MD5, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Downloads the queued files into LocalPath, each tried up to three times.
        /// </summary>
        public async ETTask DownloadAsync()
        {
            this.watch = Stopwatch.StartNew();
            while (this.Bundles.Count > 0)
            {
                BundleFile file = this.Bundles.Peek();
                for (int attempt = 1; ; attempt++)
                {
                    try
                    {
                        this.webRequest = ComponentFactory.Create<UnityWebRequestAsync>();
                        await this.webRequest.DownloadAsync(this.ServerUrl + file.Name);
                        string path = LocalFile(file);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, this.webRequest.Request.downloadHandler.data);
                        break;
                    }
                    catch (Exception e)
                    {
                        if (attempt >= 3 || this.IsDisposed)
                        {
                            throw new Exception($"download of {file.Name} failed", e);
                        }
                        Log.Warning($"download of {file.Name} failed, retrying: {e.Message}");
                    }
                    finally
                    {
                        this.webRequest?.Dispose();
                        this.webRequest = null;
                    }
                }
                this.DownloadedSize += file.Size;
                this.Bundles.Dequeue();
            }
        }
    }
}
