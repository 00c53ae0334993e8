// Stand-in of the Unity engine, not Unity itself: the objects, components and the frame loop that
// the game's scripts call, and no more. It draws nothing; a host builds the scene in code and calls
// Engine.Frame() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>As Unity's: a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o != null) Engine.destroyQueue.Add(o);
        }

        /// <summary>A copy of a GameObject and its children with their components; fields that point
        /// inside the original point into the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here: passing a component fails this cast. Unity's
            // Instantiate also takes a component and returns the copy's matching component.
            GameObject copy = Engine.Clone((GameObject)(Object)original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Only public fields are copied. Unity also copies private fields marked
                    // SerializeField; here those fields keep whatever the new instance's
                    // constructor gives them.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object inCopy)) value = inCopy;
                        f.SetValue(pair.Value, value);
                    }
                }
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).on = b.on;
            }
            if (Engine.loaded && copy.activeInHierarchy) Engine.Wake(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable here. Neither disabling a Behaviour nor Destroy calls
        /// OnDisable or OnDestroy either, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && Engine.loaded && activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            if (Engine.loaded && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Searches this object, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                T found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value && Engine.loaded && gameObject.activeInHierarchy) Engine.Wake(this);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // A parent's rotation and scale play no part in position here, unlike Unity; only
            // local positions are added up.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Matches only a direct child's exact name; Unity's Find also follows paths such as "a/b".
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        readonly List<Stack<IEnumerator>> routines = new List<Stack<IEnumerator>>();
        readonly Dictionary<Stack<IEnumerator>, AsyncOperation> waits = new Dictionary<Stack<IEnumerator>, AsyncOperation>();

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs to its first yield now, then steps once a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            routines.Add(stack);
            Step(stack);
        }

        internal void StepCoroutines()
        {
            if (!gameObject.activeInHierarchy) routines.Clear();
            foreach (var stack in routines.ToList())
            {
                if (waits.TryGetValue(stack, out AsyncOperation op) && !op.isDone) continue;
                waits.Remove(stack);
                Step(stack);
            }
        }

        void Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); stack.Clear(); break; }
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                if (top.Current is AsyncOperation op) waits[stack] = op;
                return;
            }
            routines.Remove(stack);
        }

        internal void Call(string message)
        {
            MethodInfo m = Engine.Message(GetType(), message);
            if (m == null) return;
            // The return value is dropped, so a Start written as a coroutine returning IEnumerator
            // never runs its body here, while Unity runs it as a coroutine.
            try { m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Engine.LogException(e); }
        }
    }

    /// <summary>The host's side: one call a frame, and an empty scene for tests.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loaded;
        static bool mouseWasHeld;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene's root objects.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        public static void Reset()
        {
            roots.Clear();
            destroyQueue.Clear();
            loaded = false;
            mouseWasHeld = false;
            Time.time = 0f;
            GUI.labels.Clear();
        }

        /// <summary>Awake and OnEnable on the first frame (the scene's load), then Start, Update,
        /// coroutines, OnGUI, and the frame's Destroy calls.</summary>
        public static void Frame()
        {
            if (!loaded)
            {
                loaded = true;
                foreach (GameObject root in roots.ToList()) if (root.activeInHierarchy) Wake(root);
            }
            Input.buttonDown = Input.buttonHeld && !mouseWasHeld;
            List<MonoBehaviour> live = Live().ToList();
            foreach (var m in live) if (!m.started && Runs(m)) { m.started = true; m.Call("Start"); }
            foreach (var m in live) if (m.started && Runs(m)) m.Call("Update");
            foreach (var m in live) if (!m.destroyed) m.StepCoroutines();
            GUI.labels.Clear();
            foreach (var m in live) if (m.started && Runs(m)) m.Call("OnGUI");
            foreach (Object o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
            mouseWasHeld = Input.buttonHeld;
            Time.time += Time.deltaTime;
        }

        static bool Runs(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Live()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                foreach (var m in t.gameObject.components.OfType<MonoBehaviour>()) yield return m;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform) if (child.gameObject.active) Wake(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m) || !c.gameObject.activeInHierarchy) return;
            if (!m.awake) { m.awake = true; m.Call("Awake"); }
            if (m.enabled) m.Call("OnEnable");
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name + (parent == null ? "(Clone)" : string.Empty)) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original.transform) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                if (go.destroyed) return;
                go.transform.SetParent(null, false);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, name)] = m;
            }
            return m;
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }
}
