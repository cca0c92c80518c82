// Stand-in for uGUI's InputField (UnityEngine.UI, not rebuilt): no typing reaches it, so onValueChanged never fires.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private OnChangeEvent m_onValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }
    }
}
