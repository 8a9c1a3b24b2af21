// Stand-in for UnityEngine.Object (not on this machine): "destroyed is null" comparisons, Destroy at
// end of frame, Instantiate (hierarchy clone with Unity's serialized-field copy and reference
// remapping), DontDestroyOnLoad and FindObject(s)OfType over live scene objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050   // TypeAttributes.Serializable / FieldAttributes.NotSerialized are what Unity reads

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            // A destroyed object's name can still be read in this stub, while Unity throws when a
            // destroyed object is accessed.
            get { return this is Component c && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.m_GameObject, null))
                    c.m_GameObject.m_Name = value;
                else
                    m_Name = value;
            }
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_Destroyed;
        }

        // Unity's rule: a C# null equals a destroyed object; two live objects are equal only if identical.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null), yNull = ReferenceEquals(y, null);
            if (xNull && yNull)
                return true;
            if (yNull)
                return x.m_Destroyed;
            if (xNull)
                return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if (obj && !EngineHost.s_PendingDestroy.Contains(obj))
                EngineHost.s_PendingDestroy.Add(obj);
        }

        // Only root objects survive scene loads (Unity warns and ignores others).
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (!go)
                return;
            // This message goes out through Debug.Log, where Unity reports it as a warning.
            if (!ReferenceEquals(go.m_Transform.m_Parent, null))
                Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                go.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.s_Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T g)
                    found.Add(g);
                foreach (Component c in go.m_Components)
                    if (c is T t && !c.m_Destroyed)
                        found.Add(t);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (ReferenceEquals(src, null))
            {
                // Objects outside a scene get a shallow member copy in this stub, so reference
                // fields such as lists and arrays stay shared with the original, whereas Unity
                // builds the clone from the original's serialized data and gives it its own
                // collections.
                var copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map, 0);
            Transform t = root.m_Transform, st = src.m_Transform;
            root.m_Name = src.m_Name + "(Clone)";
            t.m_LocalPosition = position ?? st.position;
            t.m_LocalRotation = rotation ?? st.rotation;
            t.m_LocalScale = st.m_LocalScale;
            root.m_ActiveSelf = src.m_ActiveSelf;
            if (root.activeInHierarchy)
                root.Activate();
            return (T)map[original];
        }

        // Builds the clone's objects and components (inactive root, so no messages yet).
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = parent == null ? false : src.m_ActiveSelf;
            if (src.m_Transform is RectTransform)
                go.AddComponent(typeof(RectTransform), false);
            Transform t = go.m_Transform, st = src.m_Transform;
            map[src] = go;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
                t.Link(parent);
            foreach (Component c in src.m_Components.ToArray())
                if (!(c is Transform))
                    map[c] = go.AddComponent(c.GetType(), false);
            foreach (Transform child in st.m_Children.ToArray())
                CloneTree(child.m_GameObject, t, map);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static bool IsEngine(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        // What Unity serializes: primitives, strings, enums, engine and [Serializable] structs,
        // Object references, 1-D arrays and List<T> of those, and [Serializable] plain classes.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsValueType)
                return (t.Attributes & TypeAttributes.Serializable) != 0 || IsEngine(t);
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return PlainSerializable(t);
        }

        static bool PlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        // Fields copied for one declared type: engine types keep all their state (except
        // [NonSerialized]); scripts follow Unity's rules (public or [SerializeField], not static/
        // const/readonly/[NonSerialized], of a serializable type).
        static FieldInfo[] FieldsOf(Type t)
        {
            if (s_Fields.TryGetValue(t, out FieldInfo[] fields))
                return fields;
            var list = new List<FieldInfo>();
            bool engine = IsEngine(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.Attributes & FieldAttributes.NotSerialized) != 0)
                    continue;
                if (engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                    list.Add(f);
            }
            return s_Fields[t] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour)
                && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in FieldsOf(t))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
            if (src is Behaviour b)
                ((Behaviour)dst).m_Enabled = b.m_Enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v is ValueType || v is Delegate)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (v is Array a && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType)
            {
                Type def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(t);
                    foreach (object item in (IList)v)
                        copy.Add(CopyValue(item, map, depth));
                    return copy;
                }
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>))
                    return Activator.CreateInstance(t, v);
            }
            if (PlainSerializable(t))
            {
                if (depth >= 10)
                    return null;
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
