// Plain stand-in for the Unity engine (not the real one): objects, components and the hierarchy,
// with only the members the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T found) return found;
            return null;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) Engine.destroyQueue.Add((obj, Time.now + t));
        }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here and only the position is passed on, unlike
            // Unity, which gives the copy that rotation.
            return Engine.Clone(original, null, position);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Engine.objects.Add(this);
            // Every object made through the public constructors gets a RectTransform here, unlike
            // Unity, where a plain GameObject gets a Transform and only UI objects get a
            // RectTransform.
            if (withTransform) AddComponent<RectTransform>();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag string is accepted here and an unknown one just gives null, unlike Unity,
            // which throws when the tag is not defined in the project.
            return Engine.objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.tag == tag);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) is null) AddComponent(req.type);
            Component c = Engine.Create(type, this);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        internal Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            var before = new List<(GameObject, bool)>();
            Engine.Walk(this, go => before.Add((go, go.activeInHierarchy)));
            active = value;
            foreach ((GameObject go, bool was) in before)
            {
                if (go.destroyed || was == go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (was) c.Deactivate(); else c.Activate();
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal bool Running { get { return !destroyed && gameObject.activeInHierarchy && (!(this is Behaviour b) || b.enabled); } }

        internal virtual void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
        }

        internal virtual void Deactivate() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (destroyed || !gameObject.activeInHierarchy) return;
                if (value) Activate(); else Engine.Send(this, "OnDisable");
            }
        }

        internal override void Activate()
        {
            base.Activate();
            if (isEnabled) Engine.Send(this, "OnEnable");
        }

        internal override void Deactivate()
        {
            if (isEnabled && awoken) Engine.Send(this, "OnDisable");
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string name;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wakeAt;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Call(this, methodName, Time.now + time, -1)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Call(this, methodName, Time.now + time, repeatRate));
        }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => r.owner == this && r.root == routine); }

        public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }

        public static void print(object message) { Debug.Log(message); }

        internal override void Deactivate()
        {
            base.Deactivate();
            Engine.routines.RemoveAll(r => r.owner == this);
        }
    }

    /// <summary>Every transform is a RectTransform. Rotation does not move points; positions are
    /// parent position plus the parent's world scale times the local position.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        public Transform parent { get; internal set; }
        public int childCount { get { return children.Count; } }

        public Vector3 lossyScale
        {
            get { return parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent is null ? value : parent.InverseTransformPoint(value); }
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Reparenting sends no OnEnable or OnDisable here, even when it changes whether the object
        /// is active in the hierarchy, unlike Unity, which sends them.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (!(parent is null)) parent.children.Remove(this);
            parent = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) { position = position + translation; }

        public Vector3 TransformPoint(Vector3 point) { return position + Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale, d = point - position;
            return new Vector3(d.x / s.x, d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}
