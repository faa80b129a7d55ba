// Stand-in for Unity's engine (UnityEngine): Resources (JSON assets under Host.ResourcesPath, see AssetLoader) and TextAsset.
using System;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance) => AssetLoader.Load(Host.ResourcesPath, path, systemTypeInstance);

        /// <summary>
        /// This stub frees nothing and returns the operation already complete, whereas Unity
        /// unloads unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class TextAsset : Object
    {
        [SerializeField] private byte[] m_Bytes = new byte[0];

        public TextAsset() { }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() => text;
    }
}
