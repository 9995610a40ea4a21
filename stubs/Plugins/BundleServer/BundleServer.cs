// Stand-in for the downloadable-location servers (AssetBundleManager's primary server and its mirror, two
// host names in the game's code): a small HTTP server on 127.0.0.1 that serves both hosts' files from one
// local folder, by path (http://<host>/bundles/list.json -> <folder>/bundles/list.json). It answers as an
// HTTP proxy sees the game's requests (absolute URIs naming the game's hosts); the standard proxy setting
// (http_proxy / HTTP_PROXY = ProxyUrl, read by .NET's HttpClient, WebRequest and WebClient) sends them here.
// GET and HEAD; a missing file answers 404. A host in FailingHosts is unreachable: its requests get the
// connection closed without an answer. With DelayMs set, a GET's body is sent in two halves DelayMs apart (a
// slow line, so a download can be watched and cancelled). Only example/ and tests/ use it; Requests records
// what was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    public sealed class BundleServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly object gate = new object();
        private readonly List<string> requests = new List<string>();
        private readonly HashSet<string> failingHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public string Folder { get; private set; }

        public int DelayMs;

        // Port 0 takes a free one.
        public BundleServer(string folder, int port = 0)
        {
            Folder = folder;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(AcceptLoop);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        // The value for http_proxy.
        public string ProxyUrl
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        // "GET http://host/path", one per request, in order.
        public List<string> Requests
        {
            get { lock (gate) { return new List<string>(requests); } }
        }

        public void SetHostFailing(string host, bool failing)
        {
            lock (gate)
            {
                if (failing) failingHosts.Add(host);
                else failingHosts.Remove(host);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string[] requestLine = ReadLine(stream).Split(' ');
                    string hostHeader = null;
                    string line;
                    while ((line = ReadLine(stream)).Length > 0)
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        {
                            hostHeader = line.Substring(5).Trim();
                        }
                    }
                    if (requestLine.Length < 3)
                    {
                        return;
                    }

                    string method = requestLine[0];
                    Uri uri;
                    if (!Uri.TryCreate(requestLine[1], UriKind.Absolute, out uri))
                    {
                        uri = new Uri("http://" + hostHeader + requestLine[1]);
                    }

                    lock (gate)
                    {
                        requests.Add(method + " " + uri.GetLeftPart(UriPartial.Path));
                        if (failingHosts.Contains(uri.Host))
                        {
                            client.Client.LingerState = new LingerOption(true, 0);
                            return;
                        }
                    }

                    string relative = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
                    string path = Path.Combine(Folder, relative.Replace('/', Path.DirectorySeparatorChar));
                    bool found = !relative.Contains("..") && File.Exists(path);
                    byte[] body = found ? File.ReadAllBytes(path) : Encoding.UTF8.GetBytes("Not Found");
                    string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\n"
                        + "Content-Type: " + (found && path.EndsWith(".json") ? "application/json" : "application/octet-stream") + "\r\n"
                        + "Content-Length: " + body.Length + "\r\n"
                        + "Connection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (method != "HEAD")
                    {
                        int half = DelayMs > 0 ? body.Length / 2 : body.Length;
                        stream.Write(body, 0, half);
                        stream.Flush();
                        Thread.Sleep(DelayMs);
                        stream.Write(body, half, body.Length - half);
                    }
                }
                catch (IOException)
                {
                    // The client went away (a cancelled download).
                }
            }
        }

        private static string ReadLine(NetworkStream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r') line.Append((char)b);
            }
            return line.ToString();
        }
    }
}
