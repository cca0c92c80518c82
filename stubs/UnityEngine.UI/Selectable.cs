// Stand-in for uGUI's Selectable, Button and Toggle (UnityEngine.UI, not rebuilt): no input reaches them; their state is kept.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_interactable = true;

        public bool interactable
        {
            get { return m_interactable; }
            set { m_interactable = value; }
        }
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool m_isOn;

        public bool isOn
        {
            get { return m_isOn; }
            set { m_isOn = value; }
        }
    }
}
