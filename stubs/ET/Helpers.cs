// Stand-in for ET's helpers: Log (through UnityEngine.Debug), TimeHelper, TimerComponent (waits
// completed by the event system's Update), JsonHelper (over LitJson) and MessagePool.
using System;
using System.Collections.Generic;
using LitJson;

namespace ETModel
{
    public static class Log
    {
        public static void Debug(string message) => UnityEngine.Debug.Log(message);

        public static void Info(string message) => UnityEngine.Debug.Log(message);

        public static void Warning(string message) => UnityEngine.Debug.LogWarning(message);

        public static void Error(string message) => UnityEngine.Debug.LogError(message);

        public static void Error(Exception e) => UnityEngine.Debug.LogError(e.ToString());
    }

    public static class TimeHelper
    {
        /// <summary>
        /// Milliseconds used by the timers; the wall clock unless a host sets another clock.
        /// </summary>
        public static Func<long> Clock { get; set; } = ClientNow;

        public static long ClientNow() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static long Now() => Clock();
    }

    public class TimerComponent : Component
    {
        private readonly List<(long Till, ETTaskCompletionSource Tcs)> timers = new List<(long, ETTaskCompletionSource)>();

        public int Count => this.timers.Count;

        public void Update()
        {
            if (this.timers.Count == 0)
            {
                return;
            }
            long now = TimeHelper.Now();
            List<ETTaskCompletionSource> due = new List<ETTaskCompletionSource>();
            this.timers.RemoveAll(t =>
            {
                if (t.Till > now)
                {
                    return false;
                }
                due.Add(t.Tcs);
                return true;
            });
            foreach (ETTaskCompletionSource tcs in due)
            {
                try
                {
                    tcs.TrySetResult();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public ETTask WaitTillAsync(long tillTime)
        {
            ETTaskCompletionSource tcs = new ETTaskCompletionSource();
            this.timers.Add((tillTime, tcs));
            return tcs.Task;
        }

        public ETTask WaitAsync(long time)
        {
            return this.WaitTillAsync(TimeHelper.Now() + time);
        }

        /// <summary>
        /// Pending waits never complete once the timer is gone.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.timers.Clear();
        }
    }

    [ObjectSystem]
    public class TimerComponentUpdateSystem : UpdateSystem<TimerComponent>
    {
        public override void Update(TimerComponent self) => self.Update();
    }

    public static class JsonHelper
    {
        public static string ToJson(object obj) => JsonMapper.ToJson(obj);

        public static T FromJson<T>(string json) => (T)FromJson(typeof(T), json);

        /// <summary>
        /// Only the target's public fields and properties are set; JSON members it lacks are
        /// skipped (LitJson's default).
        /// </summary>
        public static object FromJson(Type type, string json) => JsonMapper.ToObject(json, type);

        public static T Clone<T>(T obj) => FromJson<T>(ToJson(obj));
    }

    /// <summary>
    /// Fetch gives a new message and Recycle keeps nothing: the game holds received messages and
    /// their nested parts (MapInfo, GamerInfo...) after handling them, so reusing one would change
    /// data still in use.
    /// </summary>
    public class MessagePool
    {
        public static MessagePool Instance { get; } = new MessagePool();

        public object Fetch(Type type) => Activator.CreateInstance(type);

        public T Fetch<T>() where T : class => (T)this.Fetch(typeof(T));

        public void Recycle(object obj)
        {
        }
    }
}
