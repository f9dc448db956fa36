// A stand-in for the Unity engine's web requests and video player.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// A real request: file:// reads the file and http(s) goes through HttpClient. A missing file, an
    /// empty URL or a refused connection gives ConnectionError, an HTTP error status ProtocolError, and
    /// the body text is kept either way.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage request;
        public string url;
        public DownloadHandler downloadHandler;
        public Result result = Result.InProgress;
        public string error;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            request = new HttpRequestMessage(new HttpMethod(method), url);
        }

        public void SetRequestHeader(string name, string value) => request.Headers.TryAddWithoutValidation(name, value);

        public AsyncOperation SendWebRequest()
        {
            byte[] body = new byte[0];
            result = Result.Success;
            try
            {
                if (url.StartsWith("file://"))
                {
                    body = File.ReadAllBytes(new Uri(url).LocalPath);
                }
                else
                {
                    HttpResponseMessage response = client.Send(request);
                    body = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        result = Result.ProtocolError;
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            if (downloadHandler != null) downloadHandler.text = Encoding.UTF8.GetString(body);
            return new AsyncOperation();
        }

        public void Dispose() => request.Dispose();
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// The stand-in decodes no image: the texture is named after the file it came from.
    /// </summary>
    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www) => new Texture2D { name = Path.GetFileName(www.url) };
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Draws nothing; it plays its url while its object is active, as Play On Awake does.
    /// </summary>
    public class VideoPlayer : Component
    {
        public string url;
        public void Prepare() { }
    }
}
