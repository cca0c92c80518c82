// Stand-in for FMOD Studio's EventInstance (FMOD, not rebuilt): a handle to shared state (started, parameters); no sound.
using System.Collections.Generic;
using FMOD;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    internal sealed class EventState
    {
        internal string Path;
        internal bool Playing;
        internal int StartCount;
        internal STOP_MODE LastStopMode;
        internal readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
    }

    public struct EventInstance
    {
        private EventState m_state;

        internal EventInstance(EventState state)
        {
            m_state = state;
        }

        internal string Path
        {
            get { return m_state == null ? null : m_state.Path; }
        }

        internal bool IsPlaying
        {
            get { return m_state != null && m_state.Playing; }
        }

        internal int StartCount
        {
            get { return m_state == null ? 0 : m_state.StartCount; }
        }

        internal float GetParameter(string name)
        {
            float value;
            return m_state != null && m_state.Parameters.TryGetValue(name, out value) ? value : 0f;
        }

        public bool isValid()
        {
            return m_state != null;
        }

        public RESULT start()
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_state.Playing = true;
            m_state.StartCount++;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_state.Playing = false;
            m_state.LastStopMode = mode;
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_state.Parameters[name] = value;
            return RESULT.OK;
        }
    }
}
