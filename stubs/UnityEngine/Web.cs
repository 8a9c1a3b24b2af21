// Stand-in for Unity's WWW and JsonUtility (Unity is not on this machine). WWW reads a plain path
// or file:// URL at once, and fetches http(s) with HttpClient on a background task, through the
// proxy named by http_proxy when set; yield on it, or poll isDone, until it finishes.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly string m_Url;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private volatile bool m_Done;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            m_Url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(Fetch);
            }
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                try
                {
                    m_Bytes = System.IO.File.ReadAllBytes(path);
                }
                catch (Exception e)
                {
                    m_Error = e.Message;
                }
                m_Done = true;
            }
        }

        private async Task Fetch()
        {
            try
            {
                var handler = new HttpClientHandler();
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                if (string.IsNullOrEmpty(proxy))
                {
                    handler.UseProxy = false;
                }
                else
                {
                    handler.Proxy = new WebProxy(proxy);
                    handler.UseProxy = true;
                }
                using (var client = new HttpClient(handler))
                using (HttpResponseMessage response = await client.GetAsync(m_Url))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        m_Bytes = body;
                    }
                    else
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

        // UTF-8, without a byte-order mark.
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && m_Done)
                {
                    m_Texture = new Texture2D(m_Bytes);
                }
                return m_Texture;
            }
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        // Public fields of [Serializable] types, matched by exact name; unknown keys are skipped.
        public static T FromJson<T>(string json)
        {
            // System.Text.Json fills public fields and public settable properties and does not
            // check for [Serializable]. Unity's JsonUtility fills fields only, including private
            // ones marked [SerializeField], and never fills properties.
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
