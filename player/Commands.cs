// A person's input as text commands: finding what a command names in the running scene, and delivering it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GamePlayer
{
    public static class Commands
    {
        /// <summary>Game classes (and engine UI classes) by simple name.</summary>
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type TypeByName(string name)
        {
            lock (types)
            {
                if (types.Count == 0)
                    foreach (Assembly a in new[] { typeof(TankManager).Assembly, typeof(Component).Assembly })
                        foreach (Type t in SafeTypes(a))
                            if (typeof(Component).IsAssignableFrom(t) && !types.ContainsKey(t.Name)) types[t.Name] = t;
                return types.TryGetValue(name, out Type found) ? found : null;
            }
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Live components of a type, active ones first, in creation order.</summary>
        public static List<Component> ComponentsOf(Type t)
        {
            Object[] active = Object.FindObjectsOfType(t);
            return active.Cast<Component>().ToList();
        }

        /// <summary>The scene's component of a class (the first active one).</summary>
        public static Component Find(string typeName)
        {
            Type t = TypeByName(typeName);
            return t == null ? null : ComponentsOf(t).FirstOrDefault();
        }

        /// <summary>"Type#n": the n-th active component of a class; else the active GameObject named so (or a path a/b).</summary>
        public static GameObject FindObject(string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
            {
                Type t = TypeByName(name.Substring(0, hash));
                if (t == null) return null;
                List<Component> list = ComponentsOf(t);
                return n >= 0 && n < list.Count ? list[n].gameObject : null;
            }
            return GameObject.Find(name);
        }

        /// <summary>The values a person types or picks into the engine's input controls.</summary>
        static readonly Dictionary<Type, string> InputValues = new Dictionary<Type, string>
        {
            { typeof(InputField), "set_text" }, { typeof(Dropdown), "set_value" }, { typeof(Toggle), "set_isOn" },
        };

        /// <summary>What "click Type.Method" may reach, as a person can in the scene: a game class's public OnClick… handler, or an input control's value.</summary>
        public static bool IsPersonsInput(Type type, string method)
        {
            if (InputValues.TryGetValue(type, out string setter)) return method == setter;
            return type.Assembly == typeof(TankManager).Assembly && method.StartsWith("OnClick", StringComparison.Ordinal)
                && type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Any(m => m.Name == method);
        }

        /// <summary>Calls a method (any access) on target with string arguments converted to its parameters.</summary>
        public static object Invoke(object target, string method, string[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) throw new MissingMethodException(target.GetType().Name, method);
            ParameterInfo[] ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Length ? ConvertArg(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            try
            {
                object result = m.Invoke(target, values);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Engine.Exceptions.Add(inner);
                Engine.Log("ERROR: " + inner);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition)
                    .Where(x => x.GetParameters().Length >= argCount && x.GetParameters().Count(p => !p.IsOptional) <= argCount)
                    .OrderBy(x => x.GetParameters().Length)
                    .FirstOrDefault();
                if (m != null) return m;
            }
            return null;
        }

        static object ConvertArg(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(double)) return double.Parse(s, CultureInfo.InvariantCulture);
            if (typeof(ScriptableObject).IsAssignableFrom(t))
                return Resources.Load(s, t); // a data asset by its Resources path, e.g. DataItem/MainGun/mainGun0
            if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
            {
                GameObject go = FindObject(s);
                if (go == null) return null;
                return t == typeof(GameObject) ? (object)go : go.GetComponent(t);
            }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>A click on an object: its Button's onClick, else its pointer-click handlers, else a button below it, else a mouse press on its collider.</summary>
        public static bool Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                if (!button.interactable) { Engine.Log("(button " + go.name + " is not interactable)"); return true; }
                PointerDown(go, ScreenPosition(go));
                PointerUp(go, ScreenPosition(go));
                button.onClick.Invoke();
                return true;
            }
            Vector2 pos = ScreenPosition(go);
            if (go.GetComponents<MonoBehaviour>().Any(c => c is IPointerClickHandler || c is IPointerDownHandler))
            {
                PointerDown(go, pos);
                PointerUp(go, pos);
                var data = new PointerEventData { position = pos, pressPosition = pos };
                foreach (IPointerClickHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToList())
                    Safe(() => h.OnPointerClick(data));
                return true;
            }
            var below = go.GetComponentsInChildren<Button>().FirstOrDefault();
            if (below != null) return Click(below.gameObject);
            // A world object with a collider: a mouse press there (the engine sends OnMouseDown to what is under the pointer); released on the next frames.
            if (go.GetComponentInChildren<Collider2D>() != null)
            {
                Input.SetMousePosition(pos);
                Input.SetMouseButton(0, true);
                Engine.Frame();
                Input.SetMouseButton(0, false);
                return true;
            }
            // Else the press goes to the nearest object above that takes it (a swiper's page: the swiper).
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                if (t.GetComponents<MonoBehaviour>().Any(c => c is IPointerClickHandler || c is IPointerDownHandler)) return Click(t.gameObject);
            return false;
        }

        public static void PointerDown(GameObject go, Vector2 pos)
        {
            var data = new PointerEventData { position = pos, pressPosition = pos };
            foreach (IPointerDownHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerDownHandler>().ToList())
                Safe(() => h.OnPointerDown(data));
        }

        public static void PointerUp(GameObject go, Vector2 pos)
        {
            var data = new PointerEventData { position = pos };
            foreach (IPointerUpHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerUpHandler>().ToList())
                Safe(() => h.OnPointerUp(data));
        }

        public static void PointerExit(GameObject go, Vector2 pos)
        {
            var data = new PointerEventData { position = pos };
            foreach (IPointerExitHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerExitHandler>().ToList())
                Safe(() => h.OnPointerExit(data));
        }

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                Engine.Exceptions.Add(e);
                Engine.Log("ERROR: " + e);
            }
        }

        /// <summary>Where an object is on the screen: UI (RectTransform) positions are screen pixels; world objects go through the main camera.</summary>
        public static Vector2 ScreenPosition(GameObject go)
        {
            if (go.transform is RectTransform) return go.transform.position;
            Camera cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
        }
    }
}
