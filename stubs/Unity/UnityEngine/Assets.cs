// Stand-in for UnityEngine's Texture2D, Sprite and GUISkin assets, written for this project.
// Images are decoded with StbImageSharp; only their size is kept.
using System;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        readonly int m_Width, m_Height;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width => m_Width;
        public int height => m_Height;

        /// <summary>The image in the bytes (PNG, JPEG, ...) as a texture of its size, or null when they are no image.</summary>
        internal static Texture2D Decode(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return null;
            try
            {
                ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class Sprite : Object
    {
        Rect m_Rect;

        public Rect rect => m_Rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (ReferenceEquals(texture, null)) throw new ArgumentNullException(nameof(texture));
            return new Sprite { m_Rect = rect, name = texture.name };
        }
    }

    public class GUISkin : Object
    {
    }
}
