// Stand-in for UnityEngine's Texture, Texture2D and RenderTexture (Unity engine, not rebuilt): sizes and pixels are
// kept, nothing is drawn; EncodeToPNG writes a real PNG of the kept pixels, LoadImage reads a PNG's size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Textures hold a size. Texture2D also holds a colour array of width × height, made lazily and
    /// rebuilt blank whenever the size stops matching. EncodeToPNG writes an IHDR chunk, one
    /// zlib-compressed IDAT chunk of 8-bit rows, each starting with filter byte 0, and an IEND
    /// chunk. The rows are RGBA unless the format is RGB24, and each chunk ends with a table-driven
    /// CRC-32.
    /// </summary>
    public class Texture : Object
    {
        private int m_width;
        private int m_height;
        private FilterMode m_filterMode;
        private TextureWrapMode m_wrapMode;

        internal Texture()
        {
        }

        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public FilterMode filterMode
        {
            get { return m_filterMode; }
            set { m_filterMode = value; }
        }

        public TextureWrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }
    }

    public class Texture2D : Texture
    {
        private TextureFormat m_format = TextureFormat.ARGB32;
        private Color[] m_pixels;

        internal Texture2D()
        {
            width = 100;
            height = 100;
        }

        public Texture2D(int w, int h, TextureFormat f, bool mip)
        {
            width = w;
            height = h;
            m_format = f;
        }

        private Color[] Pixels
        {
            get
            {
                if (m_pixels == null || m_pixels.Length != width * height)
                {
                    m_pixels = new Color[Math.Max(0, width * height)];
                }
                return m_pixels;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            Color[] pixels = Pixels;
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
                }
            }
        }

        // Nothing is rendered, so there is nothing to read back: the pixels stay as they are.
        public void ReadPixels(Rect source, int dx, int dy)
        {
        }

        public void Apply()
        {
        }

        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            // Unity decodes the image's pixels. Here the pixel array is dropped, so later reads
            // give a blank texture of the new size.
            m_pixels = null;
            return true;
        }

        // Rows go bottom to top in a texture and top to bottom in a PNG.
        public byte[] EncodeToPNG()
        {
            bool alpha = m_format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            Color[] pixels = Pixels;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * channels];
                for (int r = 0; r < height; r++)
                {
                    int y = height - 1 - r;
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        int o = 1 + x * channels;
                        row[o] = ToByte(c.r);
                        row[o + 1] = ToByte(c.g);
                        row[o + 2] = ToByte(c.b);
                        if (alpha)
                        {
                            row[o + 3] = ToByte(c.a);
                        }
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f)
        {
            return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        }

        private static int ReadInt(byte[] b, int o)
        {
            return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3];
        }

        private static void WriteInt(byte[] b, int o, int v)
        {
            b[o] = (byte)(v >> 24);
            b[o + 1] = (byte)(v >> 16);
            b[o + 2] = (byte)(v >> 8);
            b[o + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        private static uint[] s_crcTable;

        private static uint Crc32(byte[] data, int offset, int count, uint crc)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_crcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        private static RenderTexture s_active;
        private RenderTextureFormat m_format;

        internal RenderTexture()
        {
        }

        public RenderTexture(int w, int h, int d)
        {
            width = w;
            height = h;
        }

        public static RenderTexture active
        {
            get { return s_active; }
            set { s_active = value; }
        }

        public RenderTextureFormat format
        {
            get { return m_format; }
            set { m_format = value; }
        }
    }
}
