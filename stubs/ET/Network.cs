// Stand-in for ET's network layer: message interfaces, the opcode map, message handlers and their
// dispatcher, Session over TCP, NetOuterComponent (connect and listen) and SessionComponent.
// Frame: 4-byte little-endian length of what follows, then the 2-byte little-endian opcode (from
// [Message]), then the protobuf body written by the message's WriteTo and read by MergeFrom.
// Socket I/O runs on background threads; frames, accepted sockets and closes are handed to the
// main thread through OneThreadSynchronizationContext.Instance, so everything else runs there.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ETModel
{
    public interface IMessage
    {
    }

    public interface IRequest : IMessage
    {
        int RpcId { get; set; }
    }

    public interface IResponse : IMessage
    {
        int Error { get; set; }
        string Message { get; set; }
        int RpcId { get; set; }
    }

    public interface IActorMessage : IRequest
    {
        long ActorId { get; set; }
    }

    public interface IActorRequest : IActorMessage
    {
    }

    public interface IActorResponse : IResponse
    {
    }

    public class RpcException : Exception
    {
        public RpcException(int error, string message) : base($"rpc error {error}: {message}")
        {
            this.Error = error;
        }

        public int Error { get; }
    }

    public class OpcodeTypes
    {
        private readonly Dictionary<ushort, Type> types = new Dictionary<ushort, Type>();
        private readonly Dictionary<Type, ushort> opcodes = new Dictionary<Type, ushort>();

        public void Add(ushort opcode, Type type)
        {
            if (this.types.TryGetValue(opcode, out Type old) && old != type)
            {
                Log.Error($"opcode {opcode} used by {old.Name} and {type.Name}");
            }
            this.types[opcode] = type;
            this.opcodes[type] = opcode;
        }

        public ushort GetOpcode(Type type)
        {
            if (!this.opcodes.TryGetValue(type, out ushort opcode))
            {
                throw new Exception($"no [Message] opcode for {type.Name}");
            }
            return opcode;
        }

        public Type GetType(ushort opcode)
        {
            this.types.TryGetValue(opcode, out Type type);
            return type;
        }

        public void Clear()
        {
            this.types.Clear();
            this.opcodes.Clear();
        }
    }

    public interface IMHandler
    {
        void Handle(Session session, object message);
        Type GetMessageType();
    }

    public abstract class AMHandler<T> : IMHandler where T : class
    {
        protected abstract ETTask Run(Session session, T message);

        public void Handle(Session session, object message)
        {
            if (!(message is T typed))
            {
                Log.Error($"{this.GetType().Name} cannot take {message?.GetType().Name}");
                return;
            }
            if (session.IsDisposed)
            {
                Log.Error($"session disposed, {typeof(T).Name} dropped");
                return;
            }
            this.Run(session, typed).Coroutine();
        }

        public Type GetMessageType() => typeof(T);
    }

    public class MessageDispatcher
    {
        private readonly UnOrderMultiMap<Type, IMHandler> handlers = new UnOrderMultiMap<Type, IMHandler>();

        public void Register(IMHandler handler) => this.handlers.Add(handler.GetMessageType(), handler);

        public void Clear() => this.handlers.Clear();

        public void Handle(Session session, object message)
        {
            IMHandler[] list = this.handlers.GetAll(message.GetType());
            if (list.Length == 0)
            {
                Log.Warning($"no handler for {message.GetType().Name}");
            }
            foreach (IMHandler handler in list)
            {
                try
                {
                    handler.Handle(session, message);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }
    }

    public sealed class Session : Entity
    {
        public const int PeerClosed = -1;
        private const int MaxFrame = 16 * 1024 * 1024;
        private static int rpcId;
        private readonly Dictionary<int, ETTaskCompletionSource<IResponse>> calls = new Dictionary<int, ETTaskCompletionSource<IResponse>>();
        private BlockingCollection<byte[]> sendQueue;
        private OneThreadSynchronizationContext context;

        /// <summary>
        /// 0, or why the connection ended: a SocketError code, or PeerClosed.
        /// </summary>
        public int Error { get; set; }

        public EndPoint RemoteAddress { get; private set; }

        /// <summary>
        /// When set, receives every message that is not the answer to a pending Call, instead of
        /// the [MessageHandler] dispatch.
        /// </summary>
        public event Action<Session, object> OnMessage;

        public event Action<Session> Closed;

        /// <summary>
        /// Starts I/O on a connected socket, or connects it to remote first.
        /// </summary>
        internal void Start(Socket socket, EndPoint remote)
        {
            this.context = OneThreadSynchronizationContext.Instance;
            this.sendQueue = new BlockingCollection<byte[]>();
            this.RemoteAddress = remote ?? socket.RemoteEndPoint;
            long id = this.InstanceId;
            BlockingCollection<byte[]> queue = this.sendQueue;
            new Thread(() => this.WriteLoop(socket, remote, queue, id)) { IsBackground = true, Name = "SessionWrite" }.Start();
        }

        private void WriteLoop(Socket socket, EndPoint remote, BlockingCollection<byte[]> queue, long id)
        {
            int error = 0;
            try
            {
                socket.NoDelay = true;
                if (remote != null)
                {
                    socket.Connect(remote);
                }
                new Thread(() => this.ReadLoop(socket, id)) { IsBackground = true, Name = "SessionRead" }.Start();
                foreach (byte[] bytes in queue.GetConsumingEnumerable())
                {
                    socket.Send(bytes);
                }
            }
            catch (SocketException e)
            {
                error = (int)e.SocketErrorCode;
            }
            catch (Exception)
            {
                error = PeerClosed;
            }
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
            if (error != 0)
            {
                this.PostClose(id, error);
            }
        }

        private void ReadLoop(Socket socket, long id)
        {
            int error = PeerClosed;
            try
            {
                byte[] header = new byte[4];
                while (Receive(socket, header))
                {
                    int length = BinaryPrimitives.ReadInt32LittleEndian(header);
                    if (length < 2 || length > MaxFrame)
                    {
                        Log.Error($"bad frame length {length}");
                        break;
                    }
                    byte[] frame = new byte[length];
                    if (!Receive(socket, frame))
                    {
                        break;
                    }
                    this.context.Post(_ => this.OnFrame(id, frame), null);
                }
            }
            catch (SocketException e)
            {
                error = (int)e.SocketErrorCode;
            }
            catch (ObjectDisposedException)
            {
            }
            this.PostClose(id, error);
        }

        private static bool Receive(Socket socket, byte[] buffer)
        {
            for (int read = 0; read < buffer.Length;)
            {
                int n = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void PostClose(long id, int error)
        {
            this.context.Post(_ =>
            {
                if (this.InstanceId != id)
                {
                    return;
                }
                this.Error = error;
                this.Dispose();
            }, null);
        }

        private void OnFrame(long id, byte[] frame)
        {
            if (this.InstanceId != id)
            {
                return;
            }
            try
            {
                ushort opcode = BinaryPrimitives.ReadUInt16LittleEndian(frame);
                Type type = Game.EventSystem.Opcodes.GetType(opcode);
                if (type == null)
                {
                    Log.Error($"unknown opcode {opcode}");
                    return;
                }
                object message = MessagePool.Instance.Fetch(type);
                ((Google.Protobuf.IMessage)message).MergeFrom(new Google.Protobuf.CodedInputStream(frame, 2, frame.Length - 2));
                this.Deliver(message);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void Deliver(object message)
        {
            if (message is IResponse response && this.calls.Remove(response.RpcId, out ETTaskCompletionSource<IResponse> tcs))
            {
                // Here every nonzero Error fails the Call with an RpcException, whereas ET throws
                // only for error codes in its exception range and otherwise returns the response
                // with its Error set.
                if (response.Error != 0)
                {
                    tcs.TrySetException(new RpcException(response.Error, response.Message));
                }
                else
                {
                    tcs.TrySetResult(response);
                }
                return;
            }
            if (this.OnMessage != null)
            {
                this.OnMessage(this, message);
                return;
            }
            Game.EventSystem.Dispatcher.Handle(this, message);
        }

        public static byte[] Pack(IMessage message)
        {
            if (!(message is Google.Protobuf.IMessage proto))
            {
                throw new Exception($"{message.GetType().Name} is not a protobuf message");
            }
            ushort opcode = Game.EventSystem.Opcodes.GetOpcode(message.GetType());
            MemoryStream stream = new MemoryStream();
            stream.Write(new byte[6], 0, 6);
            Google.Protobuf.CodedOutputStream output = new Google.Protobuf.CodedOutputStream(stream);
            proto.WriteTo(output);
            output.Flush();
            byte[] bytes = stream.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(bytes, bytes.Length - 4);
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(4), opcode);
            return bytes;
        }

        /// <summary>
        /// Queues the message; throws when the session is disposed.
        /// </summary>
        public void Send(IMessage message)
        {
            if (this.IsDisposed)
            {
                throw new Exception($"session disposed, cannot send {message.GetType().Name}");
            }
            byte[] bytes = Pack(message);
            try
            {
                this.sendQueue.Add(bytes);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Sends the request with a new RpcId and completes with the response of that RpcId. Fails
        /// if the response has an Error, or when the session is or becomes disposed first.
        /// </summary>
        public ETTask<IResponse> Call(IRequest request)
        {
            ETTaskCompletionSource<IResponse> tcs = new ETTaskCompletionSource<IResponse>();
            if (this.IsDisposed)
            {
                tcs.SetException(new Exception($"session disposed (error {this.Error}), {request.GetType().Name} not sent"));
                return tcs.Task;
            }
            int id = Interlocked.Increment(ref rpcId);
            request.RpcId = id;
            this.calls[id] = tcs;
            try
            {
                this.Send(request);
            }
            catch (Exception e)
            {
                this.calls.Remove(id);
                tcs.TrySetException(e);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Answers a request: the response takes the request's RpcId.
        /// </summary>
        public void Reply(IRequest request, IResponse response)
        {
            response.RpcId = request.RpcId;
            this.Send(response);
        }

        /// <summary>
        /// Sends what is already queued, then closes the socket; pending Calls fail at once.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            long id = this.InstanceId;
            base.Dispose();
            this.sendQueue?.CompleteAdding();
            List<ETTaskCompletionSource<IResponse>> pending = new List<ETTaskCompletionSource<IResponse>>(this.calls.Values);
            this.calls.Clear();
            foreach (ETTaskCompletionSource<IResponse> tcs in pending)
            {
                tcs.TrySetException(new Exception($"session closed (error {this.Error})"));
            }
            (this.Parent as NetOuterComponent)?.Remove(id);
            try
            {
                this.Closed?.Invoke(this);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }

    public class NetOuterComponent : Component
    {
        private readonly Dictionary<long, Session> sessions = new Dictionary<long, Session>();
        private Socket listener;

        /// <summary>
        /// Raised on the main thread for each accepted connection, before its messages start.
        /// </summary>
        public event Action<Session> Accepted;

        public IPEndPoint ListenAddress { get; private set; }

        public int Count => this.sessions.Count;

        public static IPEndPoint ToEndPoint(string address)
        {
            int colon = address.LastIndexOf(':');
            string host = address.Substring(0, colon);
            int port = int.Parse(address.Substring(colon + 1));
            if (!IPAddress.TryParse(host, out IPAddress ip))
            {
                ip = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            return new IPEndPoint(ip, port);
        }

        private Session NewSession()
        {
            Session session = ComponentFactory.CreateWithParent<Session>(this, false);
            this.sessions.Add(session.InstanceId, session);
            return session;
        }

        /// <summary>
        /// Connects to "host:port"; sends wait for the connection, a failed one disposes the
        /// session.
        /// </summary>
        public Session Create(string address)
        {
            IPEndPoint endPoint = ToEndPoint(address);
            Session session = this.NewSession();
            session.Start(new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp), endPoint);
            return session;
        }

        public Session Get(long instanceId)
        {
            this.sessions.TryGetValue(instanceId, out Session session);
            return session;
        }

        internal void Remove(long instanceId) => this.sessions.Remove(instanceId);

        /// <summary>
        /// Accepts connections on "host:port" (port 0 picks a free one), each as a Session handed
        /// to Accepted. Returns the bound address.
        /// </summary>
        public IPEndPoint Listen(string address)
        {
            IPEndPoint endPoint = ToEndPoint(address);
            Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Bind(endPoint);
            socket.Listen(100);
            this.listener = socket;
            this.ListenAddress = (IPEndPoint)socket.LocalEndPoint;
            OneThreadSynchronizationContext context = OneThreadSynchronizationContext.Instance;
            long id = this.InstanceId;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        Socket accepted = socket.Accept();
                        context.Post(_ => this.OnAccept(id, accepted), null);
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true, Name = "Accept" }.Start();
            return this.ListenAddress;
        }

        private void OnAccept(long id, Socket socket)
        {
            if (this.InstanceId != id)
            {
                socket.Close();
                return;
            }
            Session session = this.NewSession();
            try
            {
                this.Accepted?.Invoke(session);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            session.Start(socket, null);
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.listener?.Close();
            this.listener = null;
            foreach (Session session in new List<Session>(this.sessions.Values))
            {
                session.Dispose();
            }
            this.sessions.Clear();
            this.Accepted = null;
        }
    }

    public class SessionComponent : Component
    {
        public static SessionComponent Instance;

        public Session Session;

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.Session?.Dispose();
            this.Session = null;
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    [ObjectSystem]
    public class SessionComponentAwakeSystem : AwakeSystem<SessionComponent>
    {
        public override void Awake(SessionComponent self) => SessionComponent.Instance = self;
    }
}
