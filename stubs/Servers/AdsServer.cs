// Stands in for the ad settings server: plain HTTP on 127.0.0.1 serving the files of one folder (the version file and
// the settings JSON of stubs/Servers/ads/, copied to the output's ads/). Each request is logged.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class AdsServer : IDisposable
{
    readonly TcpListener listener;
    readonly string folder;

    public AdsServer(string folder, int port)
    {
        this.folder = folder;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "AdsServer" }.Start();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    void Serve()
    {
        try { while (true) { var c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Answer(c)); } }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    void Answer(TcpClient client)
    {
        try
        {
            using (client)
            using (var s = client.GetStream())
            {
                var reader = new StreamReader(s, Encoding.ASCII);
                var request = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                var parts = request.Split(' ');
                var file = parts.Length > 1 ? Path.Combine(folder, Path.GetFileName(Uri.UnescapeDataString(parts[1]))) : folder;
                bool found = File.Exists(file);
                var body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not Found");
                var head = Encoding.ASCII.GetBytes((found ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found") +
                    "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                s.Write(head, 0, head.Length);
                s.Write(body, 0, body.Length);
                Console.WriteLine("[AdsServer] " + request + " -> " + (found ? 200 : 404));
            }
        }
        catch (IOException) { }
    }

    public void Dispose() => listener.Stop();
}
