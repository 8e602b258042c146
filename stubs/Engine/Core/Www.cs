// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request in the background, always sent to
// EngineHost.ServerAddress over http (the URL's path and query kept). It is done by the next frame:
// EngineHost.Step waits for it (at most EngineHost.WwwTimeoutMs), so runs are deterministic.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        static readonly List<WWW> pending = new List<WWW>();
        readonly Task task;
        byte[] data;
        string err;
        bool done;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (!EngineHost.Online) { err = "Unable to resolve host"; done = true; return; }
            string target;
            try { target = "http://" + EngineHost.ServerAddress + new Uri(url).PathAndQuery; }
            catch (UriFormatException e) { err = e.Message; done = true; return; }
            task = Send(target, postData, headers);
            pending.Add(this);
        }
        async Task Send(string target, byte[] post, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (post != null)
                {
                    req.Content = new ByteArrayContent(post);
                    string type = headers != null && headers.TryGetValue("Content-Type", out string t) ? t : "application/x-www-form-urlencoded";
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                HttpResponseMessage resp = await http.SendAsync(req).ConfigureAwait(false);
                byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                data = body;
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { err = (e.InnerException ?? e).Message; }
        }
        internal static void CompletePending()
        {
            foreach (WWW w in pending.ToArray())
            {
                if (!w.task.Wait(EngineHost.WwwTimeoutMs)) w.err = "Request timeout";
                w.done = true;
            }
            pending.Clear();
        }
        internal static void Abandon() => pending.Clear();

        public string url { get; private set; }
        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => done && data != null ? data : new byte[0];
        public string text => done && data != null ? Encoding.UTF8.GetString(data) : "";
        public override bool keepWaiting => !done;
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }
}
