// Stand-in for WWW, WWWForm and UnityEngine.Networking.UnityWebRequest: real HTTP through one shared HttpClient, in the background; the setting BACKEND_URL redirects every http(s) request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    /// <summary>What came back: the body, and an error for a transport failure or a non-2xx status.</summary>
    internal sealed class HttpResult
    {
        internal byte[] m_bytes = new byte[0];
        internal string m_error;
    }

    internal static class Http
    {
        static readonly HttpClient s_client = new HttpClient();

        /// <summary>Requests on the wire; a test's loop lets no time pass while there are some, as a fast network would.</summary>
        internal static int s_inFlight;

        /// <summary>Runs the request on the thread pool; scripts read the result only once the task is complete (polled from the loop's thread).</summary>
        internal static Task<HttpResult> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            System.Threading.Interlocked.Increment(ref s_inFlight);
            return Task.Run(async () =>
            {
                var result = new HttpResult();
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        if (File.Exists(uri.LocalPath)) result.m_bytes = File.ReadAllBytes(uri.LocalPath);
                        else result.m_error = "Couldn't open file " + uri.LocalPath;
                        return result;
                    }
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(uri));
                    if (postData != null) request.Content = new ByteArrayContent(postData);
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> header in headers)
                        {
                            if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
                                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                            else
                                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (HttpResponseMessage response = await s_client.SendAsync(request))
                    {
                        result.m_bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) result.m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    result.m_error = e.Message;
                }
                finally
                {
                    System.Threading.Interlocked.Decrement(ref s_inFlight);
                }
                return result;
            });
        }

        /// <summary>With BACKEND_URL set, its scheme, host and port replace the request's; the path and query stay.</summary>
        static Uri Redirect(Uri uri)
        {
            string backend = Environment.GetEnvironmentVariable("BACKEND_URL");
            if (string.IsNullOrEmpty(backend) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return uri;
            // Unity itself sends each request to the URL it was given, while this stub swaps in
            // the BACKEND_URL host for every http or https request.
            return new Uri(new Uri(backend).GetLeftPart(UriPartial.Authority) + uri.PathAndQuery);
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest m_request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_request = request; }

        public override bool isDone { get { return m_request.isDone; } }
    }

    public class DownloadHandler
    {
        readonly UnityWebRequest m_request;

        internal DownloadHandler(UnityWebRequest request) { m_request = request; }

        public string text
        {
            get
            {
                HttpResult result = m_request.Result;
                return result == null ? null : Encoding.UTF8.GetString(result.m_bytes);
            }
        }
    }

    public class UnityWebRequest
    {
        readonly string m_url;
        Task<HttpResult> m_task;

        UnityWebRequest(string url)
        {
            m_url = url;
            downloadHandler = new DownloadHandler(this);
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; }

        public bool isDone { get { return m_task != null && m_task.IsCompleted; } }

        public string error { get { return Result?.m_error; } }

        internal HttpResult Result { get { return isDone ? m_task.Result : null; } }

        public UnityWebRequestAsyncOperation Send()
        {
            m_task = Http.Send(m_url, null, null);
            return new UnityWebRequestAsyncOperation(this);
        }
    }
}

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        /// <summary>A null value throws, as in Unity.</summary>
        public void AddField(string fieldName, string value)
        {
            if (value == null) throw new ArgumentNullException("s");
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        /// <summary>The fields url-encoded in the order they were added, repeats kept.</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in m_fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// <summary>A request started at construction; `yield return www` waits until it is done.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<HttpResult> m_task;

        public WWW(string url)
        {
            m_task = Http.Send(url, null, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_task = Http.Send(url, postData, headers);
        }

        public override bool keepWaiting { get { return !isDone; } }

        public bool isDone { get { return m_task.IsCompleted; } }

        HttpResult Result { get { return isDone ? m_task.Result : null; } }

        public string error { get { return Result?.m_error; } }

        public byte[] bytes { get { return Result?.m_bytes ?? new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>A new texture sized from the downloaded image's header.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
