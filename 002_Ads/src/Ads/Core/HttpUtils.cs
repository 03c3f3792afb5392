using System;
using System.IO;
using System.Net;
using System.Text;

namespace Ads
{
    /// <summary>Plain HTTP requests; a failed request answers "".</summary>
    public static class HttpUtils
    {
        /// <summary>POSTs a form body ("a=1&amp;b=2") and gives the answer's text.</summary>
        public static string HttpPost(string url, string formBody, int timeoutSeconds)
        {
            return Send(url, "POST", formBody, timeoutSeconds);
        }

        /// <summary>GET when there is no body, else POST.</summary>
        public static string SendRequest(string url, string body, int timeoutSeconds)
        {
            return Send(url, string.IsNullOrEmpty(body) ? "GET" : "POST", body, timeoutSeconds);
        }

        private static string Send(string url, string method, string body, int timeoutSeconds)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Proxy = null;
                request.Timeout = request.ReadWriteTimeout = timeoutSeconds * 1000;
                if (method == "POST")
                {
                    var bytes = Encoding.UTF8.GetBytes(body ?? "");
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = bytes.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
