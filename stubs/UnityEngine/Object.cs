// Stand-in for the Unity engine's object model (the engine is not available outside Unity): Object, GameObject,
// Component, Behaviour, MonoBehaviour with coroutines, Transform and RectTransform. The life cycle runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate(original, null);
        }

        /// <summary>Copies a GameObject (or a component's GameObject) with its children and components.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = go.CopyTree(map, go.name + "(Clone)");
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) c.RemapReferences(map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            Engine.Activate(copy);
            return original is GameObject ? (Object)copy : map[original];
        }

        /// <summary>
        /// The object is taken down at once here and compares equal to null straight after the
        /// call, whereas Unity keeps it alive until the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject go) go.DestroyTree();
            else if (o is Component c) c.gameObject.RemoveComponent(c);
            else o.destroyed = true;
        }

        /// <summary>
        /// For an object with a parent, this marks its topmost ancestor to be kept, whereas Unity
        /// keeps only root objects and logs a warning for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? ((Component)o).gameObject;
            var root = go.transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>Every component of the type on active objects, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>The first component of the type on an active object, in creation order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                var c = go.GetComponent(type);
                if (c) return c;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal string scene;
        private bool active = true;

        public GameObject(string name) : this(name, false) { }

        /// <summary>A RectTransform among the types replaces the Transform, as for a UI object.</summary>
        public GameObject(string name, params Type[] types) : this(name, false, types.Contains(typeof(RectTransform)))
        {
            foreach (var t in types)
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (was) Engine.Deactivate(this);
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>The first component whose type has this short name.</summary>
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        /// <summary>The first active object with this name, or whose hierarchy path ends with this path.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.activeInHierarchy && ("/" + go.Path()).EndsWith("/" + name.TrimStart('/')))
                    return go;
            }
            return null;
        }

        internal string Path()
        {
            return transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
        }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy) Engine.Sleep(c, true);
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            foreach (var child in transform.Children().ToArray()) child.gameObject.DestroyTree();
            bool live = activeInHierarchy;
            foreach (var c in components.ToArray())
            {
                if (live) Engine.Sleep(c, true);
                else if (c.awoken) Engine.Call(c, "OnDestroy");
                c.destroyed = true;
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
            destroyed = true;
            Engine.objects.Remove(this);
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, string copyName)
        {
            var copy = new GameObject(copyName, false, transform is RectTransform);
            copy.active = false;
            map[this] = copy;
            map[transform] = copy.transform;
            transform.CopyTo(copy.transform);
            foreach (var c in components.Skip(1))
            {
                var cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.Children())
                child.gameObject.CopyTree(map, child.name).transform.SetParent(copy.transform, false);
            copy.active = active;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal bool awoken;
        internal bool started;

        /// <summary>
        /// MemberwiseClone copies every field, private ones too, and leaves any list or array
        /// shared with the original, whereas Unity's Instantiate copies only serialized fields and
        /// gives the copy its own lists.
        /// </summary>
        internal virtual Component Clone()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }

        /// <summary>Fields that pointed into the copied tree point into the copy, as Unity's Instantiate does.</summary>
        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            for (var t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(this) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(this, copy);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield, then once a frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Nothing checks that the object is active, so a routine starts on an inactive object
            // too, whereas Unity refuses to start it there and logs an error.
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
        }

        internal override Component Clone()
        {
            var c = (MonoBehaviour)base.Clone();
            c.coroutines = new List<Coroutine>();
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
        }

        /// <summary>A parent adds its position only; its rotation and scale are not applied.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// The rotation is the local one, with no parent rotation composed in, unlike Unity, where
        /// rotation combines the rotations of every ancestor.
        /// </summary>
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// Reparenting never calls Engine.Activate or Engine.Deactivate, so moving an active object
        /// under an inactive parent, or back out of one, runs no OnDisable or OnEnable here,
        /// whereas Unity runs them.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A direct child by name, or a descendant by a path such as "a/b"; inactive ones too.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> Children() { return children; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localRotation = localRotation;
        }
    }

    /// <summary>A UI transform; its position is in screen pixels and its anchors sit at the parent's pivot.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            var r = (RectTransform)t;
            r.sizeDelta = sizeDelta;
            r.pivot = pivot;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>A running routine; nested routines run in place, other yields wait as in Unity.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waiting;
        private float wakeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool AtEndOfFrame { get { return waiting is WaitForEndOfFrame; } }

        /// <summary>
        /// A yielded Coroutine falls to the default case and counts as ready at once, so this does
        /// not wait for that routine to finish, whereas Unity resumes the caller only when it is
        /// done.
        /// </summary>
        internal bool Ready()
        {
            switch (waiting)
            {
                case WaitForSeconds _: return Time.time >= wakeTime;
                case WaitUntil w: return w.predicate();
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            try
            {
                while (!done)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        if (stack.Count == 0) done = true;
                        continue;
                    }
                    waiting = top.Current;
                    if (waiting is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    if (waiting is WaitForSeconds w) wakeTime = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            owner.coroutines.Remove(this);
        }
    }
}
