// Plain stand-in for the Unity engine (not the real one): the frame loop that the host (the example,
// the tests) drives with simulated time, engine messages, Invoke, coroutines, 2D triggers and the
// pointer events of the event system.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances game time by exactly 0.02 s times timeScale, so Run(2f) is 100
        /// frames. Unity's frame time varies from frame to frame.
        /// </summary>
        const float FrameTime = 0.02f;

        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
            public Call(MonoBehaviour target, string method, double due, float repeat)
            {
                this.target = target; this.method = method; this.due = due; this.repeat = repeat;
            }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const double Epsilon = 1e-6;

        /// <summary>Runs the frames of the given game seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < Math.Max(frames, 1); i++) Step();
        }

        /// <summary>One frame: pending Starts, FixedUpdate, 2D triggers, Update, due Invokes and
        /// coroutine steps, then destroyed objects are removed.</summary>
        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Component[] all = objects.ToArray().SelectMany(go => go.components.ToArray()).ToArray();
            foreach (Component c in all)
            {
                if (c.started || !c.awoken || !c.Running) continue;
                c.started = true;
                if (Send(c, "Start") is IEnumerator routine) StartRoutine((MonoBehaviour)c, routine, null);
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here, after pending Starts. Unity runs
                // it zero or more times per frame on its own fixed step.
                foreach (Component c in all) if (c.started && c.Running) Send(c, "FixedUpdate");
                Triggers();
            }
            foreach (Component c in all) if (c.started && c.Running) Send(c, "Update");
            foreach (Call call in invokes.Where(i => i.due <= Time.now + Epsilon).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(call)) continue;
                if (call.target.destroyed) { invokes.Remove(call); continue; }
                if (call.repeat < 0) invokes.Remove(call); else call.due += call.repeat;
                Send(call.target, call.method);
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (!routines.Contains(r) || (r.waitFor != null && !r.waitFor.done) || r.wakeAt > Time.now + Epsilon) continue;
                Advance(r);
            }
            foreach (var entry in destroyQueue.Where(d => d.due <= Time.now + Epsilon).ToArray())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.obj);
            }
            Input.mouseButtonUp = false;
        }

        /// <summary>Sets the pointer up for the next frame.</summary>
        public static void MouseUp() { Input.mouseButtonUp = true; }

        /// <summary>A click on an object, delivered to its enabled click handlers.</summary>
        public static void Click(GameObject target)
        {
            Input.mousePosition = target.transform.position;
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target)) h.OnPointerClick(new PointerEventData());
        }

        /// <summary>Drags an object to a screen point, holds it there for the given seconds (at least
        /// one frame, so triggers fire), then releases it.</summary>
        public static void Drag(GameObject item, Vector3 to, float holdSeconds = 0f)
        {
            Input.mousePosition = item.transform.position;
            foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(item)) h.OnBeginDrag(new PointerEventData());
            Input.mousePosition = to;
            foreach (IDragHandler h in Handlers<IDragHandler>(item)) h.OnDrag(new PointerEventData());
            Run(holdSeconds);
            foreach (IEndDragHandler h in Handlers<IEndDragHandler>(item)) h.OnEndDrag(new PointerEventData());
        }

        static T[] Handlers<T>(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return new T[0];
            return go.components.Where(c => c is T && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToArray();
        }

        internal static object Send(Component target, string message, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[(target.GetType(), message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Component Create(Type type, GameObject owner)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = owner;
            owner.components.Add(c);
            if (c is Transform t && owner.transform is null) owner.transform = t;
            return c;
        }

        internal static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, action);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // A plain log line here; Unity reports this as an error.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner, root = routine, name = name };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            r.waitFor = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                if (!top.MoveNext())
                {
                    r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds wait) r.wakeAt = Time.now + wait.seconds;
                if (top.Current is Coroutine other) r.waitFor = other;
                return;
            }
            r.done = true;
            routines.Remove(r);
        }

        static void Triggers()
        {
            BoxCollider2D[] colliders = objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    // A pair counts as soon as either side has a Rigidbody2D, and isTrigger is
                    // never checked. Unity sends trigger messages only when at least one of the
                    // two colliders is a trigger.
                    if (a.GetComponent<Rigidbody2D>() is null && b.GetComponent<Rigidbody2D>() is null) continue;
                    now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToArray()) Touch(a, b, "OnTriggerExit2D");
            foreach ((Collider2D a, Collider2D b) in now) Touch(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching = now;
        }

        static void Touch(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed && !b.destroyed) Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed && !a.destroyed) Send(m, message, a);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            Vector3 sa = Vector3.Scale(a.transform.lossyScale, a.size), sb = Vector3.Scale(b.transform.lossyScale, b.size);
            // Boxes are axis-aligned and centred on each transform's position, so rotation is
            // ignored. In Unity, box colliders rotate with their transform.
            return Math.Abs(pa.x - pb.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x)
                && Math.Abs(pa.y - pb.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Walk(go, tree.Add);
                if (go.activeInHierarchy) go.SetActive(false);
                foreach (Component c in tree.SelectMany(g => g.components).ToArray())
                    if (c.awoken) Send(c, "OnDestroy");
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c.gameObject.activeInHierarchy) c.Deactivate();
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            invokes.RemoveAll(i => i.target.destroyed);
        }

        /// <summary>Loading a scene destroys every object of the current one.</summary>
        internal static void Clear()
        {
            GameObject[] roots = objects.Where(go => go.transform.parent is null).ToArray();
            foreach (GameObject go in roots) if (go.activeInHierarchy) go.SetActive(false);
            foreach (Component c in objects.SelectMany(go => go.components).ToArray())
                if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            destroyQueue.Clear();
            touching.Clear();
        }

        /// <summary>Instantiate: copies the object with its children and components; references
        /// inside the copied hierarchy point at the copies, as in Unity.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            if (parent is null)
            {
                copy.transform.localPosition = position ?? source.transform.position;
            }
            else
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = source.transform.localPosition;
            }
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            var before = new List<GameObject>();
            Walk(copy, before.Add);
            foreach (GameObject go in before)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) c.Activate();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                // Copies every instance field by reference, private and unserialized ones
                // included. Remap later redirects only Unity objects, UnityEvents and arrays
                // declared outside UnityEngine, so a List or a plain class instance stays shared
                // between original and copy. Unity's Instantiate copies only serialized fields and
                // gives serialized lists and classes copies of their own.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(clone, f.GetValue(c));
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                map[c] = clone;
                if (clone is Transform t)
                {
                    t.children = new List<Transform>();
                    copy.transform = t;
                }
            }
            copy.transform.parent = null;
            if (!source.activeSelf) copy.SetActive(false);
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform);
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object value = f.GetValue(c);
                if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                else if (value is Events.UnityEvent ev) f.SetValue(c, ev.Copy(t => t is Object k && map.TryGetValue(k, out Object m) ? m : t));
                else if (value is Array array && !(f.DeclaringType.Namespace ?? "").StartsWith("UnityEngine"))
                {
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                    f.SetValue(c, copy);
                }
            }
        }
    }
}
