// Stand-in for UnityEngine.Networking, not Unity's code: a request reads a file:// URL or a plain
// path from disk (its query left off) and an http(s) URL for real, and is done when sent. An asset
// bundle is in the stand-in's own plain format: a text file naming the assets it holds, one a line.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] data;

        public string text => Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        public override bool keepWaiting => false;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient Http = new();
        readonly string _url;

        UnityWebRequest(string url) => _url = url;

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new();

        public static UnityWebRequest Get(string uri) => new(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var uri = new Uri(_url);
                downloadHandler.data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : Http.GetByteArrayAsync(uri).Result;
                result = Result.Success;
            }
            catch (Exception e)
            {
                var cause = e.InnerException ?? e;
                result = cause is HttpRequestException { StatusCode: not null } ? Result.ProtocolError : Result.ConnectionError;
                error = cause.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => UnityWebRequest.Get(uri);
    }

    public static class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www) => new()
        {
            assets = www.downloadHandler.text.Split('\n', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
        };
    }
}
