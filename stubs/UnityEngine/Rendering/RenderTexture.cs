// Stand-in for UnityEngine.RenderTexture: an off-screen target with its size and pixels (blank, as
// nothing is drawn); active is where Texture2D.ReadPixels reads from.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public int depth;
        internal Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            widthInternal = width;
            heightInternal = height;
            this.depth = depth;
            pixels = new Color[width * height];
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }
}
