// Stand-in for ET's event system: the attributes, the Awake/Start/Update/Load system interfaces,
// AEvent handlers and the EventSystem that finds them in the assemblies added to it (ET's own one
// is always there). Awake runs on creation, Start before a component's first Update, Update on each
// EventSystem.Update() call; an exception in one system is logged and the others go on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BaseAttribute : Attribute
    {
        public BaseAttribute()
        {
            this.AttributeType = this.GetType();
        }

        public Type AttributeType { get; }
    }

    public class EventAttribute : BaseAttribute
    {
        public EventAttribute(string type)
        {
            this.Type = type;
        }

        public string Type { get; }
    }

    public class MessageHandlerAttribute : BaseAttribute
    {
    }

    public class MessageAttribute : BaseAttribute
    {
        public MessageAttribute(ushort opcode)
        {
            this.Opcode = opcode;
        }

        public ushort Opcode { get; }
    }

    public interface IAwakeSystem
    {
        Type Type();
    }

    public interface IAwake
    {
        void Run(object o);
    }

    public interface IAwake<A>
    {
        void Run(object o, A a);
    }

    public interface IAwake<A, B>
    {
        void Run(object o, A a, B b);
    }

    public abstract class AwakeSystem<T> : IAwakeSystem, IAwake
    {
        public Type Type() => typeof(T);

        public void Run(object o) => this.Awake((T)o);

        public abstract void Awake(T self);
    }

    public abstract class AwakeSystem<T, A> : IAwakeSystem, IAwake<A>
    {
        public Type Type() => typeof(T);

        public void Run(object o, A a) => this.Awake((T)o, a);

        public abstract void Awake(T self, A a);
    }

    public abstract class AwakeSystem<T, A, B> : IAwakeSystem, IAwake<A, B>
    {
        public Type Type() => typeof(T);

        public void Run(object o, A a, B b) => this.Awake((T)o, a, b);

        public abstract void Awake(T self, A a, B b);
    }

    public interface IUpdateSystem
    {
        Type Type();
        void Run(object o);
    }

    public interface IStartSystem
    {
        Type Type();
        void Run(object o);
    }

    public interface ILoadSystem
    {
        Type Type();
        void Run(object o);
    }

    public interface IEvent
    {
        void Handle();
    }

    public interface IEvent<A>
    {
        void Handle(A a);
    }

    public interface IEvent<A, B>
    {
        void Handle(A a, B b);
    }

    public abstract class AEvent : IEvent
    {
        public void Handle() => this.Run();

        public abstract void Run();
    }

    public abstract class AEvent<A> : IEvent<A>
    {
        public void Handle(A a) => this.Run(a);

        public abstract void Run(A a);
    }

    public abstract class AEvent<A, B> : IEvent<A, B>
    {
        public void Handle(A a, B b) => this.Run(a, b);

        public abstract void Run(A a, B b);
    }

    public sealed class EventSystem
    {
        private readonly List<Assembly> assemblies = new List<Assembly>();
        private readonly SortedDictionary<long, Component> allComponents = new SortedDictionary<long, Component>();
        private readonly UnOrderMultiMap<Type, IAwakeSystem> awakeSystems = new UnOrderMultiMap<Type, IAwakeSystem>();
        private readonly UnOrderMultiMap<Type, IStartSystem> startSystems = new UnOrderMultiMap<Type, IStartSystem>();
        private readonly UnOrderMultiMap<Type, IUpdateSystem> updateSystems = new UnOrderMultiMap<Type, IUpdateSystem>();
        private readonly UnOrderMultiMap<Type, ILoadSystem> loadSystems = new UnOrderMultiMap<Type, ILoadSystem>();
        private readonly UnOrderMultiMap<string, object> events = new UnOrderMultiMap<string, object>();
        private readonly Queue<long> starts = new Queue<long>();
        private readonly List<KeyValuePair<long, Component>> snapshot = new List<KeyValuePair<long, Component>>();

        public EventSystem()
        {
            this.Add(typeof(EventSystem).Assembly);
        }

        public OpcodeTypes Opcodes { get; } = new OpcodeTypes();

        public MessageDispatcher Dispatcher { get; } = new MessageDispatcher();

        public Assembly[] GetAssemblies() => this.assemblies.ToArray();

        /// <summary>
        /// Registers the systems, events, message handlers and opcodes of the assembly. Add the
        /// assemblies before creating the components they serve (Start is queued at creation).
        /// </summary>
        public void Add(Assembly assembly)
        {
            if (!this.assemblies.Contains(assembly))
            {
                this.assemblies.Add(assembly);
            }
            this.awakeSystems.Clear();
            this.startSystems.Clear();
            this.updateSystems.Clear();
            this.loadSystems.Clear();
            this.events.Clear();
            this.Opcodes.Clear();
            this.Dispatcher.Clear();
            foreach (Assembly a in this.assemblies)
            {
                foreach (Type type in GetTypes(a))
                {
                    this.Register(type);
                }
            }
        }

        private static Type[] GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        private void Register(Type type)
        {
            if (type.IsAbstract || type.IsGenericTypeDefinition)
            {
                return;
            }
            foreach (MessageAttribute message in type.GetCustomAttributes<MessageAttribute>(false))
            {
                this.Opcodes.Add(message.Opcode, type);
            }
            if (type.IsDefined(typeof(ObjectSystemAttribute), false))
            {
                object system = Activator.CreateInstance(type);
                switch (system)
                {
                    case IAwakeSystem awake:
                        this.awakeSystems.Add(awake.Type(), awake);
                        break;
                    case IStartSystem start:
                        this.startSystems.Add(start.Type(), start);
                        break;
                    case IUpdateSystem update:
                        this.updateSystems.Add(update.Type(), update);
                        break;
                    case ILoadSystem load:
                        this.loadSystems.Add(load.Type(), load);
                        break;
                }
            }
            EventAttribute[] eventAttributes = (EventAttribute[])type.GetCustomAttributes(typeof(EventAttribute), false);
            if (eventAttributes.Length > 0)
            {
                object handler = Activator.CreateInstance(type);
                foreach (EventAttribute attribute in eventAttributes)
                {
                    this.events.Add(attribute.Type, handler);
                }
            }
            if (type.IsDefined(typeof(MessageHandlerAttribute), false) && Activator.CreateInstance(type) is IMHandler messageHandler)
            {
                this.Dispatcher.Register(messageHandler);
            }
        }

        public void Add(Component component)
        {
            this.allComponents[component.InstanceId] = component;
            if (this.startSystems.ContainsKey(component.GetType()))
            {
                this.starts.Enqueue(component.InstanceId);
            }
        }

        public void Remove(long instanceId)
        {
            this.allComponents.Remove(instanceId);
        }

        public Component Get(long instanceId)
        {
            this.allComponents.TryGetValue(instanceId, out Component component);
            return component;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void RunAwake<I>(Component component, Action<I> run)
        {
            List<IAwakeSystem> systems = this.awakeSystems[component.GetType()];
            if (systems == null)
            {
                return;
            }
            foreach (IAwakeSystem system in systems.ToArray())
            {
                if (system is I awake)
                {
                    Guard(() => run(awake));
                }
            }
        }

        public void Awake(Component component)
        {
            this.RunAwake<IAwake>(component, s => s.Run(component));
        }

        public void Awake<A>(Component component, A a)
        {
            this.RunAwake<IAwake<A>>(component, s => s.Run(component, a));
        }

        public void Awake<A, B>(Component component, A a, B b)
        {
            this.RunAwake<IAwake<A, B>>(component, s => s.Run(component, a, b));
        }

        private void Start()
        {
            while (this.starts.Count > 0)
            {
                Component component = this.Get(this.starts.Dequeue());
                List<IStartSystem> systems = component == null ? null : this.startSystems[component.GetType()];
                foreach (IStartSystem system in systems?.ToArray() ?? Array.Empty<IStartSystem>())
                {
                    Guard(() => system.Run(component));
                }
            }
        }

        private void RunAll<S>(UnOrderMultiMap<Type, S> map, Action<S, Component> run)
        {
            this.snapshot.Clear();
            this.snapshot.AddRange(this.allComponents);
            foreach (KeyValuePair<long, Component> pair in this.snapshot)
            {
                List<S> systems = map[pair.Value.GetType()];
                if (systems == null)
                {
                    continue;
                }
                foreach (S system in systems.ToArray())
                {
                    if (pair.Value.InstanceId != pair.Key)
                    {
                        break;
                    }
                    Guard(() => run(system, pair.Value));
                }
            }
            this.snapshot.Clear();
        }

        /// <summary>
        /// Runs pending Start systems, then the Update systems of every live component in creation
        /// order. Components created during this call are updated from the next call on.
        /// </summary>
        public void Update()
        {
            this.Start();
            this.RunAll<IUpdateSystem>(this.updateSystems, (s, c) => s.Run(c));
        }

        public void Load()
        {
            this.RunAll<ILoadSystem>(this.loadSystems, (s, c) => s.Run(c));
        }

        private void RunEvent<I>(string type, Action<I> run)
        {
            List<object> handlers = this.events[type];
            foreach (object handler in handlers?.ToArray() ?? Array.Empty<object>())
            {
                if (handler is I typed)
                {
                    Guard(() => run(typed));
                }
                else
                {
                    Log.Error($"event {type}: {handler.GetType().Name} does not take these arguments");
                }
            }
        }

        public void Run(string type)
        {
            this.RunEvent<IEvent>(type, h => h.Handle());
        }

        public void Run<A>(string type, A a)
        {
            this.RunEvent<IEvent<A>>(type, h => h.Handle(a));
        }

        public void Run<A, B>(string type, A a, B b)
        {
            this.RunEvent<IEvent<A, B>>(type, h => h.Handle(a, b));
        }
    }
}
