// The host's part of the engine stand-in (Unity itself is not on this machine): scene registry and
// loading, the frame loop, message dispatch by reflection, field setting as the scene loader does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static bool s_InFrame;
        internal static int s_Frame;   // index of the running frame, or of the next one between frames
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), (MethodInfo, int)> s_Methods = new Dictionary<(Type, string), (MethodInfo, int)>();
        static string s_PendingScene;
        static bool s_Loading;
        static double s_FixedTime;

        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_Scenes.Clear();
            s_PendingScene = null;
            s_Loading = s_InFrame = false;
            s_Frame = 0;
            s_FixedTime = 0;
            Time.Reset();
            Screen.Reset();
            PlayerPrefs.Forget();
            lock (Log)
                Log.Clear();
            Physics.ResetState();
            Social.ResetState();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.ResetState();
        }

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        // During a frame the load happens at its end; from host code at once.
        public static void LoadScene(string name)
        {
            // Unity logs an error for a scene it cannot load, but this stub throws
            // ArgumentException instead.
            if (!s_Scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' is not registered.");
            s_PendingScene = name;
            if (!s_InFrame && !s_Loading)
                ProcessLoads();
        }

        static void ProcessLoads()
        {
            s_Loading = true;
            try
            {
                while (s_PendingScene != null)
                {
                    string name = s_PendingScene;
                    s_PendingScene = null;
                    foreach (GameObject go in s_Objects.ToArray())
                        if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null) && !go.m_DontDestroy && !go.m_Prefab)
                            DestroyNow(go);
                    s_Scenes[name]();
                }
            }
            finally
            {
                s_Loading = false;
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / 0.02 - 1e-6));
        }

        // Start runs before a behaviour's first FixedUpdate/Update; fixed steps follow scaled time
        // (one per frame at timeScale 1, none at 0).
        static void Frame()
        {
            s_InFrame = true;
            // Every frame advances scaled time by exactly 0.02 s, so deltaTime is fixed, unlike
            // Unity, where it follows the real time that has passed since the last frame.
            double dt = 0.02 * Time.timeScale;
            Time.s_FrameDelta = (float)dt;
            try
            {
                StartPass();
                s_FixedTime += dt;
                while (s_FixedTime >= 0.02 - 1e-9)
                {
                    s_FixedTime -= 0.02;
                    Time.s_InFixed = true;
                    try
                    {
                        Pass("FixedUpdate");
                        Physics.Step(Time.fixedDeltaTime);
                    }
                    finally
                    {
                        Time.s_InFixed = false;
                    }
                }
                StartPass();
                Pass("Update");
                foreach (Coroutine c in s_Coroutines.ToArray())
                {
                    if (c.m_Done)
                        continue;
                    if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy)
                        c.m_Done = true;
                    else if (c.Ready)
                        c.Step();
                }
                s_Coroutines.RemoveAll(c => c.m_Done);
                InvokePass();
                foreach (Behaviour b in s_Behaviours.ToArray())
                {
                    if (b.m_Started && Live(b) && Method(b.GetType(), "OnAnimatorIK").Item1 != null)
                    {
                        Animator a = b.m_GameObject.GetComponent<Animator>();
                        if (a != null && a.enabled)
                            Call(b, "OnAnimatorIK", 0);
                    }
                }
                Pass("LateUpdate");
                while (s_PendingDestroy.Count > 0)
                {
                    Object[] list = s_PendingDestroy.ToArray();
                    s_PendingDestroy.Clear();
                    foreach (Object o in list)
                        DestroyNow(o);
                }
                ProcessLoads();
            }
            finally
            {
                Time.s_Time += dt;
                s_Frame++;
                s_InFrame = false;
            }
        }

        static bool Live(Behaviour b)
        {
            return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy;
        }

        static void StartPass()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_Awoken || !Live(b))
                    continue;
                b.m_Started = true;
                if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
        }

        static void Pass(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (b.m_Started && Live(b))
                    Call(b, message);
        }

        static void InvokePass()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                while (!i.cancelled && Time.s_Time + 1e-6 >= i.due)
                {
                    if (i.owner.m_Destroyed)
                    {
                        i.cancelled = true;
                        break;
                    }
                    if (i.rate > 0f)
                        i.due += i.rate;
                    else
                        i.cancelled = true;
                    if (Method(i.owner.GetType(), i.method).Item1 == null)
                        Debug.Log("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    else
                        Call(i.owner, i.method);
                }
            }
            s_Invokes.RemoveAll(i => i.cancelled);
        }

        // Sends a message (OnTrigger*/OnCollision* from physics) to the enabled behaviours of an active object.
        internal static void Send(GameObject target, string message, object arg)
        {
            if (ReferenceEquals(target, null) || !target.activeInHierarchy)
                return;
            foreach (Component c in target.m_Components.ToArray())
                if (c is Behaviour b && b.m_Enabled && !b.m_Destroyed)
                    Call(b, message, arg);
        }

        internal static void SendToAll(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (Live(b))
                    Call(b, message);
        }

        // The method of that name (any access, declared in the class or a base script class) taking
        // no argument or one, cached per type.
        static (MethodInfo, int) Method(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out (MethodInfo, int) found))
                return found;
            for (Type t = type; found.Item1 == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = (m, m.GetParameters().Length);
                        break;
                    }
                }
            }
            return s_Methods[(type, name)] = found;
        }

        // Calls a message; an exception is logged and play goes on, as in Unity.
        internal static object Call(Behaviour b, string message, object arg = null)
        {
            (MethodInfo m, int n) = Method(b.GetType(), message);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(b, n == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e);
            lock (Log)
                Log.Add(e.GetType().Name + ": " + e.Message);
        }

        // OnDisable for the active ones, OnDestroy for those that woke, then removal (children too).
        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed)
                return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                    go.Deactivate();
                Kill(go);
                go.m_Transform.Link(null);
            }
            else if (o is Transform)
            {
                Debug.Log("Can't destroy Transform component of '" + o.name + "'.");
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    b.Sleep();
                    if (b.m_Awoken)
                        Call(b, "OnDestroy");
                }
                Forget(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed)
                    Call(b, "OnDestroy");
                Forget(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                Kill(child.m_GameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            if (c is Behaviour b)
                s_Behaviours.Remove(b);
        }

        // Sets a field by name (private ones of base classes too); numbers, enums and lists/arrays
        // are converted to the field's type.
        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return;
                }
            }
            throw new ArgumentException("No field '" + field + "' on " + target.GetType().FullName);
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            if (value is IConvertible && type.IsPrimitive)
                return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            if (value is IEnumerable items && (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in items)
                    list.Add(Convert(item, element));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            throw new ArgumentException("Cannot set a " + value.GetType().Name + " into a field of type " + type.Name);
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.SetDataPath(path);
        }

        // Takes the hierarchy out of the scene without messages; the root is made activeSelf so its
        // clones come out active (build prefabs under an inactive root to keep Awake from running).
        public static GameObject MakePrefab(GameObject root)
        {
            Transform t = root.m_Transform;
            Vector3 p = t.position;
            Quaternion r = t.rotation;
            t.Link(null);
            t.m_LocalPosition = p;
            t.m_LocalRotation = r;
            MarkPrefab(root.m_Transform);
            root.m_ActiveSelf = true;
            return root;
        }

        static void MarkPrefab(Transform t)
        {
            t.m_GameObject.m_Prefab = true;
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is Behaviour b)
                    b.m_EnableSent = false;
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                }
            }
            foreach (Transform child in t.m_Children)
                MarkPrefab(child);
        }
    }
}
