// Stands in for Unity's rendering side: Animation, Camera, SpriteRenderer, Material, Texture2D and
// Sprite. The renderer is not rebuilt: the screen is blank, and each part keeps what was set on it.
// Texture2D encodes and decodes its images for real with SkiaSharp.
using System.Collections.Generic;
using SkiaSharp;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return Host.Objects.Find(o => o.GetComponent<Camera>() != null)?.GetComponent<Camera>(); }
        }
    }

    public class SpriteRenderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        // The plain sprite material has one texture property, _MainTex; another name sets nothing.
        public void SetTextureOffset(string name, Vector2 value)
        {
            if (name == "_MainTex")
            {
                offsets[name] = value;
            }
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        private SKBitmap bitmap;

        public int width
        {
            get { return bitmap.Width; }
        }

        public int height
        {
            get { return bitmap.Height; }
        }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = true)
        {
            bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.Black);
        }

        // The stand-in screen is blank: the texture keeps its black pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            return bitmap.Encode(SKEncodedImageFormat.Jpeg, 75).ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            using (SKCodec codec = SKCodec.Create(new SKMemoryStream(data)))
            {
                if (codec == null)
                {
                    return false;
                }
                bitmap.Dispose();
                bitmap = SKBitmap.Decode(codec);
                return true;
            }
        }

        internal override void Remove()
        {
            bitmap.Dispose();
            base.Remove();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
