// Stand-in for the Unity engine: WWW and WWWForm, making real HTTP requests.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Task> inFlight = new List<Task>();
        readonly Task task;
        byte[] body = new byte[0];

        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(body); } }
        /// <summary>
        /// Each read gives a new blank 2×2 texture and ignores the downloaded bytes; in Unity the
        /// body is decoded as a PNG or JPEG image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            task = Send(form == null ? new HttpRequestMessage(HttpMethod.Get, url)
                : new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
            lock (inFlight) inFlight.Add(task);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage r = await client.SendAsync(request).ConfigureAwait(false);
                body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        /// <summary>Waits for the requests in flight, so that a reply from this machine lands within a frame.</summary>
        internal static void Settle()
        {
            Task[] all;
            lock (inFlight) { all = inFlight.ToArray(); inFlight.Clear(); }
            Task.WaitAll(all, TimeSpan.FromSeconds(35));
        }
    }
}
