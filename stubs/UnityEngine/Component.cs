// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutine types (not on this
// machine): enable/disable messages, coroutines stepped by EngineHost's frame loop, Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
            m_GameObject = GameObject.s_Adding;
        }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so an undefined tag just gives false here,
            // whereas Unity logs an error for it.
            return m_GameObject.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true, m_Awoken, m_Started, m_EnableSent;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_Destroyed || !m_Awoken || !m_GameObject.activeInHierarchy)
                    return;
                if (value)
                {
                    m_EnableSent = true;
                    EngineHost.Call(this, "OnEnable");
                }
                else if (m_EnableSent)
                {
                    m_EnableSent = false;
                    EngineHost.Call(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy;

        internal void Wake()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                EngineHost.Call(this, "Awake");
            }
            if (m_Enabled && !m_EnableSent && !m_Destroyed && m_GameObject.activeInHierarchy)
            {
                m_EnableSent = true;
                EngineHost.Call(this, "OnEnable");
            }
        }

        // The object left the active hierarchy: OnDisable, and its coroutines stop.
        internal void Sleep()
        {
            if (m_EnableSent)
            {
                m_EnableSent = false;
                EngineHost.Call(this, "OnDisable");
            }
            if (this is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.s_Coroutines)
                if (ReferenceEquals(c.m_Owner, this))
                    c.m_Done = true;
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.s_Invokes.Add(new Invocation { owner = this, method = methodName, due = Time.s_Time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.s_Invokes.Add(new Invocation { owner = this, method = methodName, due = Time.s_Time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            foreach (Invocation i in EngineHost.s_Invokes)
                if (ReferenceEquals(i.owner, this))
                    i.cancelled = true;
            EngineHost.s_Invokes.RemoveAll(i => i.cancelled);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float rate;   // <= 0: call once
        public bool cancelled;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // An IEnumerator a coroutine keeps stepping (once a frame) while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // A running coroutine: a stack of iterators (nested IEnumerators run to completion first) and
    // what the top one waits for (next frame, scaled seconds, another Coroutine, an AsyncOperation).
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        int m_ReadyFrame;
        double m_ResumeAt;
        object m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool Ready => EngineHost.s_Frame >= m_ReadyFrame && Time.s_Time + 1e-6 >= m_ResumeAt
            && (m_WaitFor is Coroutine c ? c.m_Done : m_WaitFor is AsyncOperation a ? a.isDone : true);

        internal void Step()
        {
            m_WaitFor = null;
            m_ResumeAt = 0;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                    m_Done = true;
                    return;
                }
                if (m_Done)
                    return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count > 0)
                        continue;
                    // Finished: a coroutine waiting on this one goes on at once, as in Unity.
                    m_Done = true;
                    foreach (Coroutine c in EngineHost.s_Coroutines.ToArray())
                        if (ReferenceEquals(c.m_WaitFor, this) && !c.m_Done)
                            c.Step();
                    return;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_ReadyFrame = EngineHost.s_InFrame ? EngineHost.s_Frame + 1 : EngineHost.s_Frame;
                if (yielded is WaitForSeconds w)
                    m_ResumeAt = Time.s_Time + w.m_Seconds;
                else if (yielded is Coroutine || yielded is AsyncOperation)
                    m_WaitFor = yielded;
                return;
            }
        }
    }
}
