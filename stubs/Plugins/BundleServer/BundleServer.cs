// Stand-in for the downloadable-location servers (AssetBundleManager's primary server and its mirror, two
// host names in the game's code): a small HTTP server on 127.0.0.1 that serves both hosts' files from one
// local folder, by path (https://<host>/bundles/list.json -> <folder>/bundles/list.json). It answers as an
// HTTP proxy sees the game's requests: a CONNECT tunnel to the named host, in which it speaks TLS with a
// certificate for that host issued by its own authority (Certificate, which the host program trusts), or a
// plain request with an absolute URI; the standard proxy setting (https_proxy / HTTPS_PROXY = ProxyUrl, read
// by .NET's HttpClient, WebRequest and WebClient) sends them here. GET and HEAD; a missing file answers 404. A host in FailingHosts is unreachable: its requests get the
// connection closed without an answer. With DelayMs set, a GET's body is sent in two halves DelayMs apart (a
// slow line, so a download can be watched and cancelled). Only example/ and tests/ use it; Requests records
// what was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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
        private readonly Dictionary<string, X509Certificate2> hostCertificates = new Dictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);

        public string Folder { get; private set; }

        public int DelayMs;

        // The authority that issues the hosts' certificates; made anew for each server.
        public X509Certificate2 Certificate { get; private set; }

        // Port 0 takes a free one.
        public BundleServer(string folder, int port = 0)
        {
            Folder = folder;
            var request = new CertificateRequest("CN=Bundle server stand-in", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
            Certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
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
                    Stream stream = client.GetStream();
                    string[] requestLine = ReadLine(stream).Split(' ');
                    string scheme = "http";
                    if (requestLine[0] == "CONNECT")
                    {
                        while (ReadLine(stream).Length > 0)
                        {
                        }
                        byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        stream.Write(established, 0, established.Length);
                        var tls = new SslStream(stream);
                        tls.AuthenticateAsServer(HostCertificate(requestLine[1].Split(':')[0]));
                        stream = tls;
                        scheme = "https";
                        requestLine = ReadLine(stream).Split(' ');
                    }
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
                    if (requestLine[1].StartsWith("/") || !Uri.TryCreate(requestLine[1], UriKind.Absolute, out uri))
                    {
                        uri = new Uri(scheme + "://" + hostHeader + requestLine[1]);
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

        // A certificate for host, issued by Certificate.
        private X509Certificate2 HostCertificate(string host)
        {
            lock (gate)
            {
                X509Certificate2 certificate;
                if (!hostCertificates.TryGetValue(host, out certificate))
                {
                    ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
                    var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
                    var names = new SubjectAlternativeNameBuilder();
                    names.AddDnsName(host);
                    request.CertificateExtensions.Add(names.Build());
                    byte[] serial = Guid.NewGuid().ToByteArray();
                    X509Certificate2 issued = request.Create(Certificate, Certificate.NotBefore, Certificate.NotAfter, serial).CopyWithPrivateKey(key);
                    certificate = X509CertificateLoader.LoadPkcs12(issued.Export(X509ContentType.Pkcs12), null);
                    hostCertificates.Add(host, certificate);
                }
                return certificate;
            }
        }

        private static string ReadLine(Stream stream)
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
