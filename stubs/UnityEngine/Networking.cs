// Stand-in for Unity's web requests (UnityWebRequest, WWW, DownloadHandlerTexture) and SceneManager.
// Requests are real HTTP through HttpClient, sent whatever host the URL names to the server that the setting
// GAME_SERVER names (e.g. http://127.0.0.1:22930), with the URL's path; with the setting unset a request fails
// with an error. A request completes when it is sent, and the coroutine that waits on it resumes next frame.
using System;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// This stub's progress is only ever 0 or 1, while Unity's moves through values in between
        /// as the operation advances.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    /// <summary>Sends requests to the GAME_SERVER setting, keeping the URL's path and query.</summary>
    public static class WebRequests
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        /// <summary>The setting; the host may set it in code instead of the environment.</summary>
        public static string Server = Environment.GetEnvironmentVariable("GAME_SERVER");

        internal static (long code, byte[] body, string error) Send(string method, string url, byte[] body, string contentType)
        {
            if (string.IsNullOrEmpty(Server)) return (0, null, "Cannot connect to destination host");
            try
            {
                var uri = new Uri(url);
                var target = new Uri(new Uri(Server.TrimEnd('/') + "/"), uri.PathAndQuery.TrimStart('/'));
                var req = new HttpRequestMessage(new HttpMethod(method), target);
                if (body != null)
                {
                    req.Content = new ByteArrayContent(body);
                    if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (var resp = client.Send(req))
                    return ((long)resp.StatusCode, resp.Content.ReadAsByteArrayAsync().Result, null);
            }
            catch (Exception e) { return (0, null, "Cannot connect to destination host: " + e.Message); }
        }
    }

    public class WWW : YieldInstruction, IDisposable
    {
        public string url { get; }
        public string error { get; }
        public byte[] bytes { get; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// This stub's isDone is fixed at true, whereas Unity's WWW reports false until the
        /// download has finished.
        /// </summary>
        public bool isDone { get { return true; } }
        public WWW(string url)
        {
            this.url = url;
            var r = WebRequests.Send("GET", url, null, null);
            error = r.error ?? (r.code == 200 ? null : r.code + " Error");
            bytes = r.body;
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] data;
        public string contentType;
        public void Dispose() { }
    }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public byte[] data { get { return received; } }
        public string text { get { return received == null ? "" : Encoding.UTF8.GetString(received); } }
        internal virtual void Receive(byte[] body) { received = body; }
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            texture = new Texture2D(2, 2);
            if (body != null) texture.LoadImage(body);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        /// <summary>
        /// This stub never reads timeout, so HttpClient's 10-second limit applies instead; Unity
        /// aborts the request after this many seconds.
        /// </summary>
        public int timeout;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        string contentType;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        /// <summary>
        /// This stub keeps only Content-Type and drops every other header, while Unity sends each
        /// header that is set.
        /// </summary>
        public void SetRequestHeader(string name, string value) { if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var r = WebRequests.Send(method, url, uploadHandler?.data, contentType ?? uploadHandler?.contentType);
            responseCode = r.code;
            error = r.error ?? (r.code >= 400 ? "HTTP/1.1 " + r.code : null);
            if (r.error == null) downloadHandler?.Receive(r.body);
            isDone = true;
            return new UnityWebRequestAsyncOperation { isDone = true, webRequest = this };
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Drops all objects and loads the scene again at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        /// <summary>
        /// This stub passes the build index on as a scene name, unlike Unity, which loads the scene
        /// at that index in the build settings.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex.ToString()); }
    }
}
