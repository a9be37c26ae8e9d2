// Stand-in for Unity's WWW: reads a file:// URL or a plain path at once; other URLs give an error (there is no network).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            try
            {
                bool isUri = Uri.TryCreate(url, UriKind.Absolute, out var uri);
                if (isUri && !uri.IsFile)
                    error = "Cannot connect to destination host";
                else
                    bytes = File.ReadAllBytes(isUri ? uri.LocalPath : url);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                error = e.Message;
            }
            bytes ??= new byte[0];
        }

        /// <summary>
        /// Dispose releases nothing in this stub, whereas Unity's WWW disposes the web request it
        /// wraps.
        /// </summary>
        public void Dispose() { }

        public byte[] bytes { get; }
        public string error { get; }
        public override bool keepWaiting => false;

        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }
    }
}
