// Stand-in for the Unity engine (UnityEngine): GameObject (components, active state, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool keptOnLoad;
        [NonSerialized] internal bool isAsset;

        /// <summary>
        /// Any int is accepted here, while Unity's layer setter only takes 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be set here, unlike Unity, whose tag setter throws for a tag not defined
        /// in the tag manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            AttachRaw(rect ? new RectTransform() : new Transform());
            Engine.RegisterObject(this);
            if (components == null) return;
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // Used by Instantiate: a bare object with the right kind of Transform and no lifecycle yet.
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            AttachRaw(rect ? new RectTransform() : new Transform());
            Engine.RegisterObject(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag || isDestroyed) return false;
                Transform p = transform.parentTransform;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        // Active by its own flag and its parents' flags (true inside a prefab asset too).
        internal bool ActiveInTree => activeSelfFlag && !isDestroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.ActiveInTree);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || isDestroyed) return;
            Engine.ChangeActivation(this, () => activeSelfFlag = value);
        }

        // ---- components ----

        internal void AttachRaw(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform)) SwapToRectTransform();
                return transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (Engine.NeedsRectTransform(componentType)) SwapToRectTransform();
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachRaw(c);
            Engine.OnComponentCreated(c);
            return c;
        }

        // A UI component turns a plain Transform into a RectTransform, keeping parent, children and values.
        internal void SwapToRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            var rt = new RectTransform();
            rt.owner = this;
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children) child.parentTransform = rt;
            components[0] = rt;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            old.isDestroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        internal List<object> GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<object>();
            Collect(this, type, includeInactive, result);
            return result;
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<object> result)
        {
            if (!includeInactive && !go.ActiveInTree) return;
            foreach (Component c in go.components)
                if (type.IsInstanceOfType(c)) result.Add(c);
            foreach (Transform child in go.transform.children.ToList())
                Collect(child.gameObject, type, includeInactive, result);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.gameObject.ActiveInTree) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.LiveObjects().Where(g => g.transform.parentTransform == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

    }
}
