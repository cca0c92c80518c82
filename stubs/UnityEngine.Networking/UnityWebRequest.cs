// Stand-in for UnityEngine.Networking's UnityWebRequest and DownloadHandler (Unity engine, not rebuilt): a real HTTP GET; Send's operation is done on the next frame, the answer already in.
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
            downloadHandler.m_request = new HttpGet(m_url);
            return new AsyncOperation();
        }

        public void Dispose()
        {
        }
    }
}
