// The player's scene building: what loading a Unity scene does to its objects. Creates GameObjects with the
// game's components, fills every serialized reference the way a saved scene holds it, calls OnValidate once
// (as saving the scene in the editor does) and wakes the scene.
#pragma warning disable SYSLIB0050 // the engine's serialization rules are the [Serializable]/[NonSerialized] marks
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GamePlayer
{
    /// <summary>
    /// Builds one scene. Roots are added by the scene's table (Scenes.cs); Fill then walks every component
    /// and fills its serialized engine-object fields:
    /// - a table entry (SceneTable.Refs) for "Type.field" decides first;
    /// - prefab fields (name contains "prefab", poolObj, or listed in SceneTable.PrefabFields) get an
    ///   asset template: an inactive-for-the-engine copy source, only woken once Instantiate'd;
    /// - a type the scene holds once (a root of the table, or a class with a static instance of itself)
    ///   is the scene's own component; arrays of such types get all of them;
    /// - anything else gets a new child GameObject named after the field with that component
    ///   (arrays: SceneTable.Counts elements, default 1), filled the same way;
    /// - Sprite/AudioClip/other art: a blank placeholder named after the field; ScriptableObjects: a
    ///   Resources asset where the table names one, else an empty instance.
    /// </summary>
    public sealed class SceneBuilder
    {
        const int MaxDepth = 8;

        sealed class Context
        {
            public readonly List<Component> Components = new List<Component>();
            public bool IsPrefab;
        }

        readonly Context scene = new Context();
        readonly Dictionary<Component, Context> contextOf = new Dictionary<Component, Context>();
        readonly Dictionary<Component, int> depthOf = new Dictionary<Component, int>();
        readonly Queue<Component> pending = new Queue<Component>();
        readonly HashSet<Type> rootTypes = new HashSet<Type>();
        readonly List<Component> all = new List<Component>();

        public readonly string SceneName;

        /// <summary>Logs the scene's growth (env PLAYER_DEBUG set).</summary>
        public static bool Debug = Environment.GetEnvironmentVariable("PLAYER_DEBUG") != null;

        public static string PathOf(Transform t)
        {
            string p = t.name;
            for (Transform x = t.parent; x != null; x = x.parent) p = x.name + "/" + p;
            return p;
        }

        public SceneBuilder(string sceneName)
        {
            SceneName = sceneName;
        }

        // ---- adding objects ----

        /// <summary>A root GameObject of the scene with the given components (the first one is returned).</summary>
        public Component Root(string name, params Type[] types)
        {
            return Add(name, null, types);
        }

        public T Root<T>(string name = null) where T : Component
        {
            return (T)Root(name ?? typeof(T).Name, typeof(T));
        }

        /// <summary>A GameObject under parent (null: a root) with the given components, part of the scene.</summary>
        public Component Add(string name, Transform parent, params Type[] types)
        {
            foreach (Type t in types) rootTypes.Add(t);
            // A UI component turns the object's Transform into a RectTransform as it is added (the engine does that).
            GameObject go = NewObject(name, parent, false);
            Component first = null;
            foreach (Type t in types)
            {
                Component c = AddComponent(go, t, scene, parent == null ? 0 : DepthOf(parent) + 1);
                if (first == null) first = c;
            }
            return first;
        }

        public T Child<T>(Component parent, string name) where T : Component
        {
            return (T)Add(name, parent.transform, typeof(T));
        }

        /// <summary>A plain GameObject (no components) under parent.</summary>
        public GameObject Object(string name, Transform parent, bool rect = false)
        {
            return NewObject(name, parent, rect);
        }

        static GameObject NewObject(string name, Transform parent, bool rect)
        {
            GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null)
            {
                if (parent is RectTransform && !(go.transform is RectTransform)) go.AddComponent(typeof(RectTransform));
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        int DepthOf(Transform t)
        {
            int d = 0;
            for (Transform p = t; p != null && p.parent != null; p = p.parent) d++;
            return d;
        }

        Component AddComponent(GameObject go, Type type, Context ctx, int depth)
        {
            Component c = go.GetComponent(type);
            if (c == null || typeof(Transform).IsAssignableFrom(type) == false)
                c = go.AddComponent(type);
            Register(go, ctx, depth);
            foreach (Type companion in SceneTable.CompanionsOf(type))
                if (go.GetComponent(companion) == null)
                    AddComponent(go, companion, ctx, depth);
            foreach (Action<SceneBuilder, Component> setup in SceneTable.SetupsOf(type))
                setup(this, c);
            return c;
        }

        // Every component of go not yet known becomes part of ctx and waits to be filled.
        void Register(GameObject go, Context ctx, int depth)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (contextOf.ContainsKey(c)) continue;
                contextOf[c] = ctx;
                depthOf[c] = depth;
                ctx.Components.Add(c);
                all.Add(c);
                if (Debug && all.Count % 500 == 0) Engine.Log("(scene " + SceneName + ": " + all.Count + " components; " + c.GetType().Name + " " + PathOf(c.transform) + ")");
                pending.Enqueue(c);
            }
        }

        /// <summary>An asset (prefab) template: an object the engine never wakes, updates or finds; Instantiate copies it.</summary>
        public Component Prefab(Type type, string name, int depth = 0)
        {
            GameObject root = new GameObject(name);
            Engine.MarkAsAsset(root);
            var ctx = new Context { IsPrefab = true };
            if (type == typeof(GameObject) || type == typeof(Transform))
            {
                Register(root, ctx, depth);
                return root.transform;
            }
            return AddComponent(root, SceneTable.ConcreteOf(type), ctx, depth);
        }

        // ---- filling ----

        /// <summary>Fills all pending components (and what filling them creates), then OnValidate, then wakes the scene.</summary>
        public void Finish()
        {
            Fill();
            foreach (Component c in all.ToList())
                CallOnValidate(c);
            // OnValidate may have filled fields from components; nothing new is created there.
            Engine.FlushAwake();
        }

        public void Fill()
        {
            while (pending.Count > 0)
            {
                Component c = pending.Dequeue();
                if (!c) continue;
                FillObject(c, c, c.GetType(), "", 0);
            }
        }

        static void CallOnValidate(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try
                {
                    m.Invoke(c, null);
                }
                catch (TargetInvocationException e)
                {
                    Engine.Log("ERROR: OnValidate of " + c.name + " (" + c.GetType().Name + "): " + (e.InnerException ?? e));
                    Engine.Exceptions.Add(e.InnerException ?? e);
                }
                return;
            }
        }

        static bool IsEngineObject(Type t) => typeof(Object).IsAssignableFrom(t);

        static Type ElementOf(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !IsEngineObject(t) && t != typeof(string) && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0
                   && !typeof(Delegate).IsAssignableFrom(t) && ElementOf(t) == null
                   && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                   && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // Fills the engine-object fields of target (the component itself, or a plain serializable object inside it).
        void FillObject(Component owner, object target, Type type, string prefix, int nesting)
        {
            if (nesting > 3) return;
            // A component with a Canvas of its own keeps its other UI inside that canvas: fill the canvas first.
            Transform uiParent = null;
            if (nesting == 0 && !(owner is Canvas))
            {
                FieldInfo cf = UnityEngine.SerializedFields.Of(type).FirstOrDefault(f => f.FieldType == typeof(Canvas));
                if (cf != null && !SceneTable.Skip.Contains(SceneTable.KeyOf(target.GetType(), cf)))
                {
                    var canvas = cf.GetValue(target) as Canvas;
                    if (!canvas)
                    {
                        canvas = (Canvas)Resolve(owner, cf.Name, typeof(Canvas));
                        cf.SetValue(target, canvas);
                    }
                    if (canvas && Below(canvas.transform, owner.transform)) uiParent = canvas.transform;
                }
            }
            foreach (FieldInfo f in UnityEngine.SerializedFields.Of(type))
            {
                string key = SceneTable.KeyOf(target.GetType(), f);
                string name = prefix + FieldName(f);
                if (SceneTable.Skip.Contains(key)) continue;
                object current = f.GetValue(target);
                if (SceneTable.Refs.TryGetValue(key, out Func<SceneBuilder, Component, object> make))
                {
                    if (!IsSet(current))
                    {
                        object v = make(this, owner);
                        if (v != null) f.SetValue(target, Convert(v, f.FieldType));
                    }
                    continue;
                }
                Type ft = f.FieldType;
                Type et = ElementOf(ft);
                Transform parent = ParentFor(owner, target, key, uiParent);
                if (IsEngineObject(ft))
                {
                    if (current is Object o && o) continue;
                    object v = Resolve(owner, name, ft, SceneTable.PrefabFields.Contains(key), parent);
                    if (v != null) f.SetValue(target, v);
                }
                else if (et != null && IsEngineObject(et))
                {
                    if (current is IList list && list.Count > 0)
                    {
                        // A sized array of empty slots (new GameObject[4]): each slot gets its object.
                        for (int i = 0; i < list.Count; i++)
                            if (!(list[i] is Object e && e))
                                list[i] = Resolve(owner, name + "[" + i + "]", et, SceneTable.PrefabFields.Contains(key), parent);
                        continue;
                    }
                    int count = SceneTable.Counts.TryGetValue(key, out int n) ? n : DefaultCount(et);
                    var items = new List<object>();
                    if (!SceneTable.PrefabFields.Contains(key) && !IsPrefabName(f.Name) && IsShared(owner, et))
                        items.AddRange(ContextOf(owner).Components.Where(c => et.IsInstanceOfType(c)));
                    else if (!ft.IsArray && et.Assembly != typeof(Object).Assembly && !SceneTable.Counts.ContainsKey(key))
                    {
                        // A list of the game's own components is what the class collects at run time.
                    }
                    else
                        for (int i = 0; i < count; i++)
                        {
                            object v = Resolve(owner, name + "[" + i + "]", et, SceneTable.PrefabFields.Contains(key), parent);
                            if (v != null) items.Add(v);
                        }
                    f.SetValue(target, Convert(items, ft));
                }
                else if (et != null)
                {
                    if (current == null) f.SetValue(target, Convert(new List<object>(), ft));
                    else if (IsPlainSerializable(et))
                        foreach (object item in (IList)current)
                            if (item != null) FillObject(owner, item, item.GetType(), name + ".", nesting + 1);
                }
                else if (IsPlainSerializable(ft))
                {
                    if (current == null)
                    {
                        current = Activator.CreateInstance(ft, true);
                        f.SetValue(target, current);
                    }
                    FillObject(owner, current, ft, name + ".", nesting + 1);
                }
            }
        }

        // Art arrays are indexed by kinds (buy types, sound indexes, frames): a few blank ones each.
        static int DefaultCount(Type element)
        {
            return element == typeof(Sprite) || element == typeof(AudioClip) ? 6 : 1;
        }

        // Where a new object for the field goes: under the object of another field (SceneTable.Parents), else under the owner.
        Transform ParentFor(Component owner, object target, string key, Transform uiParent)
        {
            if (!SceneTable.Parents.TryGetValue(key, out string other)) return uiParent ?? owner.transform;
            FieldInfo f = SceneTable.FindField(target.GetType(), other);
            object v = f?.GetValue(target);
            if (!(v is Object o && o))
            {
                v = Resolve(owner, other, f.FieldType);
                f.SetValue(target, v);
            }
            return v is GameObject g ? g.transform : v is Component c ? c.transform : owner.transform;
        }

        static bool Below(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        // An auto-property's backing field is named after the property.
        static string FieldName(FieldInfo f)
        {
            string n = f.Name;
            return n.StartsWith("<") && n.Contains(">k__") ? n.Substring(1, n.IndexOf('>') - 1) : n;
        }

        static bool IsSet(object v)
        {
            if (v is Object o) return o;
            if (v is IList l) return l.Count > 0;
            return false;
        }

        /// <summary>Converts a single object or a list of objects to the field's type (array, List&lt;T&gt; or single).</summary>
        public static object Convert(object value, Type fieldType)
        {
            Type et = ElementOf(fieldType);
            if (et == null)
            {
                if (value is IList l && !fieldType.IsInstanceOfType(value)) value = l.Count > 0 ? l[0] : null;
                if (value is Component c && fieldType == typeof(GameObject)) return c.gameObject;
                if (value is GameObject g && typeof(Component).IsAssignableFrom(fieldType)) return g.GetComponent(fieldType);
                return value;
            }
            if (fieldType.IsInstanceOfType(value)) return value;
            var items = value is IList list ? list.Cast<object>().ToList() : new List<object> { value };
            items = items.Select(i => Convert(i, et)).ToList();
            if (fieldType.IsArray)
            {
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var result = (IList)Activator.CreateInstance(fieldType);
            foreach (object i in items) result.Add(i);
            return result;
        }

        Context ContextOf(Component c) => contextOf.TryGetValue(c, out Context ctx) ? ctx : scene;

        static bool IsPrefabName(string field)
        {
            return field.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || field == "poolObj";
        }

        // A type the scene holds once: a root type of the table, or a class keeping a static instance of itself.
        bool IsShared(Component owner, Type t)
        {
            if (t.Assembly == typeof(Object).Assembly) return false;
            if (rootTypes.Any(r => t.IsAssignableFrom(r))) return true;
            return IsSingleton(t);
        }

        public static bool IsSingleton(Type t)
        {
            for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
                if (b.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(f => f.FieldType == b || f.FieldType == t))
                    return true;
            return false;
        }

        /// <summary>What a field named name of type type on owner refers to in this scene.</summary>
        public object Resolve(Component owner, string name, Type type, bool prefab = false, Transform parent = null)
        {
            if (parent == null) parent = owner.transform;
            Context ctx = ContextOf(owner);
            int depth = depthOf.TryGetValue(owner, out int d) ? d + 1 : 1;
            if (depth > MaxDepth) return null;
            bool isComponent = typeof(Component).IsAssignableFrom(type);
            if ((prefab || IsPrefabName(name)) && (isComponent || type == typeof(GameObject)))
            {
                Component template = Prefab(type == typeof(GameObject) ? typeof(Transform) : type, name, depth);
                return type == typeof(GameObject) ? (object)template.gameObject : template;
            }
            if (type == typeof(GameObject))
                return NewObject(name, parent, false);
            // A class's own "transform" field (kept to skip the engine's lookup) is its own Transform.
            if (type == typeof(Transform) && name == "transform")
                return owner.transform;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                GameObject go = NewObject(name, parent, type == typeof(RectTransform));
                return go.transform;
            }
            if (type == typeof(Camera))
                return MainCamera();
            if (isComponent)
            {
                // The owner's own object, then the objects above it (a part pointing back at its whole).
                if (type.Assembly != typeof(Object).Assembly || type == typeof(Rigidbody2D))
                    for (Transform t = owner.transform; t != null; t = t.parent)
                    {
                        Component near = t.GetComponents<Component>().FirstOrDefault(c => c != owner && type.IsInstanceOfType(c));
                        if (near != null) return near;
                    }
                else
                {
                    Component same = owner.GetComponents<Component>().FirstOrDefault(c => c != owner && type.IsInstanceOfType(c) && !(c is Transform));
                    if (same != null && !(same is Graphic)) return same;
                }
                if (IsShared(owner, type))
                {
                    Component found = ctx.Components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
                    if (found != null) return found;
                }
                Type concrete = SceneTable.ConcreteOf(type);
                if (concrete.IsAbstract) return null;
                GameObject go = NewObject(name, parent, false);
                return AddComponent(go, concrete, ctx, depth);
            }
            // Data assets come from the table (SceneTable.Refs); others stay empty.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return null;
            if (type.IsAbstract || type == typeof(Object)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>The scene's camera (tagged MainCamera), made once per scene.</summary>
        public Camera MainCamera()
        {
            Component found = scene.Components.FirstOrDefault(c => c is Camera);
            if (found != null) return (Camera)found;
            var cam = (Camera)Add("Main Camera", null, typeof(Camera));
            cam.gameObject.tag = "MainCamera";
            return cam;
        }

        /// <summary>The scene's component of type T (first made), or null.</summary>
        public T Find<T>() where T : Component => (T)scene.Components.FirstOrDefault(c => c is T);

        public IEnumerable<T> FindAll<T>() where T : Component => scene.Components.OfType<T>();
    }
}
