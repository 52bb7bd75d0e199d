// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and WWW, reading local files (file:// URLs or plain paths) (Unity cannot be had here).
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] _data;

        public string text => _data == null ? null : Encoding.UTF8.GetString(_data);

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandler();
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        /// <summary>
        /// In Unity the request runs in the background and its operation finishes on a later frame;
        /// here the file is read at once, and the operation comes back already done, with Success
        /// or ConnectionError.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            (byte[] data, string err) = LocalFile.Read(url);
            downloadHandler._data = data ?? Array.Empty<byte>();
            error = err;
            result = err == null ? Result.Success : Result.ConnectionError;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }

        public void Dispose()
        {
        }
    }

    internal static class LocalFile
    {
        public static (byte[] data, string error) Read(string url)
        {
            string path = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(url.Substring(7));
                if (path.StartsWith("//")) path = path.Substring(1);
            }
            else if (url.Contains("://")) return (null, "Cannot connect to destination host");
            try
            {
                return (File.ReadAllBytes(path), null);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return (null, "Cannot connect to destination host");
            }
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            (bytes, error) = LocalFile.Read(url);
        }

        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => !isDone;

        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);

        public void Dispose()
        {
        }
    }
}
