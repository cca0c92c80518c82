// Stand-in for UnityEngine.WWW (Unity engine, not rebuilt): a real HTTP GET; a coroutine that yields it waits until it is done.
using System.Collections;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        private readonly HttpGet m_request;

        public WWW(string url)
        {
            m_request = new HttpGet(url);
        }

        public string error
        {
            get { return m_request.isDone ? m_request.error : null; }
        }

        public string text
        {
            get
            {
                if (!m_request.isDone || m_request.data == null)
                {
                    return string.Empty;
                }
                return Encoding.UTF8.GetString(m_request.data);
            }
        }

        // Yielded in a coroutine it waits, as Unity's CustomYieldInstruction does, while the request runs.
        object IEnumerator.Current
        {
            get { return null; }
        }

        bool IEnumerator.MoveNext()
        {
            return !m_request.isDone;
        }

        void IEnumerator.Reset()
        {
        }
    }
}
