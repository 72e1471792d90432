// Plain stand-in for the Unity engine, which is not on these machines: only the members that the
// project's scripts and its example call. No renderer: a camera renders its background colour.
using System;
using System.Collections;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        OSXEditor,
        LinuxEditor,
        Android
    }

    public enum TextureFormat
    {
        RGB24
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

        public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;

        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public class Object
    {
        /// <summary>
        /// Frees a texture's pixels; other objects hold nothing to free.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Texture texture)
            {
                texture.pixels = null;
            }
        }
    }

    public class MonoBehaviour : Object
    {
        /// <summary>
        /// Runs the coroutine to its end at once: a yielded null stands for the next frame, and a
        /// yielded IEnumerator is run in place.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested)
                {
                    StartCoroutine(nested);
                }
            }
        }
    }

    /// <summary>
    /// Pixels are RGB bytes, row after row.
    /// </summary>
    public class Texture : Object
    {
        internal byte[] pixels;

        public int width { get; protected set; }

        public int height { get; protected set; }

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
        }

        /// <summary>
        /// Copies the source rect of RenderTexture.active to destX, destY of this texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int rowBytes = (int)source.width * 3;
            for (int row = 0; row < (int)source.height; row++)
            {
                Array.Copy(from.pixels, (((int)source.y + row) * from.width + (int)source.x) * 3,
                    pixels, ((destY + row) * width + destX) * 3, rowBytes);
            }
        }

        public byte[] GetRawTextureData()
        {
            return (byte[])pixels.Clone();
        }

        public byte[] EncodeToPNG()
        {
            return Encode((writer, stream) => writer.WritePng(pixels, width, height,
                StbImageWriteSharp.ColorComponents.RedGreenBlue, stream));
        }

        /// <summary>
        /// Quality 75, as Unity's default.
        /// </summary>
        public byte[] EncodeToJPG()
        {
            return Encode((writer, stream) => writer.WriteJpg(pixels, width, height,
                StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75));
        }

        private static byte[] Encode(Action<StbImageWriteSharp.ImageWriter, MemoryStream> write)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                write(new StbImageWriteSharp.ImageWriter(), stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Takes a PNG or JPEG image and its size; other bytes leave the texture as it was.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            bool png = data.Length > 3 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            bool jpg = data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8;
            if (!png && !jpg)
            {
                return false;
            }

            try
            {
                ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlue);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                // A damaged PNG or JPEG.
                return false;
            }
        }
    }

    public class Camera
    {
        public RenderTexture targetTexture { get; set; }

        public Color backgroundColor { get; set; }

        /// <summary>
        /// Renders an empty scene: the target texture is filled with the background colour.
        /// </summary>
        public void Render()
        {
            if (targetTexture == null)
            {
                return;
            }

            byte[] rgb = { ToByte(backgroundColor.r), ToByte(backgroundColor.g), ToByte(backgroundColor.b) };
            for (int i = 0; i < targetTexture.pixels.Length; i++)
            {
                targetTexture.pixels[i] = rgb[i % 3];
            }
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    /// <summary>
    /// Unity's bridge to Java on an Android device, which these machines lack.
    /// </summary>
    public class AndroidJavaObject
    {
        internal static UnityException NotAvailable()
        {
            return new UnityException("Android Java is not available on this machine.");
        }

        public void CallStatic(string methodName, params object[] args) => throw NotAvailable();

        public T CallStatic<T>(string methodName, params object[] args) => throw NotAvailable();

        public T GetStatic<T>(string fieldName) => throw NotAvailable();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw NotAvailable();
    }
}
