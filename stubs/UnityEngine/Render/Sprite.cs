// Stand-in for UnityEngine's Sprite (Unity engine, not rebuilt): a texture and its pixels-per-unit; a blank sprite is a
// blank 100x100 texture at 100 pixels per unit (one unit square).
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_texture;
        private float m_pixelsPerUnit = 100f;

        internal Sprite()
        {
        }

        public Texture2D texture
        {
            get
            {
                if ((object)m_texture == null)
                {
                    m_texture = new Texture2D();
                }
                return m_texture;
            }
        }

        public float pixelsPerUnit
        {
            get { return m_pixelsPerUnit; }
        }

        // Size in world units.
        internal Vector2 Size
        {
            get { return new Vector2(texture.width / m_pixelsPerUnit, texture.height / m_pixelsPerUnit); }
        }
    }
}
