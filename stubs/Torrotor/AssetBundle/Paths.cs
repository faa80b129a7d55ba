// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: asset and scene paths.
using System;
using UnityEngine;

namespace Torrotor.Unity.AssetBundle
{
    public interface IAssetPath { }

    public interface IScenePath { }

    /// <summary>An asset in a bundle: the file `&lt;bundle cache&gt;/&lt;bundle&gt;/&lt;asset&gt;.json`.</summary>
    [Serializable]
    public class AssetPath : IAssetPath
    {
        [SerializeField] private string bundle;
        [SerializeField] private string asset;

        public AssetPath() { }

        internal string Bundle => bundle;
        internal string Asset => asset;

        public override string ToString() => $"{bundle}/{asset}";
    }

    /// <summary>A scene in a bundle; its optional placeholder file is `&lt;bundle&gt;/&lt;sceneName&gt;.scene.json`.</summary>
    [Serializable]
    public class ScenePath : IScenePath
    {
        [SerializeField] private string bundle;
        [SerializeField] private string sceneName;

        public ScenePath() { }

        public string SceneName => sceneName;
        internal string Bundle => bundle;

        public override string ToString() => $"{bundle}/{sceneName} (scene)";
    }
}
