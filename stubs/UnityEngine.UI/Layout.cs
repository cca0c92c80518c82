// Stand-in for uGUI's layout parts (UnityEngine.UI, not rebuilt): ContentSizeFitter, VerticalLayoutGroup, LayoutRebuilder; no layout is computed.
namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode
        {
            Unconstrained
        }

        [SerializeField] private FitMode m_horizontalFit;

        public FitMode horizontalFit
        {
            get { return m_horizontalFit; }
            set { m_horizontalFit = value; }
        }

        public virtual void SetLayoutHorizontal()
        {
        }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform r)
        {
        }
    }
}
