// Stand-in for Unity's WWW and WWWForm (not the real engine): files are read, the game's .example servers answer from
// GameServers, other http(s) is really requested.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private Task request;

        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>A path or file:// URL is read at once, as is a .example host's answer; other http(s) is sent (a POST of the form's fields when there is a form).</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                if (GameServers.Serves(url))
                {
                    bytes = GameServers.Answer(url, form);
                }
                else
                {
                    request = Send(form);
                }
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = "Couldn't open file " + path + ": " + e.Message;
            }
        }

        public string url { get; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public string text => Encoding.UTF8.GetString(bytes);

        public bool isDone
        {
            get
            {
                if (request != null && request.IsCompleted)
                {
                    request = null;
                }
                return request == null;
            }
        }

        private async Task Send(WWWForm InForm)
        {
            try
            {
                using (HttpResponseMessage r = InForm == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(InForm.fields)))
                {
                    var headers = new Dictionary<string, string>();
                    foreach (var h in r.Headers)
                    {
                        headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    }
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    responseHeaders = headers;
                    bytes = body;
                    error = r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>
        /// Dispose is empty in this stub, so a request still in flight keeps running; Unity's WWW
        /// aborts it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
