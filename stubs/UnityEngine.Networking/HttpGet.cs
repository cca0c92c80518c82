// Stand-in helper for Unity's web requests (UnityEngine.Networking, not rebuilt): one real HTTP GET, done before the call returns (a request takes no simulated time); the hosts the host names go to 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal class HttpGet
    {
        private static readonly HttpClient s_client = new HttpClient();

        // Host name -> the local base URL ("http://127.0.0.1:port") that stands in for it.
        internal static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();

        private readonly Task m_task;
        private byte[] m_data;
        private string m_error;

        internal HttpGet(string url)
        {
            Uri uri = new Uri(url);
            string local;
            url = Hosts.TryGetValue(uri.Host, out local) ? local + uri.PathAndQuery : url;
            m_task = Task.Run(() => Run(url));
            m_task.Wait();
        }

        internal bool isDone
        {
            get { return m_task.IsCompleted; }
        }

        // Body bytes (also of an HTTP error answer); null after a network error.
        internal byte[] data
        {
            get { return m_data; }
        }

        // Null on success, "404 Not Found" style on an HTTP error, the failure's message on a network error.
        internal string error
        {
            get { return m_error; }
        }

        private async Task Run(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.GetAsync(url))
                {
                    m_data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }
    }
}
