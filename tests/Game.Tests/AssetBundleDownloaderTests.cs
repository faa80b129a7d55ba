/*
 * Checks the asset-bundle downloader and the progress wrapper around the file-downloader plug-in's
 * download process. Each download is driven by stepping its enumerator by hand. Drain steps the
 * downloader's own processes, and a loop with real sleeps steps the wrapper, which watches
 * wall-clock time. A missing source file and a file whose size disagrees with the declared size
 * are both errors, but only the size mismatch is reported as lost internet access. The wrapper
 * cancels a download that stays under ten bytes a second for ten seconds, shown with
 * EndlessDownload, which can only end through Cancel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Modules.AssetBundle;
using Torrotor.Unity.AssetBundle.Updater;
using Torrotor.Unity.FileDownloader;
using Xunit;
using FileDownloadProcess = Torrotor.Unity.FileDownloader.IDownloadProcess;

namespace Game.Tests
{
	public class AssetBundleDownloaderTests
	{
		private static Torrotor.Unity.AssetBundle.Updater.IDownloadProcess Drain(Torrotor.Unity.AssetBundle.Updater.IDownloadProcess process)
		{
			// At most 100 steps, so a process that never finishes still returns and its state can
			// be asserted.
			for (int i = 0; i < 100 && process.MoveNext(); i++) { }
			return process;
		}

		[Fact]
		public void AMissingFileIsAnErrorAndAWrongSizeIsReportedAsLostInternetAccess()
		{
			string dir = Directory.CreateTempSubdirectory().FullName;
			string source = Path.Combine(dir, "bundle.json");
			File.WriteAllText(source, "{}");
			var downloader = new AssetBundleDownloader();

			// The existing source holds the two bytes of "{}", so a declared size of 2 would
			// match; the failure here comes only from the missing source, and the error names that
			// file.
			var missing = Drain(downloader.Download(new DownloadFileInfo(Path.Combine(dir, "none.json"), Path.Combine(dir, "a.json"), 2)));
			Assert.True(missing.HasError);
			Assert.Contains(missing.Errors, e => e.Message.Contains("none.json"));
			Assert.False(missing.LostInternetAccess);

			// The same two-byte source declared as 99 bytes, so the size check fails.
			var corrupt = Drain(downloader.Download(new DownloadFileInfo(source, Path.Combine(dir, "b.json"), 99)));
			Assert.True(corrupt.HasError);
			Assert.True(corrupt.LostInternetAccess);
		}

		/// <summary>A download of the file-downloader plug-in that never ends, at a fixed speed.</summary>
		private sealed class EndlessDownload : FileDownloadProcess
		{
			public EndlessDownload(ulong bytesPerSecond) => BytesPerSecond = bytesPerSecond;
			public bool Cancelled { get; private set; }
			public ulong BytesPerSecond { get; }
			public bool Complete => false;
			public DownloadResult DownloadResult => throw new NotSupportedException();
			public object Current => null;
			public event ProgressionUpdate OnProgressionUpdate { add { } remove { } }
			public void Cancel() => Cancelled = true;
			/// <summary>
			/// Stays true until Cancel, so only the wrapper ends this download.
			/// </summary>
			public bool MoveNext() => !Cancelled;
			public void Reset() { }
		}

		[Fact]
		public void ADownloadSlowerThanTenBytesASecondIsCancelledOnlyAfterTenSeconds()
		{
			var slowDownload = new EndlessDownload(9);
			var steadyDownload = new EndlessDownload(10);
			var slow = new AssetBundleDownloadProcess(slowDownload);
			var steady = new AssetBundleDownloadProcess(steadyDownload);
			var clock = Stopwatch.StartNew();

			double stoppedAt = -1;
			// Polls both wrappers every 50 ms until 0.8 s past the ten-second limit; the 9 B/s
			// download must stop between 9.9 and 10.8 s, and the 10 B/s one must never stop.
			while (clock.Elapsed.TotalSeconds < 10.8)
			{
				Assert.True(steady.MoveNext(), "a 10 B/s download was stopped");
				if (stoppedAt < 0 && !slow.MoveNext()) stoppedAt = clock.Elapsed.TotalSeconds;
				Thread.Sleep(50);
			}

			Assert.InRange(stoppedAt, 9.9, 10.8);
			Assert.True(slowDownload.Cancelled);
			Assert.True(slow.LostInternetAccess);
			Assert.False(steadyDownload.Cancelled);
		}
	}
}
