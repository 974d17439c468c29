// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: the device side behind the Java class names
// the game calls. An unknown class throws AndroidJavaException, as off a device. Stand-ins:
//  - com.unity3d.player.UnityPlayer: currentActivity answers checkSelfPermission (0 = granted,
//    -1 = denied until requestPermissions asked for it) and requestPermissions.
//  - android.os.Environment: getExternalStorageDirectory is a folder under the data folder.
//  - the ad bridges (CSJ, GDT, KS, MetaAd, AdUnion) are plain ad services: bind and enableDebug are
//    kept, a load call makes that kind of ad cached, a has-cached call answers it, a show call uses
//    it up and answers true (false with nothing cached). Their callbacks into the game come from the
//    host through Engine.UnitySendMessage. Every bridge call logs one line.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal abstract class Peer
        {
            public abstract object Call(string method, object[] args);
            public virtual object Get(string field) => throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
            public virtual void Set(string field, object value) => throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
        }

        sealed class ActivityPeer : Peer
        {
            public override object Call(string method, object[] args)
            {
                switch (method)
                {
                    case "checkSelfPermission":
                        return grantedPermissions.Contains(args[0] as string) ? 0 : -1;
                    case "requestPermissions":
                        // Grants every listed permission at once and ignores any later arguments,
                        // such as a request code. On Android, requestPermissions returns at once,
                        // asks the user in a dialog and reports the answer later through a
                        // callback. Here a request is never refused and no callback follows.
                        foreach (var p in (string[])args[0])
                        {
                            grantedPermissions.Add(p);
                        }
                        Debug.Log("[Android] requestPermissions " + string.Join(", ", (string[])args[0]) + ": granted");
                        return null;
                    case "getPackageName":
                        return Application.identifier;
                }
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + method + " in UnityPlayerActivity");
            }
        }

        sealed class UnityPlayerPeer : Peer
        {
            /// <summary>
            /// Every static call on UnityPlayer throws, including UnitySendMessage, which the real
            /// com.unity3d.player.UnityPlayer class provides. Only the currentActivity field is
            /// answered.
            /// </summary>
            public override object Call(string method, object[] args) => throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
            public override object Get(string field) => field == "currentActivity" ? new AndroidJavaObject("android.app.Activity", activity) : base.Get(field);
        }

        sealed class FilePeer : Peer
        {
            readonly string path;
            public FilePeer(string path) => this.path = path;

            public override object Call(string method, object[] args)
            {
                switch (method)
                {
                    case "getAbsolutePath":
                    case "getPath":
                    case "toString":
                        return path;
                    case "exists":
                        return Directory.Exists(path) || File.Exists(path);
                }
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
            }
        }

        sealed class EnvironmentPeer : Peer
        {
            public override object Call(string method, object[] args)
            {
                if (method == "getExternalStorageDirectory")
                {
                    var dir = Path.Combine(Application.persistentDataPath, "sdcard");
                    Directory.CreateDirectory(dir);
                    return new AndroidJavaObject("java.io.File", new FilePeer(dir));
                }
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
            }
        }

        sealed class AdBridgePeer : Peer
        {
            readonly string name;
            readonly Dictionary<string, (string kind, char op)> methods = new Dictionary<string, (string, char)>();
            readonly HashSet<string> cached = new HashSet<string>();
            public bool debug;
            public object activity;
            public string appKey;

            // Each kind lists: load, show, has-cached, close (empty where the bridge has none).
            public AdBridgePeer(string name, params string[] table)
            {
                this.name = name;
                for (int i = 0; i < table.Length; i += 5)
                {
                    string kind = table[i];
                    for (int k = 1; k <= 4; k++)
                    {
                        if (table[i + k] != "")
                        {
                            methods[table[i + k]] = (kind, "LSHC"[k - 1]);
                        }
                    }
                }
            }

            public void Clear()
            {
                cached.Clear();
                debug = false;
                activity = null;
                appKey = null;
            }

            public override object Call(string method, object[] args)
            {
                string shown = name + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a is AndroidJavaObject j ? j.className : a?.ToString() ?? "null")) + ")";
                object result = null;
                if (method == "bind")
                {
                    activity = args.Length > 0 ? args[0] : null;
                    appKey = args.Length > 1 ? args[1] as string : null;
                }
                else if (method == "enableDebug")
                {
                    debug = args.Length > 0 && args[0] is bool b && b;
                }
                else if (methods.TryGetValue(method, out var m))
                {
                    switch (m.op)
                    {
                        case 'L':
                            cached.Add(m.kind);
                            break;
                        case 'S':
                            result = cached.Remove(m.kind);
                            break;
                        case 'H':
                            result = cached.Contains(m.kind);
                            break;
                    }
                }
                else
                {
                    Debug.Log("[Android] " + shown + ": no such method");
                    throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + method + " in " + name);
                }
                Debug.Log("[Android] " + shown + (result != null ? " -> " + result.ToString().ToLowerInvariant() : ""));
                return result;
            }
        }

        static readonly HashSet<string> grantedPermissions = new HashSet<string>();
        static readonly ActivityPeer activity = new ActivityPeer();
        static readonly Dictionary<string, Peer> classes = new Dictionary<string, Peer>
        {
            ["com.unity3d.player.UnityPlayer"] = new UnityPlayerPeer(),
            ["android.os.Environment"] = new EnvironmentPeer(),
            ["com.dordabex.csjsdk.CSJAdBridge"] = new AdBridgePeer("CSJAdBridge",
                "reward", "loadAd", "showAd", "hasCachedFinished", "",
                "fullscreen", "loadFullScreenAd", "showFullScreenAd", "hasFullScreenCachedFinished", "",
                "interaction", "loadInteraction", "showInteractionAd", "hasInteractionFinished", "",
                "banner", "loadBanner", "showBanner", "hasBannerCachedFinished", "closeBanner"),
            ["com.soul.gdtsdkbridge.GDTADBridge"] = new AdBridgePeer("GDTADBridge",
                "reward", "loadRewardAd", "showRewardAd", "hasCachedFinished", "",
                "inter", "loadInter", "showInter", "hasInterCachedFinished", "",
                "banner", "loadBanner", "showBanner", "hasBannerCachedFinished", "closeBanner"),
            ["com.dordabex.kssdk.KSADBridge"] = new AdBridgePeer("KSADBridge",
                "reward", "LoadRewardAd", "", "", "",
                "inter", "LoadInterAd", "", "", "",
                "fullscreen", "LoadFullScreen", "", "", ""),
            ["com.dordabex.metaad.MetaAdBridge"] = new AdBridgePeer("MetaAdBridge",
                "video", "adLoadVideoAd", "adShowVideoAd", "hasVideoAdCachedFinished", "",
                "full", "adLoadFullAd", "adShowFullAd", "hasFullAdCachedFinished", "",
                "inter", "adLoadInterAd", "adShowInterAd", "hasInterAdCachedFinished", ""),
            ["com.dordabex.adunion.AdUnionBridge"] = new AdBridgePeer("AdUnionBridge",
                "video", "adLoadVideoAd", "adShowVideoAd", "hasVideoAdCachedFinished", "",
                "inter", "adLoadInterstitialAd", "adShowInterstitialAd", "hasInterstitialCachedFinished", "",
                "banner", "adLoadBanner", "adShowBanner", "hasBannerCachedFinished", ""),
        };

        internal readonly string className;
        internal Peer peer;

        internal AndroidJavaObject(string className, Peer peer)
        {
            this.className = className;
            this.peer = peer;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length == 1 && args[0] is Peer p)
            {
                peer = p;
                return;
            }
            // Looks up one shared peer for each class name and ignores the constructor arguments,
            // so every object made for the same class shares that peer's state. In Unity, each
            // AndroidJavaObject made with new constructs a separate Java instance from those
            // arguments.
            if (!classes.TryGetValue(className, out peer))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
        }

        internal static void ResetDevice()
        {
            grantedPermissions.Clear();
            foreach (var c in classes.Values)
            {
                (c as AdBridgePeer)?.Clear();
            }
        }

        static T Convert<T>(object v)
        {
            if (v == null)
            {
                return default;
            }
            if (v is T t)
            {
                return t;
            }
            // Converts the peer's answer with Convert.ChangeType, so a bool asked for as int comes
            // back as 1 rather than failing, and null gives default(T). Unity builds the JNI
            // signature from T and the argument types, so a mismatched T fails the method lookup.
            return (T)System.Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Call and CallStatic, like Get and GetStatic, reach the same peer method, so instance and
        /// static members are not told apart. In Unity, Call invokes an instance method and
        /// CallStatic a static one.
        /// </summary>
        public void Call(string methodName, params object[] args) => peer.Call(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Convert<T>(peer.Call(methodName, args));
        public void CallStatic(string methodName, params object[] args) => peer.Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Convert<T>(peer.Call(methodName, args));
        public T Get<T>(string fieldName) => Convert<T>(peer.Get(fieldName));
        public void Set<T>(string fieldName, T val) => peer.Set(fieldName, val);
        public T GetStatic<T>(string fieldName) => Convert<T>(peer.Get(fieldName));
        public void SetStatic<T>(string fieldName, T val) => peer.Set(fieldName, val);

        /// <summary>
        /// Does nothing. Unity's Dispose releases the JNI global reference behind the object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
