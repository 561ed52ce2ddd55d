// Stand-in for UnityEngine.WWW: reads file:// URLs (local files) at once; any other URL fails, as
// there is no network here. Yielding it waits until it is done.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float progress => isDone ? 1 : 0;
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                var uri = new Uri(url);
                if (!uri.IsFile) error = "Cannot connect to destination host";
                else if (!File.Exists(uri.LocalPath)) error = "404 Not Found";
                else bytes = File.ReadAllBytes(uri.LocalPath);
            }
            catch (UriFormatException) { error = "Malformed URL"; }
            isDone = true;
        }

        public void Dispose() { }

        /// <summary>URL-encodes a string, spaces as '+', as Unity's WWW.EscapeURL does.</summary>
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
