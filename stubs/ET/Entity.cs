// Stand-in for ET's entity core: Component, Entity, Scene, Game, IdGenerater and ComponentFactory.
// A component gets an InstanceId when created (or fetched from the pool); Dispose sets it to 0,
// drops the component from the event system and, for a pooled one, returns it to Game.ObjectPool.
using System;
using System.Collections.Generic;
using System.Threading;

namespace ETModel
{
    public static class IdGenerater
    {
        private static long value;

        public static long GenerateInstanceId()
        {
            return Interlocked.Increment(ref value);
        }

    }

    public abstract class Component : Object, IDisposable
    {
        private bool isFromPool;
        private UnityEngine.GameObject gameObject;

        protected Component()
        {
            this.InstanceId = IdGenerater.GenerateInstanceId();
        }

        public long InstanceId { get; protected set; }

        public bool IsDisposed => this.InstanceId == 0;

        public Component Parent { get; set; }

        public Entity Entity => this.Parent as Entity;

        /// <summary>
        /// Setting true on a disposed (recycled) component gives it a new InstanceId.
        /// </summary>
        public bool IsFromPool
        {
            get => this.isFromPool;
            set
            {
                this.isFromPool = value;
                if (value && this.InstanceId == 0)
                {
                    this.InstanceId = IdGenerater.GenerateInstanceId();
                }
            }
        }

        /// <summary>
        /// Created on first use and named after the component type.
        /// </summary>
        public UnityEngine.GameObject GameObject
        {
            get => this.gameObject ??= new UnityEngine.GameObject(this.GetType().Name);
            protected set => this.gameObject = value;
        }

        public T GetParent<T>() where T : Component
        {
            return this.Parent as T;
        }

        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            // No Destroy system runs here, while ET's Dispose first triggers the component's
            // DestroySystem and only then removes it from the event system.
            Game.EventSystem.Remove(this.InstanceId);
            this.InstanceId = 0;
            if (this.isFromPool)
            {
                Game.ObjectPool.Recycle(this);
            }
        }
    }

    public class Entity : Component
    {
        private readonly Dictionary<Type, Component> components = new Dictionary<Type, Component>();

        public Component AddComponent(Component component)
        {
            Type type = component.GetType();
            if (this.components.ContainsKey(type))
            {
                throw new Exception($"AddComponent, component already exists: {type.Name}");
            }
            component.Parent = this;
            this.components.Add(type, component);
            return component;
        }

        public Component AddComponent(Type type)
        {
            this.CheckNew(type);
            return this.AddComponent(ComponentFactory.CreateWithParent(type, this, this.IsFromPool));
        }

        public K AddComponent<K>() where K : Component
        {
            this.CheckNew(typeof(K));
            return (K)this.AddComponent(ComponentFactory.CreateWithParent<K>(this, this.IsFromPool));
        }

        public K AddComponent<K, P1>(P1 p1) where K : Component
        {
            this.CheckNew(typeof(K));
            return (K)this.AddComponent(ComponentFactory.CreateWithParent<K, P1>(this, p1, this.IsFromPool));
        }

        public K AddComponent<K, P1, P2>(P1 p1, P2 p2) where K : Component
        {
            this.CheckNew(typeof(K));
            return (K)this.AddComponent(ComponentFactory.CreateWithParent<K, P1, P2>(this, p1, p2, this.IsFromPool));
        }

        private void CheckNew(Type type)
        {
            if (this.components.ContainsKey(type))
            {
                throw new Exception($"AddComponent, component already exists: {type.Name}");
            }
        }

        public K GetComponent<K>() where K : Component
        {
            return this.GetComponent(typeof(K)) as K;
        }

        public Component GetComponent(Type type)
        {
            this.components.TryGetValue(type, out Component component);
            return component;
        }

        public Component[] GetComponents()
        {
            return new List<Component>(this.components.Values).ToArray();
        }

        public void RemoveComponent<K>() where K : Component
        {
            this.RemoveComponent(typeof(K));
        }

        public void RemoveComponent(Type type)
        {
            if (this.components.Remove(type, out Component component))
            {
                component.Dispose();
            }
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (Component component in this.GetComponents())
            {
                try
                {
                    component.Dispose();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
            this.components.Clear();
        }
    }

    public sealed class Scene : Entity
    {
        public string Name { get; set; }
    }

    public static class Game
    {
        private static Scene scene;
        private static EventSystem eventSystem;
        private static ObjectPool objectPool;

        public static Scene Scene => scene ??= new Scene { Name = "ClientM" };

        public static EventSystem EventSystem => eventSystem ??= new EventSystem();

        public static ObjectPool ObjectPool => objectPool ??= new ObjectPool { Name = "ObjectPool" };

        /// <summary>
        /// Disposes the scene (and so its components and sessions), empties the pool and forgets
        /// the event system with every registered assembly: the next use starts afresh.
        /// </summary>
        public static void Close()
        {
            scene?.Dispose();
            scene = null;
            objectPool?.Clear();
            objectPool = null;
            eventSystem = null;
        }
    }

    public static class ComponentFactory
    {
        private static T New<T>(Component parent, bool fromPool) where T : Component
        {
            return (T)New(typeof(T), parent, fromPool);
        }

        private static Component New(Type type, Component parent, bool fromPool)
        {
            Component component = fromPool ? Game.ObjectPool.Fetch(type) : (Component)Activator.CreateInstance(type);
            component.Parent = parent;
            Game.EventSystem.Add(component);
            return component;
        }

        public static Component CreateWithParent(Type type, Component parent, bool fromPool = true)
        {
            Component component = New(type, parent, fromPool);
            Game.EventSystem.Awake(component);
            return component;
        }

        public static T CreateWithParent<T>(Component parent, bool fromPool = true) where T : Component
        {
            T component = New<T>(parent, fromPool);
            Game.EventSystem.Awake(component);
            return component;
        }

        public static T CreateWithParent<T, A>(Component parent, A a, bool fromPool = true) where T : Component
        {
            T component = New<T>(parent, fromPool);
            Game.EventSystem.Awake(component, a);
            return component;
        }

        public static T CreateWithParent<T, A, B>(Component parent, A a, B b, bool fromPool = true) where T : Component
        {
            T component = New<T>(parent, fromPool);
            Game.EventSystem.Awake(component, a, b);
            return component;
        }

        public static T Create<T>(bool fromPool = true) where T : Component
        {
            return CreateWithParent<T>(null, fromPool);
        }

        public static T Create<T, A>(A a, bool fromPool = true) where T : Component
        {
            return CreateWithParent<T, A>(null, a, fromPool);
        }

        public static T Create<T, A, B>(A a, B b, bool fromPool = true) where T : Component
        {
            return CreateWithParent<T, A, B>(null, a, b, fromPool);
        }
    }
}
