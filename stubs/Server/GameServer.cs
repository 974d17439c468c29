// Stand-in for the game's server: matching, rooms and relaying over ET's Session framing (the
// game's own message classes), plus the resource host (ResourceHost). It answers requests, relays
// what clients send and counts arrivals, loads and door entries; it makes up no game action itself.
// Everything runs on the thread that pumps OneThreadSynchronizationContext.Instance.Update().
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace Server
{
    public class GameServer
    {
        public const int MaxRoomGamers = 4;

        private class Player
        {
            public long UserId;
            public Session Session;
            public Room Room;
            public int RoomIndex;
            public GamerBundle Bundle;
            public GamerData Data;
            public bool InDoor;
            public bool Loaded;
            public bool SyncLogged;
        }

        private class Room
        {
            public long Id;
            public readonly List<Player> Players = new List<Player>();
            public MapInfo Map;
            public int Level;
            public bool InGameSent;
            public DateTime LastReset = DateTime.MinValue;
        }

        private readonly Dictionary<long, Player> players = new Dictionary<long, Player>();
        private readonly List<Player> queue = new List<Player>();
        private readonly List<Room> rooms = new List<Room>();
        private readonly Random random = new Random();
        private NetOuterComponent net;
        private ResourceHost http;
        private int needed;
        private int levels;
        private long nextUserId = 1001;
        private long nextRoomId = 1;
        private bool stopping;

        public static void Log(string line)
        {
            Console.WriteLine("server: " + line);
        }

        /// <summary>
        /// Listens on 127.0.0.1 (port 0 picks a free port); returns the bound game and http ports.
        /// Call on the thread that pumps OneThreadSynchronizationContext.Instance.
        /// </summary>
        public (int Port, int HttpPort) Start(int port, int httpPort, int players, int levels, string resDir)
        {
            this.needed = Math.Max(1, players);
            this.levels = Math.Max(1, levels);
            if (!Game.EventSystem.GetAssemblies().Contains(typeof(GamerFactory).Assembly))
            {
                Game.EventSystem.Add(typeof(GamerFactory).Assembly);
            }
            this.net = ComponentFactory.Create<NetOuterComponent>(false);
            this.net.Accepted += this.OnAccepted;
            int bound = this.net.Listen("127.0.0.1:" + port).Port;
            this.http = new ResourceHost(resDir);
            return (bound, this.http.Start(httpPort));
        }

        public void Stop()
        {
            if (this.stopping)
            {
                return;
            }
            this.stopping = true;
            this.http?.Stop();
            this.net?.Dispose();
            this.players.Clear();
            this.queue.Clear();
            this.rooms.Clear();
        }

        private void OnAccepted(Session session)
        {
            Player p = new Player { UserId = this.nextUserId++, Session = session };
            this.players[p.UserId] = p;
            session.OnMessage += (s, message) => this.OnMessage(p, message);
            session.Closed += s => this.OnClosed(p);
            Log($"{p.UserId} connected");
        }

        /// <summary>
        /// A console command: "kick USERID" (the kicked client goes back to its home page without
        /// telling the server, so he also leaves his room). Returns false for an unknown command.
        /// </summary>
        public bool Command(string line)
        {
            string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[0] == "kick" && long.TryParse(parts[1], out long id))
            {
                if (this.players.TryGetValue(id, out Player p))
                {
                    Log($"kick {id}");
                    Send(p, new G2C_Actor_KickGamer_Ntt());
                    this.queue.Remove(p);
                    this.LeaveRoom(p);
                }
                else
                {
                    Log($"kick: no gamer {id}");
                }
                return true;
            }
            return false;
        }

        private static void Send(Player p, IMessage message)
        {
            if (p.Session.IsDisposed)
            {
                return;
            }
            try
            {
                p.Session.Send(message);
            }
            catch (Exception e)
            {
                Log($"{p.UserId} send {message.GetType().Name} failed: {e.Message}");
            }
        }

        private static void Reply(Player p, IRequest request, IResponse response)
        {
            response.RpcId = request.RpcId;
            Send(p, response);
        }

        private static void SendAll(Room room, IMessage message, Player except = null)
        {
            foreach (Player p in room.Players.ToArray())
            {
                if (p != except)
                {
                    Send(p, message);
                }
            }
        }

        private void OnMessage(Player p, object message)
        {
            string name = message.GetType().Name;
            if (!(message is C2MP_Actor_SyncPR_Ntt) || !p.SyncLogged)
            {
                Log($"{p.UserId} {name}{(message is C2MP_Actor_SyncPR_Ntt ? " (repeats not logged)" : "")}");
            }
            switch (message)
            {
                case C2R_HeartBeat m:
                    Reply(p, m, new R2C_HeartBeat());
                    break;
                case C2G_StartMatch m:
                    Reply(p, m, new G2C_MatchResult());
                    p.Bundle = m.Bundle;
                    this.Match(p);
                    break;
                case C2MH_CancleMatch m:
                    Reply(p, m, new MH2C_CancleMatchResult());
                    if (this.queue.Remove(p))
                    {
                        Log($"{p.UserId} left the queue ({this.queue.Count} waiting)");
                    }
                    break;
                case C2G_LeaveGame_NttReq m:
                    Reply(p, m, new G2C_LeaveGame_NttAck());
                    this.queue.Remove(p);
                    this.LeaveRoom(p);
                    break;
                case C2MP_Actor_LoadSceneOver_Ntt _ when p.Room != null:
                    p.Loaded = true;
                    this.CheckLoaded(p.Room, p);
                    break;
                case C2MP_Actor_SyncPR_Ntt m when p.Room != null && m.Data != null:
                    p.SyncLogged = true;
                    p.Data = m.Data;
                    p.Data.UserID = p.UserId;
                    MP2C_Actor_SyncPR_Ntt sync = new MP2C_Actor_SyncPR_Ntt();
                    sync.GamerDatas.AddRange(p.Room.Players.Where(o => o.Data != null).Select(o => o.Data));
                    SendAll(p.Room, sync);
                    break;
                case C2C_Actor_Brocast m when p.Room != null:
                    m.UserID = p.UserId;
                    SendAll(p.Room, m);
                    break;
                case C2C_Actor_SwitchDoor m when p.Room != null:
                    m.UserId = p.UserId;
                    p.InDoor = m.State == 1;
                    SendAll(p.Room, m);
                    this.CheckDoor(p.Room);
                    break;
                case C2MP_Actor_LevelFailed_Ntt _ when p.Room != null:
                    this.LevelFailed(p);
                    break;
                case C2MP_Actor_SyncPR_Ntt _:
                    break;
                default:
                    if (p.Room == null && message is IActorMessage)
                    {
                        Log($"{p.UserId} {name} ignored: not in a room");
                    }
                    break;
            }
        }

        private void OnClosed(Player p)
        {
            if (this.stopping)
            {
                return;
            }
            Log($"{p.UserId} disconnected");
            this.players.Remove(p.UserId);
            this.queue.Remove(p);
            this.LeaveRoom(p);
        }

        private static GamerInfo Info(Player p)
        {
            GamerInfo info = new GamerInfo { UserID = p.UserId, RoomID = p.RoomIndex };
            if (p.Bundle != null)
            {
                info.Bundle = p.Bundle;
            }
            return info;
        }

        private static void ResetGamer(Player p)
        {
            p.InDoor = false;
            p.Loaded = false;
            p.Data = null;
            p.SyncLogged = false;
        }

        private void Match(Player p)
        {
            if (this.queue.Contains(p))
            {
                return;
            }
            this.LeaveRoom(p);
            Room open = this.rooms.FirstOrDefault(r => r.Players.Count < MaxRoomGamers);
            if (open != null)
            {
                ResetGamer(p);
                p.Room = open;
                p.RoomIndex = Enumerable.Range(0, MaxRoomGamers).First(i => open.Players.All(o => o.RoomIndex != i));
                open.Players.Add(p);
                Log($"room {open.Id}: {p.UserId} joined as {p.RoomIndex}");
                SendAll(open, new Actor_GamerJoinRoom_Ntt { Gamer = Info(p) }, p);
                this.SendEnter(open, p);
                return;
            }
            this.queue.Add(p);
            Log($"{p.UserId} queued ({this.queue.Count}/{this.needed})");
            if (this.queue.Count < this.needed)
            {
                return;
            }
            Room room = new Room { Id = this.nextRoomId++, Level = 1 };
            room.Map = this.NewMap(room);
            this.rooms.Add(room);
            foreach (Player g in this.queue.Take(this.needed).ToArray())
            {
                this.queue.Remove(g);
                ResetGamer(g);
                g.Room = room;
                g.RoomIndex = room.Players.Count;
                room.Players.Add(g);
            }
            Log($"room {room.Id} started with {string.Join(",", room.Players.Select(g => g.UserId))} seed {room.Map.RandomSeed}");
            foreach (Player g in room.Players)
            {
                this.SendEnter(room, g);
            }
        }

        private MapInfo NewMap(Room room)
        {
            return new MapInfo { MapId = room.Level, RandomSeed = this.random.Next() };
        }

        private void SendEnter(Room room, Player p)
        {
            Actor_GamerEnterRoom_Ntt enter = new Actor_GamerEnterRoom_Ntt { MyGamer = Info(p), MapInfo = room.Map, RoomId = room.Id };
            enter.Gamers.AddRange(room.Players.Select(Info));
            Send(p, enter);
        }

        private void CheckLoaded(Room room, Player p)
        {
            if (room.InGameSent)
            {
                if (p != null && p.Loaded)
                {
                    Send(p, new Actor_SyncGamerState_Ntt { GameState = (int)GameState.InGame });
                }
                return;
            }
            if (room.Players.Count > 0 && room.Players.All(g => g.Loaded))
            {
                room.InGameSent = true;
                Log($"room {room.Id}: level {room.Level} loaded by all, InGame");
                SendAll(room, new Actor_SyncGamerState_Ntt { GameState = (int)GameState.InGame });
            }
        }

        private void CheckDoor(Room room)
        {
            if (room.Players.Count == 0 || !room.Players.All(g => g.InDoor))
            {
                return;
            }
            foreach (Player g in room.Players)
            {
                g.InDoor = false;
                g.Loaded = false;
            }
            room.InGameSent = false;
            if (room.Level >= this.levels)
            {
                Log($"room {room.Id}: all in the door of the last level, GameOver");
                SendAll(room, new Actor_SyncGamerState_Ntt { GameState = (int)GameState.GameOver });
                this.EndRoom(room);
                return;
            }
            room.Level++;
            room.Map = this.NewMap(room);
            Log($"room {room.Id}: all in the door, level {room.Level} seed {room.Map.RandomSeed}");
            SendAll(room, new MP2C_Actor_MapChange_Ntt { MapInfo = room.Map });
        }

        private void LevelFailed(Player p)
        {
            Room room = p.Room;
            if ((DateTime.UtcNow - room.LastReset).TotalSeconds < 1)
            {
                Log($"room {room.Id}: failure of {p.UserId} ignored, a reset was just sent");
                return;
            }
            room.LastReset = DateTime.UtcNow;
            foreach (Player g in room.Players)
            {
                g.InDoor = false;
            }
            Log($"room {room.Id}: level {room.Level} failed by {p.UserId}, reset");
            SendAll(room, new MP2C_Actor_LevelFailed_Ntt { UserID = p.UserId });
            SendAll(room, new MP2C_Actor_LevelReset());
        }

        private void LeaveRoom(Player p)
        {
            Room room = p.Room;
            if (room == null)
            {
                return;
            }
            p.Room = null;
            room.Players.Remove(p);
            Log($"room {room.Id}: {p.UserId} left");
            SendAll(room, new MP2C_Actor_LeaveGame_Ntt { UserID = p.UserId });
            if (room.Players.Count == 0)
            {
                this.EndRoom(room);
                return;
            }
            this.CheckLoaded(room, null);
            this.CheckDoor(room);
        }

        private void EndRoom(Room room)
        {
            foreach (Player g in room.Players)
            {
                g.Room = null;
            }
            room.Players.Clear();
            this.rooms.Remove(room);
            Log($"room {room.Id} ended");
        }
    }
}
