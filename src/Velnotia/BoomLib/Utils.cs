using System.IO;
using UnityEngine;

namespace Velnotia.BoomLib
{
    public static class Utils
    {
        /// <summary>
        /// Sprite over the whole image in the file, named after the file; null when the file is
        /// missing or is not an image.
        /// </summary>
        public static Sprite GetSprite(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            var texture = new Texture2D(2, 2);
            if (!texture.LoadImage(File.ReadAllBytes(path)))
            {
                return null;
            }

            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = Path.GetFileNameWithoutExtension(path);
            return sprite;
        }
    }
}
