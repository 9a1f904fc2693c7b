// Stand-in for Unity's Texture2D, RenderTexture and TextureFormat (engine not available here): pixel buffers on the CPU.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

    public class RenderTexture : Object
    {
        // The render target ReadPixels reads; null means the screen, which shows nothing here (black).
        public static RenderTexture active { get; set; }
        public int width { get; }
        public int height { get; }
        internal readonly Color[] pixels;
        /// <summary>
        /// The depth argument is ignored here, while Unity uses it to create a depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The textureFormat and mipChain arguments are ignored here, while Unity uses them for the
        /// storage layout and for mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; pixels = new Color[width * height];
        }

        // Copies the source rectangle of the active render target (black screen if none) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= sw || sy >= sh || dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    pixels[dy * width + dx] = rt != null ? rt.pixels[sy * sw + sx] : new Color(0f, 0f, 0f, 1f);
                }
        }

        /// <summary>
        /// Does nothing, because the pixels never leave the CPU, while Unity's Apply uploads them
        /// to the GPU.
        /// </summary>
        public void Apply() { }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }

        // A real PNG (8-bit RGBA, rows top first as image files store them).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, width); BE(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // No JPEG codec here: the screenshot is written as PNG bytes.
        public byte[] EncodeToJPG() => EncodeToPNG();

        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8]; BE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.AsSpan(4).ToArray()) crc = Crc(crc, b);
            foreach (byte b in data) crc = Crc(crc, b);
            var tail = new byte[4]; BE(tail, 0, (int)~crc);
            s.Write(head); s.Write(data); s.Write(tail);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
