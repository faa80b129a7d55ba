// Stand-in for Unity's engine (UnityEngine): WWW, only its URL escaping.
using System;

namespace UnityEngine
{
    public class WWW
    {
        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s);
    }
}
