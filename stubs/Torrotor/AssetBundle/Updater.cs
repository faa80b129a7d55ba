// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: the updater's contracts and processes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Torrotor.Unity.AssetBundle.Updater
{
    public enum GameUpdateCode
    {
        success,
        running,
        notInitialized,
        sourceUnavailable,
        noInternetAccess,
        downloadFailed,
    }

    public delegate void GameUpdateProgressionUpdate(double percent, ulong bytesReceived, ulong totalBytes, ulong bytesPerSecond);

    public class DownloadFileInfo
    {
        public DownloadFileInfo(string source, string destination, ulong fileSize)
        {
            Source = source;
            Destination = destination;
            FileSize = fileSize;
        }

        public string Source { get; }
        public string Destination { get; }
        public ulong FileSize { get; }

        public override string ToString() => $"{Source} -> {Destination} ({FileSize} bytes)";
    }

    public interface IDownloadProcess : IEnumerator
    {
        bool Complete { get; }
        bool HasError { get; }
        Exception[] Errors { get; }
        bool LostInternetAccess { get; }
        event GameUpdateProgressionUpdate ProgressionUpdate;
    }

    public interface IDownloader
    {
        IDownloadProcess Download(DownloadFileInfo[] downloadFileInfos);
        IDownloadProcess Download(DownloadFileInfo downloadFileInfo);
    }

    public interface IFetchSizeProcess : IEnumerator
    {
        long Size { get; }
    }

    public interface IUpdateProcess
    {
        GameUpdateCode Code { get; }
        Coroutine Coroutine { get; }
        IEnumerable<Exception> Errors { get; }
    }

    /// <summary>Reads the source's bundle list, downloads what the cache lacks through the IDownloader.</summary>
    internal sealed class UpdateProcess : IUpdateProcess
    {
        private readonly List<Exception> errors = new List<Exception>();
        private readonly string source;
        private readonly IDownloader downloader;
        private readonly Func<bool> hasInternet;

        internal UpdateProcess(string source, string cacheRoot, IDownloader downloader, Func<bool> hasInternet)
        {
            this.source = source;
            CacheRoot = cacheRoot;
            this.downloader = downloader;
            this.hasInternet = hasInternet;
            Code = GameUpdateCode.running;
        }

        public GameUpdateCode Code { get; private set; }
        public Coroutine Coroutine { get; internal set; }
        public IEnumerable<Exception> Errors => errors;
        internal string CacheRoot { get; }

        internal IEnumerator Run()
        {
            BundlePlan plan = null;
            var compute = BundlePlan.Compute(source, null, CacheRoot, p => plan = p);
            while (compute.MoveNext()) yield return null;

            if (plan.Error != null)
            {
                Fail(GameUpdateCode.sourceUnavailable, plan.Error);
                yield break;
            }
            if (plan.Files.Count == 0)
            {
                Debug.Log("[bundles] up to date");
                Code = GameUpdateCode.success;
                yield break;
            }
            if (plan.Remote && hasInternet != null && !hasInternet())
            {
                Fail(GameUpdateCode.noInternetAccess, new InvalidOperationException("[bundles] no internet access"));
                yield break;
            }
            if (downloader == null)
            {
                Fail(GameUpdateCode.notInitialized, new InvalidOperationException("[bundles] AssetBundlePlugin.Init was not given a downloader"));
                yield break;
            }

            Debug.Log($"[bundles] downloading {plan.Files.Count} files ({plan.Bytes} bytes)");
            IDownloadProcess process;
            try
            {
                process = downloader.Download(plan.Files.ToArray());
            }
            catch (Exception e)
            {
                Fail(GameUpdateCode.downloadFailed, e);
                yield break;
            }

            while (true)
            {
                bool more;
                try
                {
                    more = process.MoveNext();
                }
                catch (Exception e)
                {
                    Fail(GameUpdateCode.downloadFailed, e);
                    yield break;
                }
                if (!more) break;
                yield return null;
            }

            if (process.LostInternetAccess)
            {
                Fail(GameUpdateCode.noInternetAccess, process.Errors);
            }
            else if (process.HasError || !process.Complete)
            {
                Fail(GameUpdateCode.downloadFailed, process.Errors);
            }
            else
            {
                Code = GameUpdateCode.success;
            }
        }

        private void Fail(GameUpdateCode code, params Exception[] causes)
        {
            Code = code;
            if (causes != null) errors.AddRange(causes);
            if (errors.Count == 0) errors.Add(new InvalidOperationException($"[bundles] update failed: {code}"));
        }
    }

    /// <summary>Computes the bytes that an update from the source would download.</summary>
    internal sealed class FetchSizeProcess : IFetchSizeProcess
    {
        private readonly IEnumerator compute;
        private BundlePlan plan;

        internal FetchSizeProcess(string source, Func<string, bool> filter, string cacheRoot)
        {
            compute = BundlePlan.Compute(source, filter, cacheRoot, p => plan = p);
        }

        public long Size => plan == null || plan.Error != null ? 0 : plan.Bytes;
        public object Current => null;

        public bool MoveNext()
        {
            if (plan != null) return false;
            if (compute.MoveNext()) return true;
            if (plan != null && plan.Error != null) Debug.LogError($"[bundles] fetch size failed: {plan.Error.Message}");
            return false;
        }

        public void Reset() { }
    }
}
