// Stand-in for the Unity engine: WWW and WWWForm (a real HTTP POST, sent in the background).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value, Encoding e)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(HttpUtility.UrlEncode(fieldName, e)).Append('=').Append(HttpUtility.UrlEncode(value, e));
        }
    }

    // A coroutine that yields it waits until the request has ended.
    public class WWW : IHostWait
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;

        public WWW(string url, WWWForm form) { request = Post(url, form.body.ToString()); }

        public string error { get; private set; }
        public string text { get; private set; } = "";

        bool IHostWait.KeepWaiting { get { return !request.IsCompleted; } }

        async Task Post(string url, string body)
        {
            try
            {
                StringContent content = new StringContent(body, Encoding.ASCII, "application/x-www-form-urlencoded");
                using (HttpResponseMessage response = await client.PostAsync(url, content).ConfigureAwait(false))
                {
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
