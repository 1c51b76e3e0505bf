// Stand-in for Unity's player loop (UnityEngine): the host's frame loop, life-cycle messages, coroutines and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly object[] s_NoArgs = new object[0];

        public static IEnumerable<GameObject> SceneRoots
        {
            get { return s_Roots.ToArray(); }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        public static GameObject FindByPath(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject root in s_Roots)
            {
                if (root.m_Destroyed || root.m_Name != rootName) continue;
                if (slash < 0) return root;
                Transform t = root.transform.FindExisting(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        /// <summary>
        /// Each frame sends only Start, Update and LateUpdate, with coroutines stepped after Update
        /// and again at end of frame; this stub never sends FixedUpdate, unlike Unity, which does.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.m_Started && Live(b) && b.enabled)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in all)
            {
                if (b.m_Started && Live(b) && b.enabled) Send(b, "Update");
            }
            RunCoroutines(false);
            foreach (MonoBehaviour b in all)
            {
                if (b.m_Started && Live(b) && b.enabled) Send(b, "LateUpdate");
            }
            RunCoroutines(true);
            SceneManagement.SceneManager.ActivatePending();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.gameObject.activeInHierarchy;
        }

        public static void SendApplicationPause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        public static void SendApplicationFocus(bool focus)
        {
            SendToAll("OnApplicationFocus", focus);
        }

        private static void SendToAll(string message, bool value)
        {
            object[] args = { value };
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (Live(b)) Send(b, message, args);
            }
        }

        // Awake for every component of an object that has become active in hierarchy, parents first.
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.activeInHierarchy && !c.m_Destroyed) AwakeComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void AwakeComponent(Component c)
        {
            if (!(c is MonoBehaviour b) || b.m_Awoken) return;
            b.m_Awoken = true;
            s_Behaviours.Add(b);
            Send(b, "Awake");
        }

        private static void Send(MonoBehaviour b, string message, object[] args = null)
        {
            MethodInfo m = FindMessage(b.GetType(), message, args != null);
            if (m == null) return;
            try
            {
                // The return value is dropped, so in this stub a Start that returns IEnumerator
                // does not run as a coroutine, unlike Unity, which starts it as one.
                m.Invoke(b, args ?? s_NoArgs);
            }
            catch (TargetInvocationException e)
            {
                // Like Unity: the exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message, bool boolArg)
        {
            if (!s_Messages.TryGetValue((type, message), out MethodInfo m))
            {
                Type[] param = boolArg ? new[] { typeof(bool) } : Type.EmptyTypes;
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, param, null);
                }
                s_Messages[(type, message)] = m;
            }
            return m;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (co.m_EndOfFrame != endOfFrame) continue;
                if (co.m_StartFrame == Time.frameCount && !endOfFrame) continue;
                object wait = co.m_Wait;
                if (wait is WaitForSeconds ws && Time.time < co.m_ResumeTime) continue;
                if (wait is AsyncOperation op && !op.isDone) continue;
                if (wait is Coroutine inner && !inner.m_Done) continue;
                Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        private static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co.m_Done = true;
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                co.m_EndOfFrame = current is WaitForEndOfFrame;
                co.m_StartFrame = Time.frameCount;
                if (current is WaitForSeconds ws) co.m_ResumeTime = Time.time + ws.m_Seconds;
                return;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes the frame step at one sixtieth of a second, unlike Unity, where
        /// deltaTime follows measured frame time; after RunFrames(60), Time.time has grown by 1
        /// second.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal bool m_EndOfFrame;
        internal int m_StartFrame;
        internal float m_ResumeTime;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_AllowSceneActivation = true;
        internal int m_SceneIndex = -1;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set
            {
                m_AllowSceneActivation = value;
                if (m_SceneIndex >= 0) progress = value ? progress : 0.9f;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        private static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        // Stand-in only: the host registers how each scene index is built.
        public static void Register(int index, Action build)
        {
            s_Scenes[index] = build;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { m_SceneIndex = sceneBuildIndex, progress = 0.9f };
            s_Pending.Add(op);
            return op;
        }

        internal static void ActivatePending()
        {
            foreach (AsyncOperation op in s_Pending.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                s_Pending.Remove(op);
                Load(op.m_SceneIndex);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        private static void Load(int index)
        {
            foreach (GameObject root in EngineHost.SceneRoots)
            {
                if (!root.m_DontDestroy) Object.Destroy(root);
            }
            // Any index is accepted, and the scene is built during RunFrame; an index never given
            // to Register throws KeyNotFoundException here, unlike Unity, which logs an error for
            // a scene that is not in the build settings.
            s_Scenes[index]();
        }
    }
}
