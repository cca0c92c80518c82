// Stand-in for Unity's coroutine handles and yield instructions (Unity engine, not rebuilt): Coroutine, WaitFor*, AsyncOperation, ResourceRequest.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
        internal bool m_done;
        internal Engine.Wait m_wait;
        internal int m_frame;
        internal bool m_yieldedAtEndOfFrame;
        internal double m_until;
        internal AsyncOperation m_operation;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_seconds;

        public WaitForSecondsRealtime(float time)
        {
            m_seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame
    {
        public WaitForEndOfFrame()
        {
        }
    }

    // Done on the frame after the one it was made in.
    public class AsyncOperation
    {
        internal int m_doneFrame = Engine.s_frameCount + 1;

        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return Engine.s_frameCount >= m_doneFrame; }
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        internal ResourceRequest()
        {
        }

        public Object asset
        {
            get { return m_asset; }
        }
    }
}
