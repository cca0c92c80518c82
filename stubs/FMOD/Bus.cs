// Stand-in for FMOD Studio's Bus (FMOD, not rebuilt): a handle to shared state that keeps its mute flag; no sound.
using FMOD;

namespace FMOD.Studio
{
    internal sealed class BusState
    {
        internal bool Muted;
    }

    public struct Bus
    {
        private BusState m_state;

        internal Bus(BusState state)
        {
            m_state = state;
        }

        internal bool Muted
        {
            get { return m_state != null && m_state.Muted; }
        }

        public bool isValid()
        {
            return m_state != null;
        }

        public RESULT setMute(bool mute)
        {
            if (m_state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_state.Muted = mute;
            return RESULT.OK;
        }
    }
}
