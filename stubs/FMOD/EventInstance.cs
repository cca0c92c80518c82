// Stand-in for FMOD Studio's EventInstance (FMOD, not rebuilt): a handle, valid once created; no sound.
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
    }

    public struct EventInstance
    {
        private EventState m_state;

        internal EventInstance(EventState state)
        {
            m_state = state;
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
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            return RESULT.OK;
        }
    }
}
