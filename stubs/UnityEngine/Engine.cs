// Stand-in for Unity's engine loop: the scene's objects, the messages it sends by name (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy, OnGUI), coroutines, Instantiate and Destroy, and the host side that
// the example drives: a frame with its input, and the printed screen. Not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 30;

        /// <summary>The player's number (1 or 2) in this load context; it names the PlayerPrefs file.</summary>
        public static int player = 1;
        public static TextWriter Out = Console.Out;
        public static TextWriter Err = Console.Error;
        public static bool quit;
        public static int frameCount;

        internal static bool loaded;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Routine
        {
            public IEnumerator body;
            public string name;
            public int frame;
            public float resumeAt;
        }

        internal static void AddRoot(GameObject go)
        {
            go.inScene = true;
            roots.Add(go);
        }

        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Walk(child.gameObject))
                    yield return g;
        }

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in roots.ToArray()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf || go.destroyed) return;
            list.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }

        /// <summary>Takes an object out of the scene, to serve as a prefab.</summary>
        public static void Prefab(GameObject go)
        {
            roots.Remove(go);
            foreach (var g in Walk(go)) g.inScene = false;
        }

        /// <summary>Sends Awake and OnEnable to the active objects of the scene built so far.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (var go in ActiveObjects())
                foreach (var c in go.components.ToArray())
                    if (go.activeInHierarchy) Wake(c);
        }

        internal static void Activation(GameObject go, bool active)
        {
            if (!loaded) return;
            var list = new List<GameObject> { go };
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
            foreach (var g in list)
                foreach (var c in g.components.ToArray())
                {
                    if (active && g.activeInHierarchy) Wake(c);
                    else if (!active && c is MonoBehaviour mb) { Sleep(mb); mb.routines.Clear(); }
                }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.live && c.go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
        }

        internal static void Sleep(Behaviour b)
        {
            if (b.live) { b.live = false; Call(b, "OnDisable"); }
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= args) { found = m; break; }
            return methods[(type, name, args)] = found;
        }

        /// <summary>Calls a message by name, as Unity does, private ones and a base class's included.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Err.WriteLine(e.InnerException);
            }
            return true;
        }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator body, string name)
        {
            var r = new Routine { body = body, name = name };
            if (Step(r)) mb.routines.Add(r);
            // The returned handle is empty, unlike Unity's, which can be passed to StopCoroutine
            // or yielded to wait for that coroutine to finish.
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            r.frame = frameCount;
            if (!r.body.MoveNext()) return false;
            // Only WaitForSeconds delays here, so any other yielded value, a Coroutine included,
            // resumes on the next frame; Unity also waits on other yield instructions and on
            // nested coroutines.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds - frameTime / 2 : 0;
            return true;
        }

        internal static Object Instantiate(Object original, Vector3? position)
        {
            var source = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            copy.name += "(Clone)";
            foreach (var g in Walk(copy)) g.inScene = true;
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.localPosition = position.Value;
            AddRoot(copy);
            if (copy.activeSelf) Activation(copy, true);
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>Copies what Unity would serialize: public fields of plain values and of objects, the
        /// latter pointed at the copy when they lie inside the copied hierarchy.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            // Only public fields are copied, and only plain values, strings, Objects and Object
            // arrays among them, so lists and serializable classes keep their defaults; Unity also
            // copies those and private fields marked SerializeField.
            for (var t = from.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, o != null && map.TryGetValue(o, out var m) ? m : o);
                    else if (v is Object[] arr)
                    {
                        var a = (Object[])arr.Clone();
                        for (int i = 0; i < a.Length; i++)
                            if (a[i] != null && map.TryGetValue(a[i], out var m)) a[i] = m;
                        f.SetValue(to, a);
                    }
                    else if (f.FieldType.IsValueType || f.FieldType == typeof(string)) f.SetValue(to, v);
                }
        }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.components)
                    if (c is Behaviour b && b.live) list.Add(b);
            return list;
        }

        /// <summary>Runs one frame of 1/30 s: Start, Update, coroutines, then the destroys.</summary>
        public static void Frame()
        {
            frameCount++;
            var live = Live();
            foreach (var b in live)
                if (!b.started && b.live) { b.started = true; Call(b, "Start"); }
            foreach (var b in live)
                if (b.live) Call(b, "Update");
            // Coroutines run only for live behaviours, so setting enabled to false pauses them
            // here, whereas in Unity they keep running until the object is deactivated or
            // destroyed.
            foreach (var b in live)
                if (b is MonoBehaviour mb)
                    foreach (var r in mb.routines.ToArray())
                        if (r.frame < frameCount && Time.time >= r.resumeAt && mb.routines.Contains(r) && !Step(r))
                            mb.routines.Remove(r);
            Flush();
            Input.EndFrame();
        }

        static void Flush()
        {
            var list = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    if (go.activeInHierarchy) Activation(go, false);
                    foreach (var g in Walk(go))
                        foreach (var c in g.components)
                        {
                            if (c is Behaviour b && b.awoken) Call(c, "OnDestroy");
                            c.destroyed = true;
                        }
                    foreach (var g in Walk(go)) g.destroyed = true;
                    go.transform.parent = null;
                    roots.Remove(go);
                }
                else if (o is Component c)
                {
                    if (c is Behaviour b) Sleep(b);
                    c.go.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        /// <summary>The printed screen: each active object that draws something, then what OnGUI draws.</summary>
        public static string Show()
        {
            var sb = new StringBuilder("-- screen --\n");
            foreach (var root in roots.ToArray()) Print(root, sb);
            sb.Append(Gui(null));
            return sb.ToString();
        }

        static void Print(GameObject go, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            var parts = new List<string>();
            foreach (var c in go.components)
            {
                if (!c.Shown) return;
                var d = c.Describe();
                if (d != null) parts.Add(d.Replace("\n", "\n    "));
            }
            if (parts.Count > 0) sb.Append(go.name).Append(": ").AppendLine(string.Join(" ", parts));
            foreach (var child in go.transform.children) Print(child.gameObject, sb);
        }

        /// <summary>Runs OnGUI; with a button's text given, that button is pressed.</summary>
        public static string Gui(string press)
        {
            GUILayout.Reset(press);
            foreach (var b in Live()) Call(b, "OnGUI");
            GUILayout.press = null;
            return string.Join("", GUILayout.lines);
        }

        public static bool PressGui(string text)
        {
            Gui(text);
            return GUILayout.pressed;
        }
    }
}
