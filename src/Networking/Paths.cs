/*
 * Describes server endpoints and turns them into WebRequest objects for the network module. Base
 * URLs and default headers are static, so every endpoint shares them. UpdateBaseUrl must run
 * before CreateRequest, or the request carries null base URLs. EndPoint<T> builds the same request
 * and attaches a body.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;
using UnityEngine.Networking;

namespace Networking
{
    public class ServerUrl
    {
        public string url;
        public ServerUrl() { }
    }

    public class EndPoint
    {
        private static readonly Dictionary<string, string> defaultHeaders = new Dictionary<string, string>();
        private static string[] baseUrls;
        public HttpMethod method;
        public string url;
        public IEnumerable<long> httpCodes;

        /// <summary>
        /// Update header of the endpoint
        /// </summary>
        public static void UpdateHeader(string key, string value) => defaultHeaders[key] = value;
        public static void UpdateBaseUrl(string[] urls) => baseUrls = urls;

        public WebRequest CreateRequest(Dictionary<string, string> headers = null, params string[] urlArgs)
        {
            // Per-call headers override defaults with the same key: defaults {Auth: a} plus {Auth:
            // b, X: c} give {Auth: b, X: c}. With no per-call headers, the shared static
            // dictionary itself is handed over.
            var webHeader = headers != null && headers.Count > 0
                ? defaultHeaders.Concat(headers)
                    .GroupBy(kvp => kvp.Key, kvp => kvp.Value)
                    .ToDictionary(g => g.Key, g => g.Last())
                : defaultHeaders;

            return new WebRequest
            {
                method = method,
                baseUrls = baseUrls,
                resource = string.Format(url, urlArgs),
                headerTable = webHeader,
                httpCodes = httpCodes ?? new long[0],
            };
        }
    }

    public class EndPoint<T> : EndPoint
    {
        public WebRequest CreateRequest(T postData, Dictionary<string, string> headers, params string[] urlArgs)
        {
            WebRequest webrequest = this.CreateRequest(headers, urlArgs);
            webrequest.postData = postData;

            return webrequest;
        }
    }
}
