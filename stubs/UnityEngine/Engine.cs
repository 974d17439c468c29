// Stand-in for Unity's player loop, MonoBehaviour, coroutines, Invoke, Instantiate/Destroy, Time and
// scene loading. The host drives it through the static class UnityEngine.Engine:
//   Engine.Step(dt)          one frame: pending scene loads, Start, fixed steps of Time.fixedDeltaTime
//                            (FixedUpdate + 2D physics), Update, Invoke, coroutines, FrameUpdate (the
//                            DOTween hook), LateUpdate, end-of-frame coroutines, the frame's Destroys.
//   Engine.Run(seconds)      Step at 60 frames a second (stops early once Application.Quit ran).
//   Engine.RegisterScene(index, name, build)  what SceneManager.LoadScene(Async) builds for that scene.
//   Engine.Prefab(name, build) / MakeAsset(go)  prefab assets: never messaged, kept across loads.
//   Engine.Build(action)     runs action holding Awake/OnEnable back until it returns (as scene loads do).
//   Engine.SetLayerName(layer, name)  the table behind LayerMask.NameToLayer / GetMask.
//   Engine.UnitySendMessage(obj, method, arg)  the Android side's UnitySendMessage.
//   Engine.Reset()           forgets every object, scene, prefab, timer and tween (between tests).
// Time (realtimeSinceStartup too) runs on the dt given to Step, so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Msg
        {
            public MethodInfo M;
            public int N;
        }

        sealed class Messages
        {
            public Msg Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
            public Msg TriggerEnter, TriggerStay, TriggerExit, CollisionEnter, CollisionStay, CollisionExit;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour B;
            public string Name;
            public double Due;
            public float Rate;
        }

        sealed class SceneEntry
        {
            public int Index;
            public string Name;
            public Action Build;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static readonly List<(SceneEntry scene, AsyncOperation op)> pendingLoads = new List<(SceneEntry, AsyncOperation)>();
        static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo> byName = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<int, string> layerNames = new Dictionary<int, string>();
        static int deferDepth;
        static double fixedAccumulator;
        static int sceneCounter;
        internal static Scene activeScene;
        internal static readonly List<AsyncOperation> watchedOps = new List<AsyncOperation>();

        /// <summary>Called once per frame after coroutines with (deltaTime, unscaledDeltaTime); DOTween hooks in here.</summary>
        public static event Action<float, float> FrameUpdate;

        /// <summary>Raised by Reset so other stand-ins (DOTween) can drop their state.</summary>
        public static event Action Resetting;

        static Engine()
        {
            ResetLayers();
        }

        static void ResetLayers()
        {
            layerNames.Clear();
            layerNames[0] = "Default";
            layerNames[1] = "TransparentFX";
            layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water";
            layerNames[5] = "UI";
        }

        public static void SetLayerName(int layer, string name) => layerNames[layer] = name;

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes.RemoveAll(s => s.Index == index || s.Name == name);
            scenes.Add(new SceneEntry { Index = index, Name = name, Build = build });
        }

        /// <summary>Builds a prefab: an asset hierarchy that receives no messages and survives scene loads.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            go.keepOnLoad = true;
            deferDepth++;
            try
            {
                build?.Invoke(go);
            }
            finally
            {
                EndDefer();
            }
            return go;
        }

        /// <summary>Turns an existing root object into a prefab asset (no messages, kept across loads).</summary>
        public static void MakeAsset(GameObject go)
        {
            var root = go.Root;
            root.isAsset = true;
            root.keepOnLoad = true;
            SyncTree(root);
        }

        /// <summary>Runs build with Awake/OnEnable held back until it returns, as a scene load does.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.comps)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            scenes.Clear();
            watchedOps.Clear();
            Physics2D.Clear();
            Resources.Clear();
            ResetLayers();
            deferDepth = 0;
            fixedAccumulator = 0;
            sceneCounter = 0;
            activeScene = default;
            Time.Reset();
            Random.InitState(0);
            Screen.Reset();
            Application.ResetState();
            PlayerPrefs.Unload();
            AndroidJavaObject.ResetDevice();
            SceneManager.ClearEvents();
            Resetting?.Invoke();
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Step(float dt)
        {
            if (dt < 0f)
            {
                dt = 0f;
            }
            ProcessSceneLoads();
            Time.BeginFrame(dt);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // No cap on fixed steps per frame: a dt of 1 second runs about 50 steps of 0.02 s,
            // whereas Unity limits the time a single frame may add by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7 && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTimeD += Time.fixedDeltaTime;
                RunMessage(m => m.FixedUpdate);
                Physics2D.Simulate(Time.fixedDeltaTime);
                RunCoroutines(Phase.Fixed);
                Time.inFixedStep = false;
                RunStarts();
            }
            RunStarts();
            RunMessage(m => m.Update);
            RunInvokes();
            RunCoroutines(Phase.Update);
            try
            {
                FrameUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            RunMessage(m => m.LateUpdate);
            RunCoroutines(Phase.EndOfFrame);
            ProcessDestroys();
            foreach (var op in watchedOps.ToArray())
            {
                if (op.isDone)
                {
                    watchedOps.Remove(op);
                    op.RaiseCompleted();
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        /// <summary>Runs frames of step seconds until seconds of game time have passed.</summary>
        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (double t = 0; t < seconds - 1e-6 && !Application.quitRequested; t += step)
            {
                Step(step);
            }
        }

        /// <summary>Unity's UnitySendMessage: finds the active object by name and calls the method on its scripts.</summary>
        public static bool UnitySendMessage(string objectName, string methodName, string message)
        {
            var go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogWarning("UnitySendMessage: object " + objectName + " not found");
                return false;
            }
            if (!SendByName(go, methodName, message))
            {
                Debug.LogWarning("UnitySendMessage: " + objectName + " has no method " + methodName);
                return false;
            }
            return true;
        }

        internal static IEnumerable<GameObject> Objects() => objects.ToArray();

        internal static void Register(GameObject go)
        {
            go.sceneHandle = activeScene.handle;
            objects.Add(go);
        }

        internal static Scene SceneOf(GameObject go)
        {
            if (go.Root.keepOnLoad && !go.Root.isAsset)
            {
                return new Scene(-1, "DontDestroyOnLoad", -1);
            }
            return go.sceneHandle == activeScene.handle ? activeScene : new Scene(go.sceneHandle, "", -1);
        }

        /// <summary>The live root objects, those kept across loads included (what the host's dump prints).</summary>
        public static GameObject[] Roots() => objects.FindAll(g => !g.destroyed && g.transform.parentT == null && !g.isAsset).ToArray();

        internal static List<GameObject> SceneRoots()
        {
            return objects.FindAll(g => !g.destroyed && g.transform.parentT == null && !g.isAsset && !g.keepOnLoad);
        }

        // ---------------------------------------------------------------- messages

        static Messages MessagesOf(Type t)
        {
            if (!messageCache.TryGetValue(t, out var m))
            {
                m = new Messages
                {
                    Awake = Find(t, "Awake", null), OnEnable = Find(t, "OnEnable", null), Start = Find(t, "Start", null),
                    Update = Find(t, "Update", null), FixedUpdate = Find(t, "FixedUpdate", null),
                    LateUpdate = Find(t, "LateUpdate", null), OnDisable = Find(t, "OnDisable", null),
                    OnDestroy = Find(t, "OnDestroy", null), OnApplicationQuit = Find(t, "OnApplicationQuit", null),
                    TriggerEnter = Find(t, "OnTriggerEnter2D", typeof(Collider2D)), TriggerStay = Find(t, "OnTriggerStay2D", typeof(Collider2D)),
                    TriggerExit = Find(t, "OnTriggerExit2D", typeof(Collider2D)), CollisionEnter = Find(t, "OnCollisionEnter2D", typeof(Collision2D)),
                    CollisionStay = Find(t, "OnCollisionStay2D", typeof(Collision2D)), CollisionExit = Find(t, "OnCollisionExit2D", typeof(Collision2D)),
                };
                messageCache[t] = m;
            }
            return m;
        }

        static Msg Find(Type t, string name, Type arg)
        {
            for (var ty = t; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
            {
                foreach (var mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    var ps = mi.GetParameters();
                    if (ps.Length == 0 || (arg != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)))
                    {
                        return new Msg { M = mi, N = ps.Length };
                    }
                }
            }
            return null;
        }

        static MethodInfo FindByName(Type t, string name)
        {
            if (!byName.TryGetValue((t, name), out var found))
            {
                for (var ty = t; ty != null && found == null && ty != typeof(object); ty = ty.BaseType)
                {
                    foreach (var mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1)
                        {
                            found = mi;
                            break;
                        }
                    }
                }
                byName[(t, name)] = found;
            }
            return found;
        }

        static void Send(MonoBehaviour b, Msg m, object arg = null)
        {
            if (m == null)
            {
                return;
            }
            Call(b, m.M, m.N == 0 ? null : new[] { arg });
        }

        static object Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(b, args);
                if (r is IEnumerator e && !b.destroyed)
                {
                    StartCoroutine(b, e);
                }
                return r;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool SendByName(GameObject go, string methodName, object value)
        {
            bool any = false;
            foreach (var c in go.comps.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    var m = FindByName(b.GetType(), methodName);
                    if (m == null)
                    {
                        continue;
                    }
                    any = true;
                    var ps = m.GetParameters();
                    object v = value;
                    try
                    {
                        // A non-string target parameter is filled through Convert.ChangeType, so
                        // "3" reaches an int parameter as 3; Unity's Android UnitySendMessage
                        // expects a method taking a single string.
                        if (ps.Length == 1 && v != null && !ps[0].ParameterType.IsInstanceOfType(v))
                        {
                            v = Convert.ChangeType(v, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        continue;
                    }
                    Call(b, m, ps.Length == 1 ? new[] { v } : null);
                }
            }
            return any;
        }

        internal static void SendPhysics(GameObject go, int kind, object arg)
        {
            if (go == null || !go.IsLive)
            {
                return;
            }
            foreach (var c in go.comps.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    var m = MessagesOf(b.GetType());
                    Send(b, kind switch
                    {
                        0 => m.TriggerEnter, 1 => m.TriggerStay, 2 => m.TriggerExit,
                        3 => m.CollisionEnter, 4 => m.CollisionStay, _ => m.CollisionExit,
                    }, arg);
                }
            }
        }

        internal static void AddBehaviour(MonoBehaviour b)
        {
            behaviours.Add(b);
            Sync(b);
        }

        /// <summary>Brings a script's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Sync(MonoBehaviour b)
        {
            if (deferDepth > 0 || b.destroyed || b.go == null)
            {
                return;
            }
            var m = MessagesOf(b.GetType());
            if (b.go.IsLive && !b.awoken)
            {
                b.awoken = true;
                Send(b, m.Awake);
            }
            bool live = !b.destroyed && b.go.IsLive;
            bool want = live && b.enabled;
            if (want && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Send(b, m.OnEnable);
            }
            else if (!want && b.enabledCalled)
            {
                b.enabledCalled = false;
                Send(b, m.OnDisable);
            }
            if (!live && coroutines.Count > 0)
            {
                coroutines.RemoveAll(c => ReferenceEquals(c.owner, b));
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (deferDepth > 0)
            {
                return;
            }
            foreach (var c in go.comps.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Sync(b);
                }
            }
            foreach (var k in go.transform.kids.ToArray())
            {
                SyncTree(k.go);
            }
        }

        static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            foreach (var b in behaviours.ToArray())
            {
                Sync(b);
            }
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.started && b.enabledCalled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, MessagesOf(b.GetType()).Start);
                }
            }
        }

        static void RunMessage(Func<Messages, Msg> pick)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && b.enabledCalled && !b.destroyed && b.enabled)
                {
                    Send(b, pick(MessagesOf(b.GetType())));
                }
            }
        }

        internal static void QuitMessages()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken)
                {
                    Send(b, MessagesOf(b.GetType()).OnApplicationQuit);
                }
            }
        }

        // ---------------------------------------------------------------- invoke

        internal static void Invoke(MonoBehaviour b, string name, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { B = b, Name = name, Due = Time.timeD + delay, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour b, string name)
        {
            invokes.RemoveAll(i => i.B == (object)b && (name == null || i.Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour b, string name)
        {
            return invokes.Exists(i => i.B == (object)b && (name == null || i.Name == name));
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.B.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.Due > Time.timeD + 1e-6 || !invokes.Contains(e))
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Due += e.Rate;
                }
                else
                {
                    invokes.Remove(e);
                }
                var m = FindByName(e.B.GetType(), e.Name);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.B.GetType().Name + "." + e.Name + " couldn't be called.");
                    invokes.Remove(e);
                    continue;
                }
                Call(e.B, m, null);
            }
        }

        // ---------------------------------------------------------------- coroutines

        enum Phase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!b.go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour b, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.FindAll(c => c.owner == (object)b && match(c)))
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    c.stack.Clear();
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    if (c.stack.Count > 0)
                    {
                        c.stack.Pop();
                    }
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.yieldFrame = Time.frameCount;
                c.resume = y is WaitForSeconds ws ? Time.timeD + ws.seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
            }
            if (phase != Phase.Update || Time.frameCount <= c.yieldFrame)
            {
                return false;
            }
            switch (c.wait)
            {
                case WaitForSeconds _:
                    return Time.timeD + 1e-6 >= c.resume;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.go.IsLive)
                {
                    coroutines.Remove(c);
                    continue;
                }
                if (Ready(c, phase))
                {
                    Advance(c);
                }
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
            {
                return;
            }
            pendingDestroy.Add((obj, Time.timeD + t));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroy.FindAll(p => p.due <= Time.timeD + 1e-6);
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroy.RemoveAll(p => p.due <= Time.timeD + 1e-6);
                foreach (var p in due)
                {
                    DestroyNow(p.obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                void Walk(GameObject g)
                {
                    all.Add(g);
                    foreach (var k in g.transform.kids)
                    {
                        Walk(k.go);
                    }
                }
                Walk(go);
                foreach (var g in all)
                {
                    foreach (var c in g.comps.ToArray())
                    {
                        if (c is MonoBehaviour b && b.enabledCalled && !b.destroyed)
                        {
                            b.enabledCalled = false;
                            Send(b, MessagesOf(b.GetType()).OnDisable);
                        }
                    }
                }
                foreach (var g in all)
                {
                    foreach (var c in g.comps.ToArray())
                    {
                        if (c is MonoBehaviour b && b.awoken && !b.destroyed)
                        {
                            b.awoken = false;
                            Send(b, MessagesOf(b.GetType()).OnDestroy);
                        }
                    }
                }
                foreach (var g in all)
                {
                    foreach (var c in g.comps)
                    {
                        Kill(c);
                    }
                    g.destroyed = true;
                }
                go.transform.parentT?.kids.Remove(go.transform);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour b)
                {
                    if (b.enabledCalled)
                    {
                        b.enabledCalled = false;
                        Send(b, MessagesOf(b.GetType()).OnDisable);
                    }
                    if (b.awoken)
                    {
                        Send(b, MessagesOf(b.GetType()).OnDestroy);
                    }
                }
                Kill(comp);
                comp.go?.comps.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            c.destroyed = true;
            c.Removed();
            if (c is MonoBehaviour b)
            {
                coroutines.RemoveAll(x => x.owner == (object)b);
                invokes.RemoveAll(x => x.B == (object)b);
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.Root.keepOnLoad = true;
            }
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            deferDepth++;
            try
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var pairs = new List<(Component src, Component dst)>();
                var root = CloneTree(srcGo, map, pairs);
                foreach (var (src, dst) in pairs)
                {
                    Cloner.CopyFields(src, dst, map);
                }
                root.name = srcGo.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.SetParent(parent, worldStays);
                }
                if (pos.HasValue)
                {
                    root.transform.position = pos.Value;
                    root.transform.rotation = rot ?? Quaternion.identity;
                }
                return (Object)map[original];
            }
            finally
            {
                EndDefer();
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeFlag = src.activeFlag;
            map[src] = go;
            if (src.transform.GetType() != typeof(Transform))
            {
                go.ReplaceTransform((Transform)Activator.CreateInstance(src.transform.GetType(), true));
            }
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = nc;
                pairs.Add((c, nc));
                go.Attach(nc);
            }
            foreach (var k in src.transform.kids)
            {
                var child = CloneTree(k.go, map, pairs);
                child.transform.parentT = go.transform;
                go.transform.kids.Add(child.transform);
            }
            return go;
        }

        // ---------------------------------------------------------------- scenes

        internal static AsyncOperation RequestLoad(int index, string name)
        {
            var entry = scenes.Find(s => name != null ? s.Name == name || s.Name.EndsWith("/" + name) : s.Index == index);
            if (entry == null)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            pendingLoads.Add((entry, op));
            return op;
        }

        static void ProcessSceneLoads()
        {
            foreach (var (entry, op) in pendingLoads.ToArray())
            {
                if (!op.allowSceneActivation)
                {
                    op.progressValue = 0.9f;
                    continue;
                }
                pendingLoads.Remove((entry, op));
                var prev = activeScene;
                foreach (var root in SceneRoots())
                {
                    DestroyNow(root);
                }
                activeScene = new Scene(++sceneCounter, entry.Name, entry.Index);
                deferDepth++;
                try
                {
                    entry.Build?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    EndDefer();
                }
                op.Finish();
                SceneManager.RaiseLoaded(activeScene, prev);
                op.RaiseCompleted();
            }
        }
    }

    /// <summary>Field copy for Instantiate: Unity's serialization rules, with references into the original remapped.</summary>
    static class Cloner
    {
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static List<FieldInfo> FieldsOf(Type t)
        {
            if (cache.TryGetValue(t, out var list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
            {
                bool engine = ty.Assembly == engineAssembly;
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                    {
                        list.Add(f);
                    }
                }
            }
            cache[t] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Plain(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Plain(t.GetGenericArguments()[0]);
            }
            return Plain(t);
        }

        static bool Plain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.Assembly == engineAssembly)
            {
                return t.IsValueType;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in FieldsOf(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy; for a field of a serializable plain class,
                // Unity's serializer would give the clone a new default instance instead.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case string _:
                    return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    }
                    return na;
            }
            var t = v.GetType();
            if (t.IsValueType)
            {
                return v;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                {
                    nl.Add(CopyValue(e, map, depth));
                }
                return nl;
            }
            // Plain classes are copied only to a nesting depth of eight, and deeper ones keep the
            // original's reference, so clone and original share them; Unity's serializer stops at
            // ten levels.
            if (depth < 8 && t.Assembly != engineAssembly && Plain(t))
            {
                var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, c => c.routine == routine);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)");
                return;
            }
            Engine.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking() => Engine.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal double resume;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        internal float progressValue;
        bool completedRaised;

        public bool isDone => done;
        public virtual float progress => done ? 1f : progressValue;
        public bool allowSceneActivation { get; set; } = true;

        event Action<AsyncOperation> completedEvent;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (done && completedRaised)
                {
                    value(this);
                }
                else
                {
                    completedEvent += value;
                }
            }
            remove => completedEvent -= value;
        }

        internal void Finish()
        {
            progressValue = 1f;
            done = true;
        }

        internal void RaiseCompleted()
        {
            if (completedRaised)
            {
                return;
            }
            completedRaised = true;
            try
            {
                completedEvent?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        internal static double timeD, realtimeD, fixedTimeD;
        internal static bool inFixedStep;
        static float dt, udt, smooth = 1f / 60f;

        public static float time => (float)(inFixedStep ? fixedTimeD : timeD);
        public static float realtimeSinceStartup => (float)realtimeD;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => inFixedStep ? fixedDeltaTime : udt;
        public static float smoothDeltaTime => smooth;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float unscaled)
        {
            udt = unscaled;
            dt = unscaled * timeScale;
            timeD += dt;
            realtimeD += unscaled;
            frameCount++;
            smooth = frameCount == 1 ? (dt > 0f ? dt : smooth) : smooth + (dt - smooth) * 0.2f;
            if (smooth <= 0f)
            {
                smooth = 1f / 60f;
            }
        }

        internal static void Reset()
        {
            timeD = realtimeD = fixedTimeD = 0;
            dt = udt = 0f;
            smooth = 1f / 60f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        readonly string sceneName;
        readonly int index;

        internal Scene(int handle, string name, int index)
        {
            this.handle = handle;
            sceneName = name;
            this.index = index;
        }

        public string name => sceneName;
        public int buildIndex => index;

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex, null);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(0, sceneName);
        /// <summary>
        /// The mode argument is ignored in these overloads and the async ones, so an Additive load
        /// still destroys the current scene's roots; Unity keeps them for LoadSceneMode.Additive.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Engine.RequestLoad(sceneBuildIndex, null);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(0, sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(0, sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Engine.RequestLoad(sceneBuildIndex, null);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(0, sceneName);

        internal static void ClearEvents()
        {
            sceneLoaded = null;
        }

        internal static void RaiseLoaded(Scene scene, Scene prev)
        {
            try
            {
                // Always reports LoadSceneMode.Single, since every load here replaces the scene,
                // whatever mode the caller asked for.
                sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
