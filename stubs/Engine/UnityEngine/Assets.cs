// Stand-in for Unity's assets and plain components: Sprite, Texture2D (reads a PNG/JPEG's size), Material, AudioClip, AudioSource, AudioListener, Camera, Canvas, ParticleSystem.

namespace UnityEngine
{
    public enum TextureFormat
    {
        DXT1 = 10
    }

    public class Texture : Object
    {
        internal int w;
        internal int h;

        public int width
        {
            get { return w; }
        }

        public int height
        {
            get { return h; }
        }
    }

    public sealed class Texture2D : Texture
    {
        private byte[] encoded;

        /// <summary>
        /// Only the size is kept; Unity also allocates the pixels, as RGBA32 with mipmaps for this
        /// constructor.
        /// </summary>
        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        /// <summary>
        /// The format and mip-chain arguments are ignored here; Unity creates the texture in that
        /// format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        // Takes the size from a PNG or JPEG header; false (texture unchanged) for other data.
        public bool LoadImage(byte[] data)
        {
            int width;
            int height;
            if (data == null || !ImageHeader.TryReadSize(data, out width, out height))
            {
                return false;
            }
            w = width;
            h = height;
            encoded = (byte[])data.Clone();
            return true;
        }

        // No pixels are kept: returns the image last loaded, or an empty array.
        public byte[] EncodeToJPG()
        {
            return encoded == null ? new byte[0] : (byte[])encoded.Clone();
        }
    }

    internal static class ImageHeader
    {
        internal static bool TryReadSize(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int length = (d[i + 2] << 8) | d[i + 3];
                    // Start-of-frame markers carry the size (C0-CF, except C4 DHT, C8, CC DAC).
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D tex;

        /// <summary>
        /// The rect and pivot are ignored; Unity's sprite shows only that rect of the texture,
        /// placed around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.tex = texture;
            return sprite;
        }

        public Texture2D texture
        {
            get { return tex; }
        }
    }

    public class Material : Object
    {
    }

    public sealed class AudioClip : Object
    {
        // No sound data is kept: a clip lasts 0 s.
        public float length
        {
            get { return 0f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class Camera : Behaviour
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; }
    }
}
