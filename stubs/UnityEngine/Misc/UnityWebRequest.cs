// Stand-in for Unity's engine (UnityEngine.Networking): UnityWebRequest and its handlers, doing real HTTP through HttpClient; the operation completes on the main thread during a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data => payload;
        public string contentType { get; set; } = "application/octet-stream";

        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's handler frees its native buffer when
        /// disposed.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;

        public bool isDone { get; internal set; }
        public string text => received == null ? null : Encoding.UTF8.GetString(received);

        /// <summary>
        /// As with the upload handler, Dispose here releases nothing, unlike Unity's download
        /// handler, which frees its native memory.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// This stub's Result has no DataProcessingError, a value Unity's enum also defines, so no
        /// request here ever ends in that state.
        /// </summary>
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        public const string kHttpVerbGET = "GET";

        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private static readonly ConcurrentQueue<Action> completions = new ConcurrentQueue<Action>();
        private static int generation;

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private UnityWebRequestAsyncOperation operation;
        private CancellationTokenSource cancel;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isDone { get; private set; }
        // Seconds; 0 means no timeout.
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; a request cannot be sent twice.");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            int gen = generation;
            Task.Run(() => Execute(cancel.Token)).ContinueWith(t =>
            {
                var outcome = t.IsCompletedSuccessfully ? t.Result : Outcome.Failed(0, (t.Exception?.GetBaseException().Message) ?? "Request aborted", null);
                completions.Enqueue(() => { if (gen == generation) Finish(outcome); });
            });
            return operation;
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }

        // Main thread, once a frame (Host.Step): finishes every request whose transfer has ended.
        internal static void DeliverCompleted()
        {
            int n = completions.Count;
            while (n-- > 0 && completions.TryDequeue(out var action))
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Host.Reset: requests still in flight never complete in the new world.
        internal static void ResetPending()
        {
            generation++;
            while (completions.TryDequeue(out _)) { }
        }

        private sealed class Outcome
        {
            public long code;
            public string error;
            public byte[] body;
            public Result result;

            public static Outcome Failed(long code, string error, byte[] body) =>
                new Outcome { code = code, error = error, body = body, result = Result.ConnectionError };
        }

        private async Task<Outcome> Execute(CancellationToken token)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) return ReadFile(uri.LocalPath);

                using var request = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null && uploadHandler.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    string contentType = requestHeaders.TryGetValue("Content-Type", out var ct) ? ct : uploadHandler.contentType;
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                foreach (var kv in requestHeaders)
                {
                    if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                    if (!request.Headers.TryAddWithoutValidation(kv.Key, kv.Value))
                        request.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }

                using var response = await client.SendAsync(request, token).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                long code = (long)response.StatusCode;
                bool ok = code < 400;
                return new Outcome
                {
                    code = code,
                    body = body,
                    result = ok ? Result.Success : Result.ProtocolError,
                    error = ok ? null : "HTTP/1.1 " + code + " " + response.ReasonPhrase
                };
            }
            catch (OperationCanceledException)
            {
                return Outcome.Failed(0, timeout > 0 && !isDone ? "Request timeout" : "Request aborted", null);
            }
            catch (Exception e)
            {
                return Outcome.Failed(0, e.GetBaseException().Message, null);
            }
        }

        private static Outcome ReadFile(string path)
        {
            if (!File.Exists(path)) return Outcome.Failed(0, "Cannot connect to destination host", null);
            return new Outcome { code = 200, body = File.ReadAllBytes(path), result = Result.Success };
        }

        private void Finish(Outcome outcome)
        {
            responseCode = outcome.code;
            error = outcome.error;
            result = outcome.result;
            if (downloadHandler != null)
            {
                downloadHandler.received = outcome.body ?? new byte[0];
                downloadHandler.isDone = true;
            }
            isDone = true;
            operation.Complete();
        }
    }
}
