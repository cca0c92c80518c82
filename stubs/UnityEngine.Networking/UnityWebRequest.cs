// Stand-in for UnityEngine.Networking's UnityWebRequest and DownloadHandler (Unity engine, not rebuilt): a real HTTP GET; Send's operation is done when the answer is in.
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal HttpGet m_request;

        internal DownloadHandler()
        {
        }

        public byte[] data
        {
            get { return m_request != null && m_request.isDone ? m_request.data : null; }
        }
    }

    public class UnityWebRequest
    {
        private readonly string m_url;

        internal UnityWebRequest(string url)
        {
            m_url = url;
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public AsyncOperation Send()
        {
            HttpGet request = new HttpGet(m_url);
            downloadHandler.m_request = request;
            return new WebRequestOperation(request.task);
        }

        // Stays not done (AsyncOperation's done frame out of reach) until the request task ends.
        private sealed class WebRequestOperation : AsyncOperation
        {
            internal WebRequestOperation(Task request)
            {
                m_doneFrame = int.MaxValue;
                request.ContinueWith(t => Volatile.Write(ref m_doneFrame, int.MinValue));
            }
        }
    }
}
