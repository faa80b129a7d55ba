// Stand-in for Unity's engine (UnityEngine): Object.Instantiate — clones a GameObject tree (or a ScriptableObject / other
// asset object) the way Unity's serializer does. The clone is built dormant (constructors and field initializers run, so
// non-serialized fields start at their defaults), its serialized fields are copied (SerializedData's rules: deep for
// [Serializable] classes/structs, arrays, List<T>; references to objects inside the cloned tree point at the clones,
// others stay), ISerializationCallbackReceiver gets OnBeforeSerialize on the source and OnAfterDeserialize on the copy.
// Engine state the stand-ins keep outside serialized fields is copied explicitly: name ("(Clone)" on the root), active,
// layer, tag, enabled, Transform local position/rotation/scale and RectTransform's own public settable properties.
// Then the root is parented/placed and brought alive (Awake/OnEnable).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        public static T Instantiate<T>(T original) where T : Object => (T)CloneInternal(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)CloneInternal(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)CloneInternal(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)CloneInternal(original, parent, true, position, rotation);

        private static Object CloneInternal(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo != null) return CloneTree(original, sourceGo, parent, worldPositionStays, position, rotation);
            return CloneAsset(original);
        }

        private static Object CloneTree(Object original, GameObject sourceGo, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            var remap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            using (Host.Dormant())
            {
                root = CloneNode(sourceGo, null, remap, pairs);
                root.name = sourceGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> pair in pairs) CopyComponent(pair.Key, pair.Value, remap);

                Transform src = sourceGo.transform;
                Transform dst = root.transform;
                if (parent != null)
                {
                    if (position.HasValue || worldPositionStays)
                    {
                        dst.SetParent(parent, false);
                        dst.position = position ?? src.position;
                        dst.rotation = rotation ?? src.rotation;
                    }
                    else
                    {
                        dst.SetParent(parent, false);
                    }
                }
                else if (position.HasValue)
                {
                    dst.position = position.Value;
                    dst.rotation = rotation ?? Quaternion.identity;
                }
                else if (src.parent != null)
                {
                    dst.position = src.position;
                    dst.rotation = src.rotation;
                }
            }
            Host.BringAlive(root);
            return remap[original];
        }

        // Creates the dormant clone of one GameObject and its children, mapping every source object to its clone.
        private static GameObject CloneNode(GameObject src, Transform dstParent, Dictionary<Object, Object> remap, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name);
            if (dstParent != null) dst.transform.SetParent(dstParent, false);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.SetActive(src.activeSelf);
            remap[src] = dst;

            var claimed = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            foreach (Component c in src.GetComponents<Component>())
            {
                if (!IsAlive(c)) continue;
                Component copy = ClaimOrAddComponent(dst, c.GetType(), claimed);
                if (copy == null) continue;
                remap[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }

            Transform st = src.transform;
            for (int i = 0; i < st.childCount; i++) CloneNode(st.GetChild(i).gameObject, dst.transform, remap, pairs);
            return dst;
        }

        // The component of this type for a node being cloned or loaded, added to `claimed`: the node's Transform (made a
        // RectTransform if asked), else one of exactly this type already added (e.g. by [RequireComponent]) and not yet
        // claimed, else a new one. Null when none could be added.
        internal static Component ClaimOrAddComponent(GameObject go, Type type, HashSet<Component> claimed)
        {
            Component claim = null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (typeof(RectTransform).IsAssignableFrom(type) && !(go.transform is RectTransform)) go.AddComponent(typeof(RectTransform));
                claim = go.transform;
            }
            else
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (c != null && c.GetType() == type && !(c is Transform) && !claimed.Contains(c))
                    {
                        claim = c;
                        break;
                    }
                }
                if (claim == null) claim = go.AddComponent(type);
            }
            if (claim != null) claimed.Add(claim);
            return claim;
        }

        private static void CopyComponent(Component src, Component dst, IDictionary<Object, Object> remap)
        {
            if (src is Transform st)
            {
                Transform dt = (Transform)dst;
                dt.localPosition = st.localPosition;
                dt.localRotation = st.localRotation;
                dt.localScale = st.localScale;
                if (st is RectTransform && dt is RectTransform) CopyRectTransform(st, dt);
            }
            if (src is ISerializationCallbackReceiver before) before.OnBeforeSerialize();
            SerializedData.CopyFields(src, dst, remap, 0);
            CopyEnabled(src, dst);
            if (dst is ISerializationCallbackReceiver after) after.OnAfterDeserialize();
        }

        private static void CopyRectTransform(Transform src, Transform dst)
        {
            foreach (PropertyInfo p in typeof(RectTransform).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (p.GetMethod == null || p.SetMethod == null || !p.SetMethod.IsPublic || !p.PropertyType.IsValueType) continue;
                if (p.GetIndexParameters().Length != 0) continue;
                p.SetValue(dst, p.GetValue(src));
            }
        }

        // enabled of Behaviour and of the other stand-ins that have one (Renderer, ...).
        internal static void CopyEnabled(Component src, Component dst)
        {
            PropertyInfo p = src.GetType().GetProperty("enabled", BindingFlags.Instance | BindingFlags.Public);
            if (p == null || p.PropertyType != typeof(bool) || p.SetMethod == null || !p.SetMethod.IsPublic) return;
            p.SetValue(dst, p.GetValue(src));
        }

        private static Object CloneAsset(Object original)
        {
            var remap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Object copy;
            using (Host.Dormant())
            {
                copy = original is ScriptableObject
                    ? ScriptableObject.CreateInstance(original.GetType())
                    : (Object)SerializedData.CreateInstance(original.GetType());
                remap[original] = copy;
                if (original is ISerializationCallbackReceiver before) before.OnBeforeSerialize();
                SerializedData.CopyFields(original, copy, remap, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ISerializationCallbackReceiver after) after.OnAfterDeserialize();
            }
            if (copy is ScriptableObject so) Host.BringAlive(so);
            return copy;
        }
    }
}
