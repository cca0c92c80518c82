// Stand-in for uGUI's Text (UnityEngine.UI, not rebuilt): nothing is drawn; the string and its settings are kept (the host's `screen` prints them).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_text = string.Empty;
        [SerializeField] private int m_fontSize = 14;
        [SerializeField] private int m_resizeTextMinSize = 10;
        [SerializeField] private int m_resizeTextMaxSize = 40;
        [SerializeField] private TextAnchor m_alignment;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public int resizeTextMinSize
        {
            get { return m_resizeTextMinSize; }
            set { m_resizeTextMinSize = value; }
        }

        public int resizeTextMaxSize
        {
            get { return m_resizeTextMaxSize; }
            set { m_resizeTextMaxSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_alignment; }
            set { m_alignment = value; }
        }
    }
}
