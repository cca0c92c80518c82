// Stand-in for uGUI's Graphic and MaskableGraphic (UnityEngine.UI, not rebuilt): nothing is drawn; colour and raycast flag are kept.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_color = Color.white;
        [SerializeField] private bool m_raycastTarget = true;

        public virtual Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_raycastTarget; }
            set { m_raycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
