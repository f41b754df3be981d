// Stand-in for UnityEngine.Networking over HttpClient. The setting UNITY_HOST_MAP maps a host the
// code names to an address on this machine ("bundles.example=127.0.0.1:8765"); such a host is asked
// over plain http.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] Data;
        internal virtual void Complete(byte[] data) { Data = data; }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string _path;
        public DownloadHandlerFile(string path) { _path = path; }
        public bool removeFileOnAbort { get; set; }

        internal override void Complete(byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllBytes(_path, data);
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public static AssetBundle GetContent(UnityWebRequest www) => www.downloadHandler?.Data == null ? null : AssetBundle.FromBytes(www.downloadHandler.Data, www.url);
    }

    public static class UnityWebRequestAssetBundle
    {
        /// <summary>
        /// version and crc are ignored here, while Unity uses the version for its bundle cache and
        /// checks the download against the crc.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) =>
            new UnityWebRequest { url = uri, method = UnityWebRequest.kHttpVerbGET, downloadHandler = new DownloadHandlerAssetBundle() };
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal volatile float Fraction;
        internal override float Progress => Fraction;
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        /// <summary>
        /// Every request gives up after 30 seconds and then reports "Request timeout"; Unity's
        /// UnityWebRequest has no timeout unless its timeout property is set.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static int _busy;
        internal static int Busy => _busy;

        public string url { get; set; }
        /// <summary>
        /// Fetch always sends GET whatever this holds, unlike Unity, which sends the verb set here.
        /// </summary>
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Interlocked.Increment(ref _busy);
            Task.Run(() => Fetch(op));
            return op;
        }

        internal static Uri Map(string address)
        {
            var uri = new Uri(address);
            string entry = Settings.Get("UNITY_HOST_MAP", "").Split(',').FirstOrDefault(e => e.Split('=')[0].Trim() == uri.Host);
            return entry == null ? uri : new Uri("http://" + entry.Split('=')[1].Trim() + uri.PathAndQuery);
        }

        async Task Fetch(UnityWebRequestAsyncOperation op)
        {
            try
            {
                using HttpResponseMessage response = await Client.GetAsync(Map(url), HttpCompletionOption.ResponseHeadersRead);
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    return;
                }
                long total = response.Content.Headers.ContentLength ?? 0;
                using Stream stream = await response.Content.ReadAsStreamAsync();
                var data = new MemoryStream();
                byte[] buffer = new byte[16384];
                int read;
                while ((read = await stream.ReadAsync(buffer)) > 0)
                {
                    data.Write(buffer, 0, read);
                    // Below 0.99 while reading: as in the engine, 0.99 and up means the handler holds the data.
                    if (total > 0) op.Fraction = Math.Min(0.98f, (float)data.Length / total);
                }
                downloadHandler?.Complete(data.ToArray());
                op.Fraction = 1f;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            finally
            {
                op.Finish();
                Interlocked.Decrement(ref _busy);
            }
        }

        public void Dispose() { }
    }
}
