// Stand-in for UnityEngine's Renderer, SpriteRenderer, LineRenderer, TrailRenderer and ParticleSystemRenderer (Unity
// engine, not rebuilt): they keep what is set on them; bounds follow the transform and the sprite's size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers keep what is set on them. The property block is copied in and out, never shared.
    /// Bounds size the sprite, or zero for other renderers, by the lossy scale, centred on the
    /// transform's position with zero depth.
    /// </summary>
    public abstract class Renderer : Component
    {
        private bool m_enabled = true;
        private Material m_material;
        private string m_sortingLayerName = "Default";
        private MaterialPropertyBlock m_propertyBlock = new MaterialPropertyBlock();

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Unity's getter makes this renderer its own copy of the material. Here it only returns
        /// the last value set, which is null until one is set.
        /// </summary>
        public Material material
        {
            get { return m_material; }
            set { m_material = value; }
        }

        public string sortingLayerName
        {
            get { return m_sortingLayerName; }
            set { m_sortingLayerName = value; }
        }

        // Size in the object's own space, before the transform's scale.
        internal virtual Vector2 LocalSize
        {
            get { return Vector2.zero; }
        }

        /// <summary>
        /// Unity also accounts for rotation and the sprite's pivot, and this stub ignores both.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector2 size = LocalSize;
                Vector3 s = t.lossyScale;
                return new Bounds(t.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock p)
        {
            p.CopyFrom(m_propertyBlock);
        }

        public void SetPropertyBlock(MaterialPropertyBlock p)
        {
            m_propertyBlock.CopyFrom(p);
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite m_sprite;
        private Color m_color = new Color(1f, 1f, 1f, 1f);
        private SpriteMaskInteraction m_maskInteraction;

        internal SpriteRenderer()
        {
        }

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public SpriteMaskInteraction maskInteraction
        {
            get { return m_maskInteraction; }
            set { m_maskInteraction = value; }
        }

        internal override Vector2 LocalSize
        {
            get { return m_sprite == null ? Vector2.zero : m_sprite.Size; }
        }
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> m_positions = new List<Vector3>();

        internal LineRenderer()
        {
        }

        public int positionCount
        {
            get { return m_positions.Count; }
            set
            {
                while (m_positions.Count > value)
                {
                    m_positions.RemoveAt(m_positions.Count - 1);
                }
                while (m_positions.Count < value)
                {
                    m_positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPosition(int i, Vector3 p)
        {
            m_positions[i] = p;
        }

        public void SetPositions(Vector3[] p)
        {
            for (int i = 0; i < p.Length && i < m_positions.Count; i++)
            {
                m_positions[i] = p[i];
            }
        }

        public int GetPositions(Vector3[] p)
        {
            int n = Math.Min(p.Length, m_positions.Count);
            for (int i = 0; i < n; i++)
            {
                p[i] = m_positions[i];
            }
            return n;
        }
    }

    public class TrailRenderer : Renderer
    {
        internal TrailRenderer()
        {
        }

        public void Clear()
        {
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        private MotionVectorGenerationMode m_motionVectorGenerationMode;

        internal ParticleSystemRenderer()
        {
        }

        public MotionVectorGenerationMode motionVectorGenerationMode
        {
            get { return m_motionVectorGenerationMode; }
            set { m_motionVectorGenerationMode = value; }
        }
    }
}
