// Stand-in for Unity's Component and Behaviour (not the engine): parts attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            // There is no check for a destroyed component: its object's transform is still
            // returned, where Unity throws a MissingReferenceException.
            get { return owner.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        // Shallow copy for Instantiate; the engine's own state starts fresh.
        internal virtual Component CloneComponent()
        {
            var copy = (Component)MemberwiseClone();
            copy.awoken = false;
            copy.started = false;
            copy.destroyed = false;
            return copy;
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awoken && owner != null && owner.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal override bool IsEnabled
        {
            get { return isEnabled; }
        }
    }
}
