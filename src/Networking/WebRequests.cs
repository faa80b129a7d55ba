/*
 * Sends HTTP requests built from WebRequest data and delivers the results through WebResponse
 * callbacks keyed by status code. NetworkModule.SendRequest creates the response, starts the async
 * Execute and returns the response. Execute tries each base URL in turn and then calls
 * SetResponse. WebResponse is an IEnumerator that stays pending until SetResponse runs, so a Unity
 * coroutine can yield it to wait. Callers register handlers with On for the codes the request
 * declared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Util;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System.Net.Http;
using Modules.GameLoop;
using Newtonsoft.Json;

namespace Networking
{
    public class WebRequest
    {
        public HttpMethod method;
        public string[] baseUrls;
        public string resource;
        public object postData;
        public Dictionary<string, string> headerTable;
        public IEnumerable<long> httpCodes;
    }

    public class WebResponse : IEnumerator
    {
        private readonly WebRequest request;
        private bool complete;
        /// <summary>
        /// Keys are fixed at construction from the request's expected codes; On only appends
        /// handlers to them.
        /// </summary>
        private Dictionary<long, List<Action<WebResponse>>> callbacks;
        public UnityWebRequest Response { get; private set; }
        public string Json { get; private set; }

        /// <summary>
        /// Defines action for specified http code
        /// </summary>
        public WebResponse On(long httpCode, Action<WebResponse> callback)
        {
            // Only declared codes may be listened to; any other code throws at registration time.
            if (callbacks.ContainsKey(httpCode) == false)
                throw new Exception($"Listening on unexpected error code: {httpCode} for request to {request.resource}");

            callbacks[httpCode].Add(callback);
            return this;
        }

        public WebResponse(WebRequest request)
        {
            this.request = request;
            callbacks = request.httpCodes.ToDictionary(code => code, code => new List<Action<WebResponse>>());
        }

        public void SetResponse(UnityWebRequest response)
        {
            Response = response;
            // Raw body text, or null when there is no response or download handler.
            Json = Response?.downloadHandler?.text;
            // A declared code runs its handlers in registration order and logs an error if there
            // are none; an undeclared code only logs an error. Handlers added after this point are
            // never called.
            if (callbacks.TryGetValue(Response.responseCode, out var listeners))
            {
                if (listeners.Count == 0) Debug.LogError($"Missing listener for http code: {Response.responseCode}");
                foreach (var callback in listeners)
                {
                    callback(this);
                }
            }
            else
            {
                Debug.LogError($"Received unexpected http code: {Response.responseCode} for request to {request.resource}");
            }
            // Set last, so a coroutine waiting on this response resumes only after all handlers
            // have run.
            complete = true;
        }

        public bool MoveNext()
        {
            // Reports pending until SetResponse has run; Current is always null, so a coroutine
            // yielding this just waits.
            return !complete;
        }

        public void Reset()
        {
        }

        public object Current { get { return null; } }
    }

    public class NetworkModule : BaseModule, INetworkModule
    {
        protected override IEnumerator Initialize_Internal()
        {
            // Installs a process-wide .NET callback that accepts a server certificate only when
            // there are no SSL policy errors.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certification, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            yield break;
        }

        public WebResponse SendRequest(WebRequest request)
        {
            var response = new WebResponse(request);
            Execute(request, response);
            return response;
        }

        private async void Execute(WebRequest request, WebResponse response)
        {
            UnityWebRequest webrequest = default;
            // Base URLs are tried in order; with [A, B], if A gives response code 0, the same
            // request is rebuilt for B.
            foreach (var baseUrl in request.baseUrls)
            {
                var fullUrl = baseUrl + request.resource;
                Debug.Log("Execute request to " + fullUrl);
                webrequest = new UnityWebRequest(fullUrl, request.method.ToString())
                {
                    downloadHandler = new DownloadHandlerBuffer()
                };

                foreach (var kvp in request.headerTable)
                    webrequest.SetRequestHeader(kvp.Key, kvp.Value);

                if (request.postData != null)
                {
                    var json = JsonConvert.SerializeObject(request.postData);
                    var bytes = Encoding.UTF8.GetBytes(json);
                    // Bodies are sent as UTF-8 JSON produced by Json.NET.
                    webrequest.SetRequestHeader("Content-Type", "application/json;charset=UTF-8");
                    webrequest.uploadHandler = new UploadHandlerRaw(bytes);
                }

                await webrequest.SendWebRequest();

                // A code of 0 means no HTTP response arrived, so the next URL is tried. Any real
                // status, including 404, ends the loop.
                if (webrequest.responseCode != 0)
                    break; // we got one successful response, and not empty response, no need to try alternative address
            }

            // If every URL gives code 0, the last attempt is still passed on, and SetResponse logs
            // code 0 as unexpected unless it was declared. With no base URLs at all, nothing was
            // sent and the method throws.
            if (webrequest != null)
                response.SetResponse(webrequest);
            else
                throw new Exception("Unsupported case reached in network module");
        }
    }
}
