// Stand-in for Unity's engine (UnityEngine): the asset loader behind Resources and the asset-bundle stand-in. Reads the
// team's JSON asset format (one asset per file): `{ "type": "Full.Type", "name": "n", "fields": {...} }` for a
// ScriptableObject or other Object, `{ "type": "GameObject", "root": NODE }` for a prefab, `{ "type": "Scene", "roots":
// [NODE...] }` for a scene; NODE = { name, active, layer, tag, components: [{ type, enabled, fields }], children: [NODE] }.
// Loaded assets are dormant and cached per file (repeated loads give the same object); ScriptableObject assets are brought
// alive (Awake/OnEnable) once filled. Any other file (not .json) loads as a TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class AssetLoader
    {
        private sealed class Entry
        {
            public Object Main;
            public Dictionary<string, GameObject> Paths = new Dictionary<string, GameObject>(StringComparer.Ordinal);
        }

        private sealed class Context
        {
            public string File;
            public string RootDir;
            public Entry Entry;
        }

        private static readonly object s_Lock = new object();
        private static readonly Dictionary<string, Entry> s_Cache = new Dictionary<string, Entry>(StringComparer.Ordinal);

        // ------------------------------------------------------------------ public API

        // Loads `<rootDir>/<assetPath>.json` (or, when no .json exists, a TextAsset from `<rootDir>/<assetPath>.<any ext>`).
        // A prefab asked for as a Component type yields that component of its root. Missing file or wrong type: null.
        public static Object Load(string rootDir, string assetPath, Type requested)
        {
            if (requested == null) requested = typeof(Object);
            string rel = Normalize(assetPath);
            // A .json file is read as a serialized asset unless a TextAsset is asked for, whereas
            // in Unity a .json file under Resources is always imported as a TextAsset.
            bool wantsText = requested != typeof(Object) && typeof(TextAsset).IsAssignableFrom(requested);
            if (!wantsText)
            {
                string json = FindFile(rootDir, rel + ".json");
                if (json != null) return LoadFile(json, rootDir, requested);
            }
            // Any non-.json file becomes a TextAsset here, whatever its extension, whereas Unity
            // imports images, audio and similar files under Resources as their own asset types.
            if (!requested.IsAssignableFrom(typeof(TextAsset))) return null;
            string text = FindTextFile(rootDir, rel);
            return text == null ? null : LoadText(text);
        }

        // Loads one JSON asset file; `{ "asset": ... }` references in it resolve against rootDir.
        public static Object LoadFile(string file, string rootDir, Type requested)
        {
            Entry entry = GetEntry(Path.GetFullPath(file), rootDir);
            if (entry == null) return null;
            return Coerce(entry.Main, requested ?? typeof(Object), file);
        }

        public static bool Exists(string rootDir, string assetPath)
        {
            string rel = Normalize(assetPath);
            return FindFile(rootDir, rel + ".json") != null || FindTextFile(rootDir, rel) != null;
        }

        // A scene file `<root>/<bundle>/<scene>.json`: asset references resolve against <root>, the folder above the file's.
        public static GameObject[] LoadSceneRoots(string file)
        {
            string full = Path.GetFullPath(file);
            string root = Path.GetDirectoryName(Path.GetDirectoryName(full)) ?? Path.GetDirectoryName(full);
            return LoadSceneFile(full, root);
        }

        public static GameObject[] LoadSceneFile(string file, string rootDir)
        {
            try
            {
                JObject obj = JObject.Parse(File.ReadAllText(file));
                if ((string)obj["type"] != "Scene")
                {
                    Debug.LogError("AssetLoader: " + file + ": not a scene (\"type\" must be \"Scene\")");
                    return null;
                }
                var ctx = new Context { File = file, RootDir = rootDir, Entry = new Entry() };
                var pending = new List<KeyValuePair<Component, JObject>>();
                var roots = new List<GameObject>();
                using (Host.Dormant())
                {
                    if (obj["roots"] is JArray nodes)
                    {
                        foreach (JObject node in nodes.OfType<JObject>())
                        {
                            string name = (string)node["name"] ?? "GameObject";
                            roots.Add(BuildNode(node, null, name, name, ctx, pending));
                        }
                    }
                }
                FillComponents(pending, ctx);
                return roots.ToArray();
            }
            catch (Exception e)
            {
                Debug.LogError("AssetLoader: " + file + ": " + e.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        // Forgets the cached asset: the next load reads the file again.
        public static void Unload(string rootDir, string assetPath)
        {
            string rel = Normalize(assetPath);
            string file = FindFile(rootDir, rel + ".json") ?? FindTextFile(rootDir, rel);
            if (file == null) return;
            lock (s_Lock) s_Cache.Remove(Path.GetFullPath(file));
        }

        // Host.Reset: assets belong to one world.
        public static void ClearCache()
        {
            lock (s_Lock) s_Cache.Clear();
        }

        // ------------------------------------------------------------------ files

        private static string Normalize(string assetPath)
        {
            string rel = (assetPath ?? string.Empty).Replace('\\', '/').Trim('/');
            if (rel.EndsWith(".json", StringComparison.OrdinalIgnoreCase)) rel = rel.Substring(0, rel.Length - 5);
            return rel;
        }

        // The file at rootDir/rel, matching each path segment case-insensitively when the exact name does not exist.
        internal static string FindFile(string rootDir, string rel)
        {
            if (string.IsNullOrEmpty(rootDir)) return null;
            string exact = Path.Combine(rootDir, rel);
            if (File.Exists(exact)) return exact;
            string dir = rootDir;
            string[] parts = rel.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                bool last = i == parts.Length - 1;
                string match = (last ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir))
                    .FirstOrDefault(p => string.Equals(Path.GetFileName(p), parts[i], StringComparison.OrdinalIgnoreCase));
                if (match == null) return null;
                dir = match;
            }
            return dir;
        }

        // rootDir/rel with any extension (or none), preferring a non-.json file.
        private static string FindTextFile(string rootDir, string rel)
        {
            int slash = rel.LastIndexOf('/');
            string dirRel = slash < 0 ? string.Empty : rel.Substring(0, slash);
            string name = slash < 0 ? rel : rel.Substring(slash + 1);
            string dir = dirRel.Length == 0 ? rootDir : FindDirectory(rootDir, dirRel);
            if (dir == null || !Directory.Exists(dir)) return null;
            var candidates = Directory.EnumerateFiles(dir)
                .Where(p => string.Equals(Path.GetFileNameWithoutExtension(p), name, StringComparison.OrdinalIgnoreCase)
                         || string.Equals(Path.GetFileName(p), name, StringComparison.OrdinalIgnoreCase))
                .Where(p => !p.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .OrderBy(p => p.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? 1 : 0)
                .ThenBy(p => Path.GetFileNameWithoutExtension(p) == name || Path.GetFileName(p) == name ? 0 : 1)
                .ThenBy(p => p, StringComparer.Ordinal);
            return candidates.FirstOrDefault();
        }

        private static string FindDirectory(string rootDir, string rel)
        {
            string exact = Path.Combine(rootDir, rel);
            if (Directory.Exists(exact)) return exact;
            string dir = rootDir;
            foreach (string part in rel.Split('/'))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.EnumerateDirectories(dir).FirstOrDefault(p => string.Equals(Path.GetFileName(p), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        internal static TextAsset LoadText(string file)
        {
            string key = Path.GetFullPath(file);
            lock (s_Lock)
            {
                if (s_Cache.TryGetValue(key, out Entry cached) && Object.IsAlive(cached.Main)) return cached.Main as TextAsset;
                TextAsset asset;
                using (Host.Dormant())
                {
                    asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileNameWithoutExtension(file);
                }
                s_Cache[key] = new Entry { Main = asset };
                return asset;
            }
        }

        // ------------------------------------------------------------------ loading

        private static Entry GetEntry(string file, string rootDir)
        {
            lock (s_Lock)
            {
                if (s_Cache.TryGetValue(file, out Entry cached))
                {
                    if (Object.IsAlive(cached.Main)) return cached;
                    s_Cache.Remove(file);
                }
                if (!File.Exists(file))
                {
                    Debug.LogError("AssetLoader: file not found: " + file);
                    return null;
                }
                try
                {
                    JObject obj = JObject.Parse(File.ReadAllText(file));
                    string type = (string)obj["type"];
                    if (type == "GameObject" || type == "UnityEngine.GameObject") return LoadPrefab(obj, file, rootDir);
                    if (type == "Scene")
                    {
                        Debug.LogError("AssetLoader: " + file + ": a scene is not an asset; load it as a scene");
                        return null;
                    }
                    return LoadObjectAsset(obj, type, file, rootDir);
                }
                catch (Exception e)
                {
                    s_Cache.Remove(file);
                    Debug.LogError("AssetLoader: " + file + ": " + e.GetType().Name + ": " + e.Message);
                    return null;
                }
            }
        }

        private static Entry LoadPrefab(JObject obj, string file, string rootDir)
        {
            if (!(obj["root"] is JObject rootNode))
            {
                Debug.LogError("AssetLoader: " + file + ": a prefab needs a \"root\" object");
                return null;
            }
            var ctx = new Context { File = file, RootDir = rootDir, Entry = new Entry() };
            var pending = new List<KeyValuePair<Component, JObject>>();
            using (Host.Dormant())
            {
                ctx.Entry.Main = BuildNode(rootNode, null, "", Path.GetFileNameWithoutExtension(file), ctx, pending);
            }
            s_Cache[file] = ctx.Entry;
            FillComponents(pending, ctx);
            return ctx.Entry;
        }

        private static Entry LoadObjectAsset(JObject obj, string typeName, string file, string rootDir)
        {
            Type type = SerializedData.FindType(typeName);
            if (type == null)
            {
                Debug.LogError("AssetLoader: " + file + ": unknown type '" + typeName + "'");
                return null;
            }
            if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AssetLoader: " + file + ": type '" + typeName + "' is not an asset type (use \"GameObject\" with a root node for prefabs)");
                return null;
            }
            var ctx = new Context { File = file, RootDir = rootDir, Entry = new Entry() };
            Object asset;
            using (Host.Dormant())
            {
                asset = typeof(ScriptableObject).IsAssignableFrom(type)
                    ? ScriptableObject.CreateInstance(type)
                    : (Object)SerializedData.CreateInstance(type);
                asset.name = (string)obj["name"] ?? Path.GetFileNameWithoutExtension(file);
            }
            ctx.Entry.Main = asset;
            s_Cache[file] = ctx.Entry;
            if (obj["fields"] is JObject fields) FillObject(asset, fields, ctx, Path.GetFileName(file));
            SerializedData.AfterFill(asset);
            if (asset is ScriptableObject so) Host.BringAlive(so);
            return ctx.Entry;
        }

        // Builds one dormant GameObject (and its children) with its components; fields are filled later.
        private static GameObject BuildNode(JObject node, Transform parent, string path, string defaultName, Context ctx,
            List<KeyValuePair<Component, JObject>> pending)
        {
            var go = new GameObject((string)node["name"] ?? defaultName);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!ctx.Entry.Paths.ContainsKey(path)) ctx.Entry.Paths[path] = go;
            if (node["layer"] != null) go.layer = (int)node["layer"];
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["active"] != null) go.SetActive((bool)node["active"]);

            var claimed = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            if (node["components"] is JArray components)
            {
                foreach (JObject entry in components.OfType<JObject>())
                {
                    string typeName = (string)entry["type"];
                    Type type = SerializedData.FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogError("AssetLoader: " + ctx.File + ": " + PathLabel(path) + ": unknown component type '" + typeName + "'");
                        continue;
                    }
                    Component c = Object.ClaimOrAddComponent(go, type, claimed);
                    if (c == null) continue;
                    if (entry["enabled"] != null) SetEnabled(c, (bool)entry["enabled"]);
                    pending.Add(new KeyValuePair<Component, JObject>(c, entry));
                }
            }
            if (node["children"] is JArray children)
            {
                foreach (JObject child in children.OfType<JObject>())
                {
                    string childName = (string)child["name"] ?? "GameObject";
                    BuildNode(child, go.transform, path.Length == 0 ? childName : path + "/" + childName, "GameObject", ctx, pending);
                }
            }
            return go;
        }

        private static string PathLabel(string path) => path.Length == 0 ? "<root>" : path;

        private static void SetEnabled(Component c, bool enabled)
        {
            var p = c.GetType().GetProperty("enabled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (p != null && p.PropertyType == typeof(bool) && p.SetMethod != null) p.SetValue(c, enabled);
        }

        private static void FillComponents(List<KeyValuePair<Component, JObject>> pending, Context ctx)
        {
            foreach (KeyValuePair<Component, JObject> pair in pending)
            {
                if (pair.Value["fields"] is JObject fields)
                {
                    string where = Path.GetFileName(ctx.File) + ":" + pair.Key.gameObject.name + "/" + pair.Key.GetType().Name;
                    FillObject(pair.Key, fields, ctx, where);
                }
                SerializedData.AfterFill(pair.Key);
            }
        }

        // ------------------------------------------------------------------ field values

        private static void FillObject(object target, JObject fields, Context ctx, string where)
        {
            Type type = target.GetType();
            foreach (JProperty prop in fields.Properties())
            {
                string at = where + "." + prop.Name;
                try
                {
                    var field = SerializedData.FindFillableField(type, prop.Name);
                    if (field != null)
                    {
                        field.SetValue(target, ReadValue(prop.Value, field.FieldType, ctx, at, field.GetValue(target)));
                        continue;
                    }
                    var property = SerializedData.FindSettableStubProperty(type, prop.Name);
                    if (property != null)
                    {
                        object existing = property.GetMethod != null && property.GetMethod.IsPublic ? property.GetValue(target) : null;
                        property.SetValue(target, ReadValue(prop.Value, property.PropertyType, ctx, at, existing));
                        continue;
                    }
                    Debug.LogWarning("AssetLoader: " + ctx.File + ": unknown field '" + prop.Name + "' on " + type.FullName + " (" + where + ")");
                }
                catch (Exception e)
                {
                    Debug.LogWarning("AssetLoader: " + ctx.File + ": " + at + ": " + e.GetType().Name + ": " + e.Message);
                }
            }
        }

        private static object ReadValue(JToken tok, Type t, Context ctx, string where, object existing)
        {
            Type underlying = Nullable.GetUnderlyingType(t);
            if (tok == null || tok.Type == JTokenType.Null)
            {
                return t.IsValueType && underlying == null ? Activator.CreateInstance(t) : null;
            }
            if (underlying != null) t = underlying;

            if (t == typeof(string)) return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Newtonsoft.Json.Formatting.None);
            if (t.IsEnum)
            {
                if (tok.Type == JTokenType.String) return Enum.Parse(t, (string)tok);
                return Enum.ToObject(t, Convert.ToInt64(((JValue)tok).Value, CultureInfo.InvariantCulture));
            }
            if (t.IsPrimitive)
            {
                if (!(tok is JValue v)) throw new FormatException("expected a " + t.Name + ", got " + tok.Type);
                if (t == typeof(bool) && v.Type == JTokenType.Integer) return Convert.ToInt64(v.Value, CultureInfo.InvariantCulture) != 0;
                return Convert.ChangeType(v.Value, t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReadReference(tok, t, ctx, where);
            if (t.IsArray || SerializedData.IsList(t))
            {
                Type e = SerializedData.ElementType(t);
                if (!(tok is JArray items)) throw new FormatException("expected an array, got " + tok.Type);
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(ReadValue(items[i], e, ctx, where + "[" + i + "]", null), i);
                    return arr;
                }
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) list.Add(ReadValue(items[i], e, ctx, where + "[" + i + "]", null));
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) && tok is JObject map)
            {
                Type[] args = t.GetGenericArguments();
                var dict = (System.Collections.IDictionary)Activator.CreateInstance(t);
                foreach (JProperty p in map.Properties())
                {
                    dict[ReadValue(new JValue(p.Name), args[0], ctx, where, null)] = ReadValue(p.Value, args[1], ctx, where + "." + p.Name, null);
                }
                return dict;
            }
            if (tok is JObject obj && !t.IsInterface && !t.IsAbstract && t != typeof(object))
            {
                object target = existing != null && existing.GetType() == t ? existing : SerializedData.CreateInstance(t);
                FillObject(target, obj, ctx, where);
                return target;
            }
            if (tok is JArray keys && t == typeof(AnimationCurve))
            {
                return new AnimationCurve((Keyframe[])ReadValue(keys, typeof(Keyframe[]), ctx, where, null));
            }
            return tok.ToObject(t);
        }

        // { "ref": "Child/Grandchild", "component": "Type" } in this file, or { "asset": "path", "ref": ..., "component": ... }.
        private static Object ReadReference(JToken tok, Type t, Context ctx, string where)
        {
            if (!(tok is JObject obj))
            {
                Debug.LogWarning("AssetLoader: " + ctx.File + ": " + where + ": an object reference must be { \"ref\": ... } or { \"asset\": ... }");
                return null;
            }
            string refPath = (string)obj["ref"];
            string assetPath = (string)obj["asset"];
            string componentName = (string)obj["component"];
            Entry source = ctx.Entry;
            if (assetPath != null)
            {
                string rel = Normalize(assetPath);
                string file = FindFile(ctx.RootDir, rel + ".json");
                if (file == null)
                {
                    string text = FindTextFile(ctx.RootDir, rel);
                    if (text != null && refPath == null && componentName == null) return Coerce(LoadText(text), t, ctx.File);
                    Debug.LogError("AssetLoader: " + ctx.File + ": " + where + ": asset '" + assetPath + "' not found under " + ctx.RootDir);
                    return null;
                }
                source = GetEntry(Path.GetFullPath(file), ctx.RootDir);
                if (source == null) return null;
                if (refPath == null) refPath = "";
            }
            if (refPath == null)
            {
                Debug.LogWarning("AssetLoader: " + ctx.File + ": " + where + ": reference without \"ref\" or \"asset\"");
                return null;
            }
            refPath = refPath.Trim('/');
            Object target = null;
            if (source.Paths.TryGetValue(refPath, out GameObject go)) target = go;
            else if (refPath.Length == 0) target = source.Main;
            if (ReferenceEquals(target, null))
            {
                Debug.LogWarning("AssetLoader: " + ctx.File + ": " + where + ": no object at path '" + refPath + "'" + (assetPath != null ? " in " + assetPath : ""));
                return null;
            }
            if (componentName != null)
            {
                Type ct = SerializedData.FindType(componentName);
                GameObject owner = target as GameObject ?? (target as Component)?.gameObject;
                Component c = ct != null && owner != null ? owner.GetComponent(ct) : null;
                if (c == null)
                {
                    Debug.LogWarning("AssetLoader: " + ctx.File + ": " + where + ": no component '" + componentName + "' at '" + refPath + "'");
                    return null;
                }
                target = c;
            }
            return Coerce(target, t, ctx.File + ": " + where);
        }

        private static Object Coerce(Object target, Type t, string where)
        {
            if (ReferenceEquals(target, null)) return null;
            if (t.IsInstanceOfType(target)) return target;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && (typeof(Component).IsAssignableFrom(t) || t.IsInterface))
            {
                Component c = go.GetComponent(t);
                if (c != null) return c;
            }
            if (go != null && t == typeof(GameObject)) return go;
            Debug.LogWarning("AssetLoader: " + where + ": '" + target.name + "' (" + target.GetType().Name + ") is not a " + t.Name);
            return null;
        }
    }
}
