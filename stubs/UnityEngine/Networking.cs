// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking) over HttpClient. SendWebRequest runs
// the request in the background; the returned operation's isDone/progress and the request's
// downloadedBytes report it. Requests go through the proxy the standard http_proxy / https_proxy /
// no_proxy environment variables name (read per request), so a fixed host name can be routed to a
// local server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal volatile byte[] bytes;

        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override float progress => isDone ? 1f : webRequest.downloadProgress;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";

        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        long received, expected = -1;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url) => this.url = url;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError || result == Result.DataProcessingError;
        public bool isHttpError => result == Result.ProtocolError;
        public ulong downloadedBytes => (ulong)Interlocked.Read(ref received);

        public float downloadProgress
        {
            get
            {
                if (isDone)
                {
                    return 1f;
                }
                long total = Interlocked.Read(ref expected);
                return total > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / total) : 0f;
            }
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            }
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            result = Result.InProgress;
            Engine.watchedOps.Add(operation);
            Task.Run(Run);
            return operation;
        }

        /// <summary>A client for the proxy the environment names now (http_proxy, https_proxy, no_proxy).</summary>
        static HttpClient ClientFor(Uri target)
        {
            string Env(string n) => Environment.GetEnvironmentVariable(n) ?? Environment.GetEnvironmentVariable(n.ToUpperInvariant());
            string proxy = (target.Scheme == "https" ? Env("https_proxy") : Env("http_proxy")) ?? Env("all_proxy") ?? "";
            foreach (var entry in (Env("no_proxy") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (entry == "*" || target.Host == entry.TrimStart('.') || target.Host.EndsWith("." + entry.TrimStart('.')))
                {
                    proxy = "";
                }
            }
            lock (clients)
            {
                if (!clients.TryGetValue(proxy, out var c))
                {
                    var handler = new HttpClientHandler { UseProxy = true };
                    if (proxy != "")
                    {
                        handler.Proxy = new System.Net.WebProxy(proxy.Contains("://") ? proxy : "http://" + proxy);
                    }
                    c = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                    clients[proxy] = c;
                }
                return c;
            }
        }

        async Task Run()
        {
            try
            {
                using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (timeout > 0)
                {
                    cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                }
                using var resp = await ClientFor(msg.RequestUri).SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                responseCode = (long)resp.StatusCode;
                Interlocked.Exchange(ref expected, resp.Content.Headers.ContentLength ?? -1);
                var buffer = new MemoryStream();
                using (var stream = await resp.Content.ReadAsStreamAsync(cancel.Token))
                {
                    var chunk = new byte[16384];
                    int n;
                    while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                    {
                        buffer.Write(chunk, 0, n);
                        Interlocked.Add(ref received, n);
                    }
                }
                if (downloadHandler != null)
                {
                    downloadHandler.bytes = buffer.ToArray();
                }
                if (!resp.IsSuccessStatusCode)
                {
                    error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                    result = Result.ProtocolError;
                }
                else
                {
                    result = Result.Success;
                }
            }
            catch (OperationCanceledException)
            {
                error = aborted ? "Request aborted" : "Request timeout";
                result = Result.ConnectionError;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
                if (string.IsNullOrEmpty(error))
                {
                    error = "Cannot connect to destination host";
                }
                result = Result.ConnectionError;
            }
            // isDone, result and error are written here on a thread-pool thread, at any moment. In
            // Unity they change only on the main thread, between frames.
            isDone = true;
            operation.Finish();
        }

        bool aborted;

        public void Abort()
        {
            aborted = true;
            cancel.Cancel();
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose)
            {
                downloadHandler?.Dispose();
            }
            if (!isDone && operation != null)
            {
                Abort();
            }
        }
    }
}
