// Stand-in for Unity's textures: pixel storage in memory; PNG/JPG decoding with StbImageSharp, PNG writing with StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Textures keep their colours in a managed array with row 0 at the bottom. The format and
    /// mipChain arguments are ignored, and Apply does nothing, because in this stub, unlike Unity,
    /// nothing is uploaded to a GPU.
    /// </summary>
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        /// <summary>Coordinates outside the texture repeat, as in Unity's default wrap mode.</summary>
        int Index(int x, int y)
        {
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return y * width + x;
        }

        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            SetPixels(x, y, blockWidth, blockHeight, Array.ConvertAll(colors, c => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f)));
        }

        public void Apply() { }

        internal bool Load(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Width <= 0 || image.Height <= 0)
                return false;
            Resize(image.Width, image.Height);
            // Image rows run top-down; Unity's row 0 is the bottom one.
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int k = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(image.Data[k] / 255f, image.Data[k + 1] / 255f, image.Data[k + 2] / 255f, image.Data[k + 3] / 255f);
                }
            return true;
        }
    }

    public static class ImageConversion
    {
        /// <summary>Decodes PNG or JPG data into the texture, resizing it; false when the data is no image.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            // markNonReadable is ignored here, while in Unity true drops the readable pixel copy
            // after loading.
            return data != null && data.Length > 0 && tex.Load(data);
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is rendered, so the shot is an opaque black PNG of the screen size.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            var rgba = new byte[w * h * 4];
            for (int i = 3; i < rgba.Length; i += 4)
                rgba[i] = 255;
            // The file is written at once here, whereas Unity writes it after the current frame
            // has rendered.
            using var file = File.Create(filename);
            new StbImageWriteSharp.ImageWriter().WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
        }
    }
}
