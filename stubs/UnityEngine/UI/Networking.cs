// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): a real HTTP GET, sent at once, to the host that UNITY_WEB_HOST names when set; and the UnityEngine.iOS namespace.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private string m_Url;
        private HttpResponseMessage m_Response;

        public bool isNetworkError { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { m_Url = uri };
        }

        // The request is done when this returns; isNetworkError tells whether it could not connect.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var uri = new UriBuilder(m_Url);
            string host = Environment.GetEnvironmentVariable("UNITY_WEB_HOST");
            if (!string.IsNullOrEmpty(host))
            {
                var h = new Uri(host);
                uri.Scheme = h.Scheme;
                uri.Host = h.Host;
                uri.Port = h.Port;
            }
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                    m_Response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri.Uri));
            }
            catch (HttpRequestException)
            {
                isNetworkError = true;
            }
            catch (TaskCanceledException)
            {
                isNetworkError = true;
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
        }

        public string GetResponseHeader(string name)
        {
            IEnumerable<string> values;
            if (m_Response != null && (m_Response.Headers.TryGetValues(name, out values) || m_Response.Content.Headers.TryGetValues(name, out values)))
                return string.Join(", ", values);
            return null;
        }

        public void Dispose()
        {
            m_Response?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}

namespace UnityEngine.iOS
{
    // Nothing of it is called: the game only names the namespace.
    public static class Device
    {
    }
}
