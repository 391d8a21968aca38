// Stand-in for Unity's GameObject (not the engine): a named object tree with components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf0 = true;
        internal bool dontDestroy;
        internal bool isAsset;
        internal readonly int serial;
        readonly Transform trans;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, null)
        {
            Engine.AddRoot(this);
        }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            serial = Engine.NextSerial();
            trans = new Transform();
            trans.gameObject = this;
            components.Add(trans);
            if (parent != null)
                trans.AttachTo(parent);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return trans; }
        }

        public bool activeSelf
        {
            get { return activeSelf0; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelf0)
                    return false;
                Transform p = trans.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf0)
                return;
            Engine.ChangeActivity(this, () => activeSelf0 = value);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Collider) || type == typeof(Collider2D))
                type = type == typeof(Collider) ? typeof(BoxCollider) : typeof(BoxCollider2D);
            var comp = (Component)Activator.CreateInstance(type);
            comp.gameObject = this;
            components.Add(comp);
            Engine.Register(comp);
            if (activeInHierarchy)
                Engine.Wake(comp);
            return comp;
        }

        // The attached component assignable to T; a missing stand-in widget is added, a game script is not.
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            // Unity never adds a component in GetComponent and returns null when none is attached.
            Type type = typeof(T);
            if (type == typeof(Collider) || type == typeof(Collider2D) ||
                (type.Assembly == typeof(Component).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract &&
                 type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)))
                return (T)(object)AddComponent(type);
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        /// <summary>
        /// Only root names and paths starting at a root match here, inactive objects included,
        /// whereas Unity matches a plain name at any depth and finds only active objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject root in Engine.Roots)
                if (root.name == parts[0])
                    return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
            return null;
        }

        public void SendMessage(string methodName)
        {
            Engine.Dispatch(this, methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Dispatch(this, methodName, t => value);
        }

        // A missing receiver is never an error here, so the options change nothing.
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
