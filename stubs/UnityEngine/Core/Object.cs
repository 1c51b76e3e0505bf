// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Destruction takes effect at once, so the object compares equal to null right after the
        /// call. Unity delays the actual destruction until after the current frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c)
            {
                // Destroying a Transform here removes its whole GameObject tree. Unity refuses to
                // destroy a Transform component and leaves the object in place.
                if (c is Transform) { c.gameObject.DestroyTree(); return; }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            // This marks the topmost ancestor of whatever object is passed in. Unity's
            // DontDestroyOnLoad only works on root GameObjects or on components of root
            // GameObjects.
            go.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Placeholder;
        internal bool m_Template;
        internal bool m_DontDestroy;
        private RectTransform m_Transform;

        public GameObject(string name) : this(name, false, false)
        {
            EngineHost.AddRoot(this);
        }

        internal GameObject(string name, bool placeholder, bool template)
        {
            m_Name = name;
            m_Placeholder = placeholder;
            m_Template = template;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Template || !m_ActiveSelf) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (value) EngineHost.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (activeInHierarchy) EngineHost.AwakeComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            // On a placeholder, a missing concrete component type is added and returned instead of
            // null. Unity returns null for any missing component.
            if (m_Placeholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !(m_Template ? m_ActiveSelf : activeInHierarchy)) return;
            foreach (Component c in m_Components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        internal void DestroyTree()
        {
            Transform parent = m_Transform.parent;
            if (parent != null) parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            EngineHost.RemoveRoot(this);
            MarkDestroyed();
        }

        private void MarkDestroyed()
        {
            m_Destroyed = true;
            foreach (Component c in m_Components) c.m_Destroyed = true;
            foreach (Transform child in m_Transform.m_Children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain flag, so setting it calls neither OnEnable nor OnDisable. Unity calls
        /// them when the value changes.
        /// </summary>
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }
    }

    // Instantiate's copy: the hierarchy, its components and their field values, with references
    // inside the copied hierarchy remapped to the copies.
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.m_Name = original.m_Name + "(Clone)";
                CopyFields(original, copy, new Dictionary<Object, Object>());
                return copy;
            }
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.m_Name += "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            EngineHost.AddRoot(root);
            if (root.activeInHierarchy) EngineHost.AwakeTree(root);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.m_Name, source.m_Placeholder, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            RectTransform st = (RectTransform)source.transform, ct = (RectTransform)copy.transform;
            ct.CopyFrom(st);
            map[st] = ct;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component sc = source.m_Components[i];
                Component cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                map[sc] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cchild = CopyTree(child.gameObject, map);
                cchild.transform.m_Parent = ct;
                ct.m_Children.Add(cchild.transform);
            }
            return copy;
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field is copied, private ones included, except readonly
                        // fields and the two lifecycle flags. Unity's Instantiate copies only
                        // serialized fields and leaves non-serialized ones at their defaults.
                        if (!f.IsInitOnly && f.Name != "m_Awoken" && f.Name != "m_Started") list.Add(f);
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
            }
            return fields;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                object value = f.GetValue(from);
                if (value == null || value is string || f.FieldType.IsValueType || value is Delegate) { f.SetValue(to, value); continue; }
                if (value is Object o) { f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o); continue; }
                if (value is Array arr)
                {
                    Array copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                    }
                    f.SetValue(to, copy);
                    continue;
                }
                if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                    f.SetValue(to, copy);
                    continue;
                }
                // Other references: the copy keeps what its own constructor made, else shares the original's.
                if (f.GetValue(to) == null) f.SetValue(to, value);
            }
        }
    }
}
