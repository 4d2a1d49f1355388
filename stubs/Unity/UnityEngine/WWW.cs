// Stand-in for UnityEngine's WWW and WWWForm, written for this project: real HTTP GET and
// form POST through one shared HttpClient; Engine.Frame waits for requests in flight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<WWW> inFlight = new List<WWW>();

        readonly Task task;
        volatile bool finished;
        byte[] body = Array.Empty<byte>();
        string failure;
        Texture2D decoded;
        bool triedDecode;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            lock (inFlight) inFlight.Add(this);
            task = Run(url, postData);
        }

        public bool isDone => finished;
        public string text => finished ? Encoding.UTF8.GetString(body) : "";
        public string error => finished ? failure : null;

        /// <summary>The body decoded as an image, or null when it is none or the request failed.</summary>
        public Texture2D texture
        {
            get
            {
                if (!finished || failure != null) return null;
                if (!triedDecode)
                {
                    triedDecode = true;
                    decoded = Texture2D.Decode(body);
                }
                return decoded;
            }
        }

        async Task Run(string target, byte[] postData)
        {
            try
            {
                using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                            failure = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                failure = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
            }
            finally
            {
                finished = true;
                lock (inFlight) inFlight.Remove(this);
            }
        }

        internal static bool InFlight
        {
            get { lock (inFlight) return inFlight.Count > 0; }
        }

        /// <summary>Blocks until every request in flight is done (up to 30 s each).</summary>
        internal static void WaitAll()
        {
            WWW[] pending;
            lock (inFlight) pending = inFlight.ToArray();
            foreach (WWW w in pending) w.task.Wait(TimeSpan.FromSeconds(30));
        }

        internal static void ForgetInFlight()
        {
            lock (inFlight) inFlight.Clear();
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        /// <summary>The fields url-encoded: name=value&amp;...</summary>
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
            fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }
}
