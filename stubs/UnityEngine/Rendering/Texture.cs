// Stand-in for UnityEngine.Texture: the base of textures, with its size.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int widthInternal;
        protected int heightInternal;

        public virtual int width
        {
            get { return widthInternal; }
            set { widthInternal = value; }
        }

        public virtual int height
        {
            get { return heightInternal; }
            set { heightInternal = value; }
        }
    }
}
