// Stand-in for the engine's (Unity's) object model: Object with the engine's null, GameObject,
// Component, Behaviour and Transform. The lifecycle itself runs in World.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        string _name = "";
        internal bool destroyed;
        internal readonly int id = ++lastId;

        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) => World.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => World.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Anything but a GameObject throws in this stub, a component included; Unity also
            // clones a component, copying its whole GameObject and returning the copy of that
            // component.
            if (original is not GameObject go)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return World.Clone(go, position, rotation);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, keepOnLoad, asset;

        public string tag = "Untagged";
        public bool isStatic;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            asset = World.MakingAssets;
            World.objects.Add(this);
        }

        /// <summary>The engine throws when a destroyed object is still used.</summary>
        GameObject Alive() => destroyed
            ? throw new MissingReferenceException($"The object of type 'GameObject' has been destroyed but you are still trying to access it.")
            : this;

        public bool activeSelf => Alive().activeSelf_;
        public bool activeInHierarchy => Alive().activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Alive();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null)
                    AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            World.Added(c);
            return c;
        }

        public Component GetComponent(Type type) => Alive().components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            var own = GetComponent<T>();
            if (own != null && !own.Equals(null))
                return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null && !found.Equals(null))
                    return found;
            }
            return default;
        }

        public void SetActive(bool value) => World.SetActive(Alive(), value);

        /// <summary>
        /// Only an exact match on the whole name counts here; Unity also takes a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => World.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => World.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            World.Message(new[] { this }, methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            World.Message(transform.SelfAndDescendants().Select(t => t.gameObject).Where(g => g.activeInHierarchy), methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var chain = new List<GameObject>();
            for (var t = transform; t != null; t = t.parent)
                chain.Add(t.gameObject);
            World.Message(chain, methodName, value, options);
        }
    }

    public sealed class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// Only the getter is overridden, so setting name on a component writes the stub's own
        /// field and leaves the GameObject's name as it was; in Unity it renames the GameObject.
        /// </summary>
        public override string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        public bool enabled
        {
            get => enabled_;
            set { if (enabled_ != value) { enabled_ = value; World.EnabledChanged(this); } }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                if (value != null && value.gameObject.asset)
                    foreach (var t in SelfAndDescendants())
                        t.gameObject.asset = true;
                position = p;
                rotation = r;
            }
        }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched by exact name; Unity's Transform.Find also follows a
        /// path such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants())
                    yield return d;
        }

        /// <summary>
        /// Parent scale plays no part here, in either direction; Unity's world position also
        /// applies the parents' scale to localPosition.
        /// </summary>
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : new Quaternion(-_parent.rotation.x, -_parent.rotation.y, -_parent.rotation.z, _parent.rotation.w) * (value - _parent.position);
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set
            {
                var pr = _parent == null ? Quaternion.identity : _parent.rotation;
                localRotation = new Quaternion(-pr.x, -pr.y, -pr.z, pr.w) * value;
            }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Transform { }
}
