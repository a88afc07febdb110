// Stand-in for Unity's UnityEngine.WWW and WWWForm: a real HTTP request (HttpClient, through http_proxy as it is at request time), polled as a yield instruction.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        // One client per proxy setting ("" = direct), so a changed http_proxy takes effect on the next request.
        private static readonly ConcurrentDictionary<string, HttpClient> clients = new ConcurrentDictionary<string, HttpClient>();

        private volatile bool done;
        private byte[] body = new byte[0];
        private string failure;

        public WWW(string url)
        {
            this.url = url;
            Start(() => new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Start(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
        }

        public string url { get; private set; }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        // Null while running and on success; a message after a failed connection or a non-2xx answer.
        public string error
        {
            get { return done ? failure : null; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(body) : ""; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (done && failure == null)
            {
                tex.LoadImage(body);
            }
        }

        /// <summary>
        /// Empty in this stub, unlike Unity's WWW, where Dispose stops a running download and frees
        /// its data; here the background request runs on and text and error stay readable
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
        }

        private void Start(Func<HttpRequestMessage> makeRequest)
        {
            HttpClient client;
            try
            {
                client = ClientFor(new Uri(url));
            }
            catch (Exception e)
            {
                failure = e.Message;
                done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    using (HttpRequestMessage request = makeRequest())
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    failure = e.GetBaseException().Message;
                }
                done = true;
            });
        }

        private static HttpClient ClientFor(Uri uri)
        {
            string proxy = uri.Scheme == "https" ? Env("https_proxy") : Env("http_proxy");
            if (string.IsNullOrEmpty(proxy) || Bypassed(uri.Host))
            {
                proxy = "";
            }
            return clients.GetOrAdd(proxy, p =>
            {
                HttpClientHandler handler = new HttpClientHandler();
                if (p.Length == 0)
                {
                    handler.UseProxy = false;
                }
                else
                {
                    handler.Proxy = new WebProxy(p.Contains("://") ? p : "http://" + p);
                    handler.UseProxy = true;
                }
                // A request that gets no answer within 30 seconds fails, and error then holds the
                // exception's message; Unity's WWW sets no such time limit and keeps waiting.
                return new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
            });
        }

        private static string Env(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? Environment.GetEnvironmentVariable(name.ToUpperInvariant());
        }

        // no_proxy: "*" or a comma-separated list of host names or domain suffixes.
        private static bool Bypassed(string host)
        {
            string list = Env("no_proxy");
            if (string.IsNullOrEmpty(list))
            {
                return false;
            }
            foreach (string raw in list.Split(','))
            {
                string entry = raw.Trim().TrimStart('.');
                if (entry == "*" || (entry.Length > 0 && (host == entry || host.EndsWith("." + entry, StringComparison.OrdinalIgnoreCase))))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
