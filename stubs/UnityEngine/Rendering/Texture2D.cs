// Stand-in for UnityEngine.Texture2D: a texture holding its pixels in memory. ReadPixels copies from
// RenderTexture.active (blank, as nothing is drawn); LoadImage takes a PNG's size from its header.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private Color[] pixels;

        public TextureFormat format;
        public bool mipChain;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            widthInternal = width;
            heightInternal = height;
            format = textureFormat;
            this.mipChain = mipChain;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Out-of-range coordinates are dropped here; Unity clamps or repeats them by the
            // texture's wrap mode.
            if (x < 0 || y < 0 || x >= widthInternal || y >= heightInternal) return;
            pixels[y * widthInternal + x] = color;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    Color c = Color.clear;
                    if (from != null)
                    {
                        int fx = sx + x;
                        int fy = sy + y;
                        if (fx >= 0 && fy >= 0 && fx < from.width && fy < from.height)
                        {
                            c = from.pixels[fy * from.width + fx];
                        }
                    }
                    SetPixel(destX + x, destY + y, c);
                }
            }
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public bool Resize(int width, int height)
        {
            widthInternal = width;
            heightInternal = height;
            pixels = new Color[width * height];
            return true;
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            // A PNG names its size in the IHDR chunk: bytes 16..23, big-endian.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                Resize(w, h);
            }
            // Any non-empty data returns true here, the pixels stay blank and only a PNG's size is
            // read; Unity decodes PNG or JPG pixels and returns false on data it cannot decode.
            return true;
        }
    }
}
