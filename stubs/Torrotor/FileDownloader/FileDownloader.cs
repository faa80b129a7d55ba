// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: the file downloader (copies local files, fetches http(s) with HttpClient).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Torrotor.Unity.FileDownloader
{
    public delegate void ProgressionUpdate(double percent, ulong byteReceived, ulong totalByteToReceive, ulong bytesPerSecond);

    public enum EFileDownloadResult
    {
        Success,
        DownloadCorrupted,
        DownloadFailed,
        Timeout,
        NoInternetAccess,
        Cancelled,
    }

    public class DownloadError
    {
        public DownloadError(Exception exception, EFileDownloadResult kind = EFileDownloadResult.DownloadFailed)
        {
            Exception = exception;
            Kind = kind;
        }

        public Exception Exception { get; }
        internal EFileDownloadResult Kind { get; }
    }

    public class DownloadResult
    {
        internal DownloadResult(EFileDownloadResult result, DownloadError[] errors)
        {
            Result = result;
            DownloadErrors = errors;
        }

        public EFileDownloadResult Result { get; }
        public DownloadError[] DownloadErrors { get; }
        public bool HasError => DownloadErrors.Length > 0;
    }

    public interface IFileDownloadRequest
    {
        string Source { get; }
        string Destination { get; }
        ulong Size { get; }
        int TimeoutMs { get; }
    }

    /// <summary>source: a local path, a `file:` URL or an `http(s)://` URL; size 0 = unknown; timeoutMs: longest wait for data.</summary>
    public class FileDownloadRequest : IFileDownloadRequest
    {
        public FileDownloadRequest(string source, string destination, ulong size, int timeoutMs)
        {
            Source = source;
            Destination = destination;
            Size = size;
            TimeoutMs = timeoutMs;
        }

        public string Source { get; }
        public string Destination { get; }
        public ulong Size { get; }
        public int TimeoutMs { get; }

        public override string ToString() => $"{Source} -> {Destination}";
    }

    public interface IDownloadProcess : IEnumerator
    {
        ulong BytesPerSecond { get; }
        bool Complete { get; }
        DownloadResult DownloadResult { get; }
        event ProgressionUpdate OnProgressionUpdate;
        void Cancel();
    }

    public class FileDownloaderPlugin
    {
        internal static readonly HttpClient Http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal static bool IsHttp(string location) =>
            location.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
            location.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

        internal static string ToLocalPath(string location) =>
            location.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(location).LocalPath : location;

        private int maxConcurrentDownloads = 2;
        private int retries = 2;
        private Func<bool> hasInternet;

        public static FileDownloaderPlugin Instance { get; } = new FileDownloaderPlugin();

        /// <summary>The two ints are taken as: downloads at once, retries per file.</summary>
        public static void Init(ILogger logger, int maxConcurrentDownloads, int retries, Func<bool> hasInternet)
        {
            Instance.maxConcurrentDownloads = Math.Max(1, maxConcurrentDownloads);
            Instance.retries = Math.Max(0, retries);
            Instance.hasInternet = hasInternet;
        }

        public IDownloadProcess Download(IEnumerable<IFileDownloadRequest> requests) =>
            new FileDownloadProcess(requests.ToList(), maxConcurrentDownloads, retries, hasInternet);
    }

    /// <summary>
    /// Local files are copied one per MoveNext (on the caller's thread); http(s) files are fetched by a background
    /// task that MoveNext polls. Progress is raised from MoveNext.
    /// </summary>
    internal sealed class FileDownloadProcess : IDownloadProcess
    {
        private readonly List<IFileDownloadRequest> local = new List<IFileDownloadRequest>();
        private readonly ConcurrentQueue<DownloadError> errors = new ConcurrentQueue<DownloadError>();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private readonly ulong totalBytes;
        private readonly Task remote;
        private int nextLocal;
        private long received;
        private bool finished;
        private bool cancelled;

        internal FileDownloadProcess(List<IFileDownloadRequest> requests, int concurrency, int retries, Func<bool> hasInternet)
        {
            totalBytes = (ulong)requests.Sum(r => (decimal)r.Size);
            var http = new List<IFileDownloadRequest>();
            foreach (var request in requests)
                (FileDownloaderPlugin.IsHttp(request.Source) ? http : local).Add(request);

            if (http.Count == 0) return;
            if (hasInternet != null && !hasInternet())
            {
                errors.Enqueue(new DownloadError(new IOException("no internet access"), EFileDownloadResult.NoInternetAccess));
                return;
            }
            remote = Task.Run(() => DownloadAll(http, concurrency, retries));
        }

        public ulong BytesPerSecond
        {
            get
            {
                var seconds = clock.Elapsed.TotalSeconds;
                return seconds <= 0 ? 0 : (ulong)(Interlocked.Read(ref received) / seconds);
            }
        }

        public bool Complete => finished && !cancelled;
        public DownloadResult DownloadResult => new DownloadResult(ResultCode(), errors.ToArray());
        public object Current => null;
        public event ProgressionUpdate OnProgressionUpdate;

        public void Cancel()
        {
            if (finished) return;
            cancelled = true;
            finished = true;
            cancel.Cancel();
            errors.Enqueue(new DownloadError(new OperationCanceledException("download cancelled"), EFileDownloadResult.Cancelled));
            clock.Stop();
        }

        public bool MoveNext()
        {
            if (finished) return false;
            if (nextLocal < local.Count)
            {
                var request = local[nextLocal++];
                try
                {
                    CopyLocal(request);
                }
                catch (Exception e)
                {
                    errors.Enqueue(new DownloadError(new IOException($"copy {request} failed: {e.Message}", e), KindOf(e)));
                }
            }

            if (nextLocal >= local.Count && (remote == null || remote.IsCompleted))
            {
                if (remote != null && remote.IsFaulted)
                    errors.Enqueue(new DownloadError(remote.Exception.InnerException ?? remote.Exception));
                finished = true;
                clock.Stop();
            }
            RaiseProgress();
            return !finished;
        }

        public void Reset() { }

        private EFileDownloadResult ResultCode()
        {
            var all = errors.ToArray();
            if (all.Length == 0) return EFileDownloadResult.Success;
            if (all.Any(e => e.Kind == EFileDownloadResult.DownloadCorrupted)) return EFileDownloadResult.DownloadCorrupted;
            return all[0].Kind;
        }

        private void RaiseProgress()
        {
            var got = (ulong)Interlocked.Read(ref received);
            var percent = totalBytes > 0 ? Math.Min(100.0, got * 100.0 / totalBytes) : (finished ? 100.0 : 0.0);
            OnProgressionUpdate?.Invoke(percent, got, totalBytes, BytesPerSecond);
        }

        private void CopyLocal(IFileDownloadRequest request)
        {
            var part = Prepare(request.Destination);
            File.Copy(FileDownloaderPlugin.ToLocalPath(request.Source), part, true);
            var length = new FileInfo(part).Length;
            Finish(request, part, length);
            Interlocked.Add(ref received, length);
        }

        private async Task DownloadAll(List<IFileDownloadRequest> requests, int concurrency, int retries)
        {
            using (var gate = new SemaphoreSlim(concurrency))
            {
                await Task.WhenAll(requests.Select(async request =>
                {
                    await gate.WaitAsync(cancel.Token).ConfigureAwait(false);
                    try
                    {
                        await DownloadWithRetries(request, retries).ConfigureAwait(false);
                    }
                    finally
                    {
                        gate.Release();
                    }
                })).ConfigureAwait(false);
            }
        }

        private async Task DownloadWithRetries(IFileDownloadRequest request, int retries)
        {
            for (var attempt = 0; ; attempt++)
            {
                long got = 0;
                try
                {
                    await DownloadHttp(request, n => { got += n; Interlocked.Add(ref received, n); }).ConfigureAwait(false);
                    return;
                }
                catch (Exception e)
                {
                    Interlocked.Add(ref received, -got);
                    if (cancel.IsCancellationRequested) return;
                    if (attempt >= retries)
                    {
                        errors.Enqueue(new DownloadError(new IOException($"download {request} failed: {e.Message}", e), KindOf(e)));
                        return;
                    }
                }
            }
        }

        private async Task DownloadHttp(IFileDownloadRequest request, Action<int> onBytes)
        {
            using (var idle = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token))
            {
                if (request.TimeoutMs > 0) idle.CancelAfter(request.TimeoutMs);
                try
                {
                    using (var response = await FileDownloaderPlugin.Http.GetAsync(request.Source, HttpCompletionOption.ResponseHeadersRead, idle.Token).ConfigureAwait(false))
                    {
                        response.EnsureSuccessStatusCode();
                        var part = Prepare(request.Destination);
                        long length = 0;
                        using (var input = await response.Content.ReadAsStreamAsync(idle.Token).ConfigureAwait(false))
                        using (var output = File.Create(part))
                        {
                            var buffer = new byte[81920];
                            int n;
                            while ((n = await input.ReadAsync(buffer, 0, buffer.Length, idle.Token).ConfigureAwait(false)) > 0)
                            {
                                await output.WriteAsync(buffer, 0, n, idle.Token).ConfigureAwait(false);
                                length += n;
                                onBytes(n);
                                if (request.TimeoutMs > 0) idle.CancelAfter(request.TimeoutMs);
                            }
                        }
                        Finish(request, part, length);
                    }
                }
                catch (OperationCanceledException e) when (!cancel.IsCancellationRequested)
                {
                    throw new TimeoutException($"no data for {request.TimeoutMs} ms", e);
                }
            }
        }

        private static string Prepare(string destination)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(destination));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            return destination + ".part";
        }

        private static void Finish(IFileDownloadRequest request, string part, long length)
        {
            if (request.Size > 0 && (ulong)length != request.Size)
            {
                File.Delete(part);
                throw new CorruptedDownloadException($"{request.Source}: got {length} bytes, expected {request.Size}");
            }
            File.Move(part, request.Destination, true);
        }

        private static EFileDownloadResult KindOf(Exception e) =>
            e is CorruptedDownloadException ? EFileDownloadResult.DownloadCorrupted :
            e is TimeoutException ? EFileDownloadResult.Timeout :
            EFileDownloadResult.DownloadFailed;

        private sealed class CorruptedDownloadException : IOException
        {
            public CorruptedDownloadException(string message) : base(message) { }
        }
    }
}
