/*
 * Adapts a file-downloader plugin to the asset bundle updater's download interface.
 * AssetBundleDownloader turns each source, destination and size entry into a file download request
 * and hands the batch to the plugin singleton. AssetBundleDownloadProcess wraps the returned
 * process and forwards completion, errors and progress while it is enumerated. Its MoveNext also
 * watches throughput: once ten seconds have passed since creation, a rate under ten bytes per
 * second cancels the download and reports it as lost internet access.
 */
using System;
using System.Linq;
using Torrotor.Unity.AssetBundle.Updater;
using Torrotor.Unity.FileDownloader;
using UnityEngine;
using IDownloadProcess = Torrotor.Unity.AssetBundle.Updater.IDownloadProcess;
using FileDownloadProcess = Torrotor.Unity.FileDownloader.IDownloadProcess;

namespace Modules.AssetBundle
{
    public class AssetBundleDownloader : IDownloader
    {
        private readonly FileDownloaderPlugin fileDownloader;

        public AssetBundleDownloader()
        {
            fileDownloader = FileDownloaderPlugin.Instance;
        }

        public IDownloadProcess Download(DownloadFileInfo[] downloadFileInfos)
        {
            // All files go to the plugin as one batch, so a single process tracks them together.
            return new AssetBundleDownloadProcess(fileDownloader.Download(downloadFileInfos
                .Select(fileInfo => new FileDownloadRequest(fileInfo.Source, fileInfo.Destination, fileInfo.FileSize, 5000))
                .Cast<IFileDownloadRequest>()));
        }

        public IDownloadProcess Download(DownloadFileInfo downloadFileInfo)
        {
            return Download(new DownloadFileInfo[] {downloadFileInfo});
        }
    }

    public class AssetBundleDownloadProcess : IDownloadProcess
    {
        private const long VerifyTimeout = 10000;
        private const ulong MinimumAcceptableSpeed = 10;

        private readonly FileDownloadProcess download;
        private bool speedTooLow;

        public bool Complete => download.Complete;
        public object Current => null;
        public bool HasError => download.DownloadResult.HasError;
        public Exception[] Errors => download.DownloadResult.DownloadErrors.Select(error => error.Exception).ToArray();
        public event GameUpdateProgressionUpdate ProgressionUpdate;

        /// <summary>
        /// True when either the speed check in MoveNext tripped or the plugin reported a corrupted
        /// download.
        /// </summary>
        public bool LostInternetAccess => speedTooLow ||
                                          download.DownloadResult.Result ==
                                          EFileDownloadResult.DownloadCorrupted;

        public AssetBundleDownloadProcess(FileDownloadProcess download)
        {
            this.download = download;
            download.OnProgressionUpdate += OnProgressionUpdate;

            // The ten-second grace period counts from construction, not from the first MoveNext.
            startTime = CurrentEpoch();
        }

        private static long CurrentEpoch()
        {
            // Milliseconds since the Unix epoch in UTC, which matches the millisecond scale of
            // VerifyTimeout.
            return (long) (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc))
                .TotalMilliseconds;
        }

        private long startTime;

        public bool MoveNext()
        {
            // At 12,000 ms elapsed and 4 bytes/s, the download is cancelled and enumeration ends.
            // At 8,000 ms it continues whatever the speed.
            if (CurrentEpoch() - startTime > VerifyTimeout && download.BytesPerSecond < MinimumAcceptableSpeed)
            {
                speedTooLow = true;
                download.Cancel();
                return false;
            }

            return download.MoveNext();
        }

        public void Reset()
        {
            
        }

        private void OnProgressionUpdate(double percent, ulong byteReceived, ulong totalByteToReceive,
            ulong bytesPerSecond)
        {
            if (ProgressionUpdate != null)
            {
                ProgressionUpdate(percent, byteReceived, totalByteToReceive, bytesPerSecond);
            }
        }
    }
}
