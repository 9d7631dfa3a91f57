// Stand-in for the Unity engine (UnityEngine): what Instantiate copies (serializable fields by the engine's rules) and how.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are the engine's serialization marks.

namespace UnityEngine
{
    // The player fills a scene's references through the same list.
    public static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Public non-[NonSerialized] and [SerializeField] fields, from the class up through its bases, of serializable types.
        public static FieldInfo[] Of(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
                var list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                return cache[type] = list.ToArray();
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            return IsElementType(t);
        }

        private static bool IsElementType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return t.IsSerializable;
        }

        internal static bool IsPlainSerializable(Type t)
            => !typeof(Object).IsAssignableFrom(t) && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && IsElementType(t)
               && !(t.IsValueType && t.Assembly == typeof(Object).Assembly);

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)SerializedFields.NewInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>(), 0);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // Any other Object (a material, say) comes back as a new instance with only its
                // name set and none of its data copied, unlike Unity, which copies the object's
                // data.
                var copy = (Object)SerializedFields.NewInstance(original.GetType());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var pairs = new List<(GameObject src, GameObject dst)>();
            GameObject dstRoot = Build(srcRoot, null, map, pairs);
            dstRoot.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs)
                for (int i = 1; i < src.components.Count; i++)
                {
                    Component from = src.components[i];
                    Component to = dst.components[i];
                    CopyFields(from, to, map, 0);
                    // Not awoken yet, so this sends nothing.
                    if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                }

            // Under a parent the copy keeps the original's local placement; without one, its world placement.
            Transform st = srcRoot.transform, dt = dstRoot.transform;
            dt.SetParentRaw(parent);
            CopyTransform(st, dt);
            if (parent == null)
            {
                dt.localPosition = st.position;
                dt.localRotation = st.rotation;
            }

            foreach (var (_, dst) in pairs)
                foreach (Component c in dst.components.ToList())
                    if (!c.isDestroyed) Engine.OnComponentCreated(c);

            return map[original];
        }

        private static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(GameObject, GameObject)> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform);
            dst.activeSelfFlag = src.activeSelfFlag;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.transform.SetParentRaw(parent);
                CopyTransform(src.transform, dst.transform);
            }
            for (int i = 1; i < src.components.Count; i++)
            {
                Component from = src.components[i];
                var to = (Component)SerializedFields.NewInstance(from.GetType());
                dst.AttachRaw(to);
                map[from] = to;
            }
            pairs.Add((src, dst));
            foreach (Transform child in src.transform.children.ToList())
                Build(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        private static void CopyTransform(Transform src, Transform dst)
        {
            if (src is RectTransform sr && dst is RectTransform dr)
            {
                dr.anchorMin = sr.anchorMin;
                dr.anchorMax = sr.anchorMax;
                dr.pivot = sr.pivot;
                dr.sizeDelta = sr.sizeDelta;
                dr.anchoredPosition3D = sr.anchoredPosition3D;
            }
            else dst.localPosition = src.localPosition;
            dst.localRotation = src.localRotation;
            dst.localScale = src.localScale;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields.Of(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field of a plain [Serializable] class stays null in the copy here, while
                // Unity's serializer cannot keep null there and gives the copy a new default
                // instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            if (t.IsArray)
            {
                var src = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) copy.SetValue(CopyValue(src.GetValue(i), map, depth), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (!SerializedFields.IsPlainSerializable(t) || depth >= 10) return value;
            object result = SerializedFields.NewInstance(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
