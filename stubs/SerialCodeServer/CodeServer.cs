// Stand-in for the game's serial-code server: listens on 127.0.0.1, takes the POST "code=..." and
// answers with that code's rewards as JSON ([{"id": ..., "count": ...}]) from a codes file; an unknown
// code gets an empty answer.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace SerialCodeServer
{
    public class CodeServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, JsonElement> codes;

        public CodeServer(int port, string codesFile)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            codes = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(codesFile));
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string code = HttpUtility.ParseQueryString(body)["code"];
                JsonElement rewards;
                byte[] answer = code != null && codes.TryGetValue(code, out rewards)
                    ? Encoding.UTF8.GetBytes(rewards.GetRawText()) : new byte[0];
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
