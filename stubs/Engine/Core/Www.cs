// Stand-in for UnityEngine.WWW: a real HTTP GET in the background, always sent to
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

        public WWW(string url)
        {
            this.url = url;
            if (!EngineHost.Online) { err = "Unable to resolve host"; done = true; return; }
            string target;
            try { target = "http://" + EngineHost.ServerAddress + new Uri(url).PathAndQuery; }
            catch (UriFormatException e) { err = e.Message; done = true; return; }
            task = Send(target);
            pending.Add(this);
        }
        async Task Send(string target)
        {
            try
            {
                HttpResponseMessage resp = await http.GetAsync(target).ConfigureAwait(false);
                data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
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
        public string error => done ? err : null;
        public byte[] bytes => done && data != null ? data : new byte[0];
        public string text => done && data != null ? Encoding.UTF8.GetString(data) : "";
        public override bool keepWaiting => !done;
        // Drops the request and what it brought.
        public void Dispose() { pending.Remove(this); data = null; }
    }
}
