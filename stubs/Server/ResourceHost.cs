// Stand-in for the game's resource web server: a minimal HTTP/1.1 file host over TcpListener that
// serves a folder (res/). It takes plain request lines (GET /a/b HTTP/1.1) and proxy-form ones
// (GET http://host/a/b HTTP/1.1), so http_proxy pointed at it serves any host's URL from that
// folder. GET and HEAD only; each answer closes the connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public class ResourceHost
    {
        private readonly string root;
        private TcpListener listener;

        public ResourceHost(string root)
        {
            this.root = Path.GetFullPath(root);
        }

        /// <summary>
        /// Listens on 127.0.0.1:port (0 picks a free port) and returns the bound port.
        /// </summary>
        public int Start(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            TcpListener l = this.listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = l.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => this.Serve(client));
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true, Name = "ResourceHost" }.Start();
            return ((IPEndPoint)l.LocalEndpoint).Port;
        }

        public void Stop()
        {
            this.listener?.Stop();
            this.listener = null;
        }

        private static string ReadHead(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            while (head.Length < 16384)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    break;
                }
                head.Append((char)b);
                if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
                {
                    break;
                }
            }
            return head.ToString();
        }

        /// <summary>
        /// The file under root for a request target, or null when it leaves root.
        /// </summary>
        public string Map(string target)
        {
            string path = target;
            if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                path = new Uri(path).AbsolutePath;
            }
            int query = path.IndexOfAny(new[] { '?', '#' });
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            string full = Path.GetFullPath(Path.Combine(this.root, Uri.UnescapeDataString(path).TrimStart('/')));
            return full.StartsWith(this.root + Path.DirectorySeparatorChar) ? full : null;
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string[] line = ReadHead(stream).Split("\r\n")[0].Split(' ');
                    if (line.Length < 3)
                    {
                        return;
                    }
                    string method = line[0].ToUpperInvariant();
                    string file = method == "GET" || method == "HEAD" ? this.Map(line[1]) : null;
                    int status = method != "GET" && method != "HEAD" ? 405 : file != null && File.Exists(file) ? 200 : 404;
                    byte[] body = status == 200 ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes(status == 404 ? "not found\n" : "method not allowed\n");
                    string type = status != 200 ? "text/plain" : file.EndsWith(".json") ? "application/json" : "application/octet-stream";
                    string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed";
                    string head = $"HTTP/1.1 {status} {reason}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    if (method != "HEAD")
                    {
                        stream.Write(body);
                    }
                    GameServer.Log($"http {method} {line[1]} {status}");
                }
                catch (Exception e)
                {
                    GameServer.Log($"http error: {e.Message}");
                }
            }
        }
    }
}
