// Stand-in for UnityEngine.GameObject (not on this machine): a scene object with a Transform and
// components; activation sends Awake/OnEnable/OnDisable as Unity does; Find over active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject s_Adding;   // lets component constructors see their object
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_Prefab, m_DontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            m_Name = name;
            GameObject previous = s_Adding;
            s_Adding = this;
            m_Transform = new Transform();
            s_Adding = previous;
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineHost.s_Objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;

        // False for prefab assets and destroyed objects; otherwise activeSelf of it and all ancestors.
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                {
                    GameObject g = t.m_GameObject;
                    if (!g.m_ActiveSelf || g.m_Prefab || g.m_Destroyed)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            ActiveChanged(was);
        }

        internal void ActiveChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (!was && now)
                Activate();
            else if (was && !now)
                Deactivate();
        }

        // This object just became active in the hierarchy: Awake (first time) and OnEnable, depth first.
        internal void Activate()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!activeInHierarchy)
                    return;
                if (c is Behaviour b && !b.m_Destroyed)
                    b.Wake();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && activeInHierarchy)
                    child.m_GameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in m_Components.ToArray())
                if (c is Behaviour b)
                    b.Sleep();
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf)
                    child.m_GameObject.Deactivate();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type type, bool addRequired)
        {
            if (addRequired)
            {
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (r.m_Type0 != null && m_Components.Find(c => r.m_Type0.IsInstanceOfType(c)) == null)
                        AddComponent(r.m_Type0, true);
            }
            GameObject previous = s_Adding;
            s_Adding = this;
            Component added;
            try
            {
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    // Only Transform -> RectTransform is a real change (Unity replaces the Transform).
                    if (!type.IsInstanceOfType(m_Transform))
                        m_Transform.ReplaceWith((Transform)Activator.CreateInstance(type, true));
                    return m_Transform;
                }
                added = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                s_Adding = previous;
            }
            added.m_GameObject = this;
            m_Components.Add(added);
            if (added is Behaviour b)
            {
                EngineHost.s_Behaviours.Add(b);
                if (activeInHierarchy)
                    b.Wake();
            }
            return added;
        }

        // Active scene objects only; "a/b" paths go from a root object down through children.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineHost.s_Objects)
            {
                if (go.m_Name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (parts.Length == 1 && !name.StartsWith("/"))
                    return go;
                if (!ReferenceEquals(go.m_Transform.m_Parent, null))
                    continue;
                if (parts.Length == 1)
                    return go;
                Transform t = go.m_Transform.Find(parts[1]);
                if (t != null && t.m_GameObject.activeInHierarchy)
                    return t.m_GameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just finds nothing here and gives null, whereas Unity throws
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.s_Objects)
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }
    }
}
