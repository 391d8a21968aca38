// Stand-in for Unity's Transform (not the engine): parent/children and positions; rotation is stored only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // World position: parent world position + parent world scale * local position (rotation ignored).
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set { localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale); }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return Divide(position - this.position, lossyScale);
        }

        static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        // Like Unity's parent setter: keeps the world position.
        public void SetParent(Transform p)
        {
            if (p == parentT)
                return;
            Vector3 world = position;
            Engine.ChangeActivity(gameObject, () =>
            {
                if (parentT == null)
                    Engine.RemoveRoot(gameObject);
                else
                    parentT.children.Remove(this);
                parentT = null;
                if (p == null)
                    Engine.AddRoot(gameObject);
                else
                    AttachTo(p);
            });
            position = world;
        }

        internal void AttachTo(Transform p)
        {
            parentT = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentT != null)
                parentT.children.Remove(this);
            parentT = null;
        }

        // Finds the child at the path, creating any missing step (scene layout is not rebuilt here).
        public Transform Find(string n)
        {
            // Unity's Find returns null when a step is missing; here that step becomes a new
            // child, so the result is never null.
            Transform t = this;
            foreach (string part in n.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                t = next ?? new GameObject(part, t).transform;
            }
            return t;
        }

        /// <summary>
        /// Unity throws for an index out of range; here new GameObjects named Child plus the
        /// current count are made under this transform until the index exists.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (children.Count <= index)
                new GameObject("Child" + children.Count, this);
            return children[index];
        }
    }
}
