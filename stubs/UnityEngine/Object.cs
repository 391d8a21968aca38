// Stand-in for Unity's Object (not the engine): names, null-on-destroy, Instantiate, Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c && c.gameObject != null)
                    c.gameObject.name = value;
                else
                    objectName = value;
            }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // Unity can also clone other objects, such as a ScriptableObject, where this stub
            // throws ArgumentException.
            if (source == null)
                throw new ArgumentException("Instantiate: only a GameObject or Component can be cloned here");
            var map = new Dictionary<Object, Object>();
            var copies = new List<Component>();
            GameObject clone = CloneTree(source, null, map, copies);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            foreach (Component copy in copies)
                RemapFields(copy, map);
            Engine.AddRoot(clone);
            foreach (Component copy in copies)
                Engine.Register(copy);
            Engine.Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            var go = new GameObject(src.name, parent);
            go.activeSelf0 = src.activeSelf0;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.rotation = st.rotation;
            map[src] = go;
            map[st] = t;
            foreach (Component comp in src.components)
            {
                if (comp is Transform)
                    continue;
                Component copy = comp.CloneComponent();
                copy.gameObject = go;
                go.components.Add(copy);
                copies.Add(copy);
                map[comp] = copy;
            }
            foreach (Transform child in st.children)
                CloneTree(child.gameObject, t, map, copies);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // Points every field (or array element) that referenced a part of the original tree at the copy's part.
        static void RemapFields(Component copy, Dictionary<Object, Object> map)
        {
            Type type = copy.GetType();
            if (!fieldCache.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                // Only fields holding an Object or an array of them are remapped, so a List field
                // still points into the original tree, whereas Unity remaps serialized List
                // references too.
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) ||
                            (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())))
                            fields.Add(f);
                fieldCache[type] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(copy);
                if (value is Object o && map.TryGetValue(o, out Object mapped))
                    f.SetValue(copy, mapped);
                else if (value is Array arr)
                {
                    Array fresh = null;
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                        {
                            fresh = fresh ?? (Array)arr.Clone();
                            fresh.SetValue(m, i);
                        }
                    if (fresh != null)
                        f.SetValue(copy, fresh);
                }
            }
        }

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // For a child this stub keeps its whole root tree, while Unity only logs a warning for
            // an object that is not a root.
            if (go != null)
                go.transform.root.gameObject.dontDestroy = true;
        }
    }
}
