// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: bundle source and cache layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Torrotor.Unity.FileDownloader;
using UnityEngine;

namespace Torrotor.Unity.AssetBundle.Updater
{
    /// <summary>
    /// Source layout: `&lt;source&gt;/bundles.json` = { "&lt;bundle&gt;": ["relative/file.json", ...] }, files at
    /// `&lt;source&gt;/&lt;bundle&gt;/&lt;file&gt;`. The source is a folder, a `file:` URL or an `http(s)://` URL.
    /// Cache: `&lt;Application.persistentDataPath&gt;/bundles/&lt;bundle&gt;/&lt;file&gt;`.
    /// </summary>
    internal static class BundleSource
    {
        internal const string ListFile = "bundles.json";

        internal static string CacheRoot => Path.Combine(Application.persistentDataPath, "bundles");

        /// <summary>A location under the source: an URL for http sources, a local path otherwise.</summary>
        internal static string Combine(string source, string relative)
        {
            if (FileDownloaderPlugin.IsHttp(source))
                return source.TrimEnd('/') + "/" + string.Join("/", relative.Split('/').Select(Uri.EscapeDataString));
            return Path.Combine(FileDownloaderPlugin.ToLocalPath(source), relative.Replace('/', Path.DirectorySeparatorChar));
        }

        internal static string CachePath(string cacheRoot, string relative) =>
            Path.Combine(cacheRoot, relative.Replace('/', Path.DirectorySeparatorChar));

        /// <summary>Parses bundles.json into (bundle, bundle/file) pairs.</summary>
        internal static List<(string bundle, string relative)> ParseList(string json)
        {
            var result = new List<(string, string)>();
            foreach (var property in JObject.Parse(json).Properties())
            {
                CheckRelative(property.Name);
                if (!(property.Value is JArray files))
                    throw new InvalidDataException($"bundles.json: bundle '{property.Name}' must list its files in an array");
                foreach (var file in files)
                {
                    var name = (string)file;
                    CheckRelative(name);
                    result.Add((property.Name, property.Name + "/" + name.Replace('\\', '/')));
                }
            }
            return result;
        }

        private static void CheckRelative(string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || path.Replace('\\', '/').Split('/').Contains(".."))
                throw new InvalidDataException($"bundles.json: invalid name '{path}'");
        }
    }

    /// <summary>What an update from a source must download into the cache.</summary>
    internal sealed class BundlePlan
    {
        internal readonly List<DownloadFileInfo> Files = new List<DownloadFileInfo>();
        internal long Bytes;
        internal bool Remote;
        internal Exception Error;

        /// <summary>Computes the plan (local sources at once, http sources on a background task polled per frame).</summary>
        internal static IEnumerator Compute(string source, Func<string, bool> filter, string cacheRoot, Action<BundlePlan> done)
        {
            var plan = new BundlePlan();
            if (string.IsNullOrEmpty(source))
            {
                plan.Error = new InvalidOperationException("[bundles] no asset-bundle source given (buildinfo ab_source)");
                done(plan);
                yield break;
            }
            plan.Remote = FileDownloaderPlugin.IsHttp(source);
            if (!plan.Remote)
            {
                try
                {
                    plan.FillLocal(source, filter, cacheRoot);
                }
                catch (Exception e)
                {
                    plan.Error = e;
                }
                done(plan);
                yield break;
            }

            var task = Task.Run(() => plan.FillRemote(source, filter, cacheRoot));
            while (!task.IsCompleted) yield return null;
            if (task.Exception != null) plan.Error = task.Exception.InnerException ?? task.Exception;
            done(plan);
        }

        private void FillLocal(string source, Func<string, bool> filter, string cacheRoot)
        {
            var listFile = BundleSource.Combine(source, BundleSource.ListFile);
            if (!File.Exists(listFile)) throw new FileNotFoundException($"[bundles] bundle list not found: {listFile}", listFile);
            foreach (var (bundle, relative) in BundleSource.ParseList(File.ReadAllText(listFile)))
            {
                if (filter != null && !filter(bundle)) continue;
                var from = BundleSource.Combine(source, relative);
                if (!File.Exists(from)) throw new FileNotFoundException($"[bundles] listed file not found: {from}", from);
                var size = new FileInfo(from).Length;
                var to = BundleSource.CachePath(cacheRoot, relative);
                if (File.Exists(to) && new FileInfo(to).Length == size && File.ReadAllBytes(to).AsSpan().SequenceEqual(File.ReadAllBytes(from)))
                    continue;
                Add(from, to, size);
            }
        }

        private async Task FillRemote(string source, Func<string, bool> filter, string cacheRoot)
        {
            var client = FileDownloaderPlugin.Http;
            var list = await client.GetStringAsync(BundleSource.Combine(source, BundleSource.ListFile)).ConfigureAwait(false);
            foreach (var (bundle, relative) in BundleSource.ParseList(list))
            {
                if (filter != null && !filter(bundle)) continue;
                var from = BundleSource.Combine(source, relative);
                long size = -1;
                using (var head = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, from)).ConfigureAwait(false))
                {
                    if (head.StatusCode == System.Net.HttpStatusCode.NotFound)
                        throw new FileNotFoundException($"[bundles] listed file not found: {from}", from);
                    if (head.IsSuccessStatusCode && head.Content.Headers.ContentLength.HasValue)
                        size = head.Content.Headers.ContentLength.Value;
                }
                var to = BundleSource.CachePath(cacheRoot, relative);
                // Unknown size: only a missing file is downloaded.
                if (File.Exists(to) && (size < 0 || new FileInfo(to).Length == size)) continue;
                Add(from, to, Math.Max(size, 0));
            }
        }

        private void Add(string from, string to, long size)
        {
            Files.Add(new DownloadFileInfo(from, to, (ulong)size));
            Bytes += size;
        }
    }
}
