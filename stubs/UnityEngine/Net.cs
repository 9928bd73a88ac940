// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, doing a real HTTP request with HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        string body, failure;

        public WWW(string url) : this(url, null, (IDictionary)null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, (IDictionary)null) { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary)headers) { }

        WWW(string url, byte[] postData, IDictionary headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                {
                    string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
                    if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
                    else
                        request.Headers.TryAddWithoutValidation(key, value);
                }
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.GetBaseException().Message; }
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        bool awaited;
        // Frames run faster than real time here, so the first frame that waits for the reply waits up to 5 s for it.
        internal bool Await()
        {
            if (!awaited) awaited = true; else return isDone;
            return task.Wait(5000);
        }
        /// <summary>
        /// progress is only ever 0 or 1 here, switching when the request task completes, unlike
        /// Unity, which reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public string error { get { return isDone ? failure : null; } }
        public string text
        {
            get
            {
                if (!isDone) throw new InvalidOperationException("WWW is not ready downloading yet");
                return body ?? "";
            }
        }
    }
}
