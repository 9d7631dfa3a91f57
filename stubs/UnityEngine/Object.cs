// Stand-in for the Unity engine (UnityEngine): Object (fake null, ids, Destroy, Instantiate, Find), ScriptableObject and plain assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] private readonly int instanceId = --nextInstanceId;
        [NonSerialized] private string objectName = "";
        [NonSerialized] internal bool isDestroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        public int GetInstanceID() => instanceId;

        // Engine.Reset starts the ids again, so a repeated run gives its objects the same ids.
        internal static void ResetInstanceIds() => nextInstanceId = 0;

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a), aliveB = IsAlive(b);
            if (!aliveA && !aliveB) return true;
            if (!aliveA || !aliveB) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- destruction ----

        public static void Destroy(Object obj)
        {
            if (IsAlive(obj)) Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsAlive(go)) return;
            // A target below the root marks its whole root here, unlike Unity, which applies
            // DontDestroyOnLoad only to root GameObjects and warns about any other.
            go.transform.root.gameObject.keptOnLoad = true;
        }

        // ---- instantiation ----

        // A copy of a GameObject (or of a component's GameObject, returning the copy's component) under parent, keeping its local placement.
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        // ---- finding ----

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) result.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.CallMessage(so, "Awake");
            Engine.CallMessage(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }

        public string text => content;
        public override string ToString() => content;
    }

    // Blank placeholders for art and sound: they carry a name only.
    public class Sprite : Object { }
    public class AudioClip : Object { }
}
