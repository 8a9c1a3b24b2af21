// Stand-in for the ad and flag servers the game reaches by URL (not on this machine): a small HTTP
// server on 127.0.0.1 that answers GET http://host/path from the file ServerData/<host>/<path>.
// Point http_proxy at ProxyUrl to send the game's requests here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class LocalWebServer : IDisposable
{
    private readonly TcpListener m_Listener;
    private readonly string m_DataFolder;

    public string ProxyUrl { get; private set; }

    private LocalWebServer()
    {
        m_DataFolder = Path.Combine(AppContext.BaseDirectory, "ServerData");
        m_Listener = new TcpListener(IPAddress.Loopback, 0);
        m_Listener.Start();
        ProxyUrl = "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port + "/";
    }

    public static LocalWebServer Start()
    {
        LocalWebServer server = new LocalWebServer();
        Task.Run(server.AcceptLoop);
        return server;
    }

    public void Dispose()
    {
        m_Listener.Stop();
    }

    private async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await m_Listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(client));
        }
    }

    private void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                string host = null;
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                    {
                        host = line.Substring(5).Trim();
                    }
                }
                byte[] body = request.Length == 3 && request[0] == "GET" ? Find(request[1], host) : null;
                string head = body != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found";
                body = body ?? new byte[0];
                byte[] headBytes = Encoding.ASCII.GetBytes(head + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
            catch (IOException)
            {
            }
        }
    }

    // target is "http://host/path?query" (proxy form) or "/path?query" with the Host header.
    private byte[] Find(string target, string host)
    {
        Uri uri;
        if (!Uri.TryCreate(target.StartsWith("/") ? "http://" + host + target : target, UriKind.Absolute, out uri))
        {
            return null;
        }
        string file = Path.Combine(m_DataFolder, uri.Host, uri.AbsolutePath.TrimStart('/'));
        return File.Exists(file) ? File.ReadAllBytes(file) : null;
    }
}
