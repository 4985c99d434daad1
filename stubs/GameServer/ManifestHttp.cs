// Stands in for the game's server: the manifest over HTTP. The client asks for its fixed manifest
// URL; with http_proxy pointing here the request line carries the absolute URI
// ("GET http://host/manifests/dk_manifest HTTP/1.1"), asked directly it carries the path alone.
// Both are answered by path; anything else (bundles) is 404, which the client treats as absent.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Start binds one listener, on the parsed host address or else IPv4 loopback, and an accept
    /// thread hands each client to a pool thread. Serve reads the request line, skips the headers
    /// up to the blank line, and answers a GET whose path ends in /dk_manifest with the stored
    /// manifest JSON, its connectionUrls replaced by the host setting. Each connection is closed
    /// after that one reply.
    /// </summary>
    class ManifestHttp
    {
        readonly Settings m_settings;
        readonly GameDataSet m_data;
        TcpListener m_listener;

        public ManifestHttp(Settings settings, GameDataSet data)
        {
            m_settings = settings;
            m_data = data;
        }

        public void Start()
        {
            IPAddress own;
            m_listener = new TcpListener(IPAddress.TryParse(m_settings.Host, out own) ? own : IPAddress.Loopback, m_settings.HttpPort);
            m_listener.Start();
            Thread t = new Thread(AcceptLoop) { IsBackground = true, Name = "http" };
            t.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = m_listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string requestLine = ReadLine(stream);
                    while (ReadLine(stream).Length > 0) { }   // headers are not needed

                    string[] parts = requestLine.Split(' ');
                    string target = parts.Length > 1 ? parts[1] : "/";
                    string path = target;
                    Uri absolute;
                    if (Uri.TryCreate(target, UriKind.Absolute, out absolute) && absolute.Scheme.StartsWith("http"))
                        path = absolute.AbsolutePath;

                    byte[] body = null;
                    if (parts[0] == "GET" && path.TrimEnd('/').EndsWith("/dk_manifest"))
                    {
                        // The client dials the manifest's connection urls: they name the host setting's address.
                        Newtonsoft.Json.Linq.JObject manifest = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(m_data.ManifestBytes));
                        manifest["connectionUrls"] = new Newtonsoft.Json.Linq.JArray(m_settings.Host);
                        body = Encoding.UTF8.GetBytes(manifest.ToString());
                    }
                    if (m_settings.Log)
                        Console.WriteLine("http {0} {1} -> {2}", parts[0], target, body != null ? "200" : "404");

                    string head = body != null
                        ? "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"
                        : "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (body != null)
                        stream.Write(body, 0, body.Length);
                    stream.Flush();
                }
                catch (IOException) { }
                catch (Exception e)
                {
                    if (m_settings.Log)
                        Console.WriteLine("http request ended by error: {0}", e.Message);
                }
            }
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                    sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
