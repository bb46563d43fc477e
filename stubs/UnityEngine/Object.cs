// Stand-in for Unity's engine: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour.
// A plain in-memory scene; Engine.cs runs its frames and sends its messages.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }

        /// <summary>
        /// The body is empty because no scene loads here, where Unity keeps the object alive across
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }

        /// <summary>
        /// The rotation is ignored, where Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position); }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in Engine.ActiveObjects())
                foreach (var c in go.components)
                    if (c is T t) list.Add(t);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool inScene;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Engine.AddRoot(this);
        }

        public bool activeInHierarchy
        {
            get { return inScene && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Activation(this, value);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && Engine.loaded) Engine.Wake(c);
            return c;
        }

        /// <summary>Calls the named method on every component that has it.</summary>
        public void SendMessage(string method, object arg = null)
        {
            foreach (var c in components.ToArray())
                Engine.Call(c, method, arg);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.ActiveObjects())
                if (go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } internal set { go = value; name = value.name; } }

        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }

        public T GetComponentInChildren<T>() where T : class
        {
            foreach (var g in Engine.Walk(go))
                if (g.activeInHierarchy && g.GetComponent<T>() is T t) return t;
            return null;
        }

        /// <summary>A line for the printed screen, or null when this component draws nothing.</summary>
        protected internal virtual string Describe() { return null; }

        /// <summary>False hides the object and its children on the printed screen.</summary>
        protected internal virtual bool Shown { get { return true; } }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // The world position is only the sum of local positions, so a parent's scale has no
            // effect, unlike Unity, which also applies the parent's scale and rotation.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                bool was = go.activeInHierarchy;
                if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(go);
                _parent = value;
                if (value != null) value.children.Add(this); else if (go.inScene) Engine.roots.Add(go);
                if (go.inScene && was != go.activeInHierarchy) Engine.Activation(go, !was);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int i) { return children[i]; }

        public int GetSiblingIndex() { return _parent == null ? Engine.roots.IndexOf(go) : _parent.children.IndexOf(this); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!awoken || !go.activeInHierarchy) return;
                if (value) Engine.Wake(this); else Engine.Sleep(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string method)
        {
            var m = Engine.Find(GetType(), method, 0);
            return Engine.Start(this, (IEnumerator)m.Invoke(this, null), method);
        }

        public void StopCoroutine(string method) { routines.RemoveAll(r => r.name == method); }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
