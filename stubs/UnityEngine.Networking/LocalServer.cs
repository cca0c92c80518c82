// Stand-in for the web server the cross-promotion list and images come from (outside service, not rebuilt): serves one folder's files by name on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal static class LocalServer
    {
        private static TcpListener s_listener;

        // Starts serving folder on a free port; returns the base URL ("http://127.0.0.1:port").
        internal static string Start(string folder)
        {
            Stop();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            s_listener = listener;
            Task.Run(() => Serve(listener, folder));
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        internal static void Stop()
        {
            if (s_listener != null)
            {
                s_listener.Stop();
                s_listener = null;
            }
        }

        // One GET a connection: the file named by the path's last segment, or 404.
        private static void Serve(TcpListener listener, string folder)
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string path = reader.ReadLine().Split(' ')[1];
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        string file = Path.Combine(folder, Path.GetFileName(path));
                        bool found = File.Exists(file);
                        byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
                        Console.WriteLine("[server] GET " + path + (found ? " 200" : " 404"));
                        byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
                            + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
