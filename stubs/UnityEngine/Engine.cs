// Stand-in for the Unity player loop (not the engine): the host and tests drive frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by this fixed step, where Unity's frame time follows the real
        /// time that has passed.
        /// </summary>
        public static float FrameTime = 1f / 30f;

        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly MainThreadScheduler scheduler = new MainThreadScheduler();
        static int serial;

        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The live root objects (scene and DontDestroyOnLoad ones), in creation order.
        public static IEnumerable<GameObject> Roots
        {
            get { return roots.Where(r => !r.destroyed).ToList(); }
        }

        public static void Reset(string dataPath, int seed)
        {
            foreach (GameObject root in roots)
                MarkDestroyed(root);
            foreach (Component c in components)
                c.destroyed = true;
            roots.Clear();
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scheduler.Clear();
            SceneManager.ResetAll();
            Resources.ResetAll();
            Input.ResetAll();
            Time.ResetAll();
            Random.Seed(seed);
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            QuitRequested = false;
            AndroidJavaObject.PayStatus = 0;
            Advertisement.NextResult = ShowResult.Finished;
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        public static void Run(float seconds)
        {
            float passed = 0;
            do
            {
                Frame();
                passed += FrameTime;
            }
            while (passed < seconds - 1e-5f);
        }

        // One frame; its body runs as a task on the main-thread scheduler so game continuations queue there.
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            OnMain(FrameBody);
        }

        // Runs game code as the player loop does (e.g. NGUI's click on a button), on the main-thread scheduler.
        public static void OnMain(Action body)
        {
            scheduler.mainThread = Environment.CurrentManagedThreadId;
            // Because the body runs as a task on this scheduler, TaskScheduler.Current inside game
            // code is this scheduler, so Task.Factory.StartNew or ContinueWith without an explicit
            // scheduler queue their work here to run in a frame's pending step, not on the thread
            // pool as they would in Unity.
            var task = new Task(body);
            task.RunSynchronously(scheduler);
            // An exception from any game method stops the rest of the frame and is rethrown to the
            // caller of Frame or OnMain; Unity instead logs it and goes on with the next script.
            if (task.IsFaulted)
                ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.awoken && c.IsEnabled && c.gameObject.activeInHierarchy;
        }

        static void FrameBody()
        {
            int n = components.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = components[i];
                if (!c.started && Live(c))
                {
                    c.started = true;
                    object result = Call(c, "Start");
                    if (result is IEnumerator routine && c is MonoBehaviour mb)
                        mb.StartCoroutine(routine);
                }
            }
            n = components.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = components[i];
                if (c.started && Live(c))
                    Call(c, "Update");
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                co.Step();
            }
            coroutines.RemoveAll(co => co.done);
            scheduler.RunPending();
            n = components.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = components[i];
                if (c.started && Live(c))
                    Call(c, "LateUpdate");
            }
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            SceneManager.LoadPending();
            components.RemoveAll(c => c.destroyed);
            Input.EndFrame();
        }

        // Sends OnApplicationPause(true) then OnApplicationQuit, as the player does when the app is closed.
        public static void Quit()
        {
            foreach (Component c in components.ToList())
                if (c.awoken && !c.destroyed)
                    Call(c, "OnApplicationPause", true);
            foreach (Component c in components.ToList())
                if (c.awoken && !c.destroyed)
                    Call(c, "OnApplicationQuit");
            QuitRequested = true;
        }

        internal static int NextSerial()
        {
            return ++serial;
        }

        internal static void AddRoot(GameObject go)
        {
            int i = roots.Count;
            while (i > 0 && roots[i - 1].serial > go.serial)
                i--;
            roots.Insert(i, go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> SceneRoots()
        {
            return roots.Where(r => !r.dontDestroy).ToList();
        }

        internal static void Register(Component c)
        {
            components.Add(c);
        }

        // Awake, then OnEnable when enabled (Unity runs Awake only once the object is active).
        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed)
                return;
            c.awoken = true;
            Call(c, "Awake");
            if (c.IsEnabled && !c.destroyed && c.gameObject.activeInHierarchy)
                Call(c, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in Subtree(go).SelectMany(g => g.components).ToList())
                if (c.gameObject.activeInHierarchy && !(c is Transform))
                    Wake(c);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children)
                    list.Add(child.gameObject);
            return list;
        }

        // Applies a change that may alter activeInHierarchy under go and sends Awake/OnEnable/OnDisable.
        internal static void ChangeActivity(GameObject go, Action change)
        {
            var before = Subtree(go).ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            foreach (KeyValuePair<GameObject, bool> entry in before)
            {
                bool now = entry.Key.activeInHierarchy;
                if (now == entry.Value)
                    continue;
                foreach (Component c in entry.Key.components.ToList())
                {
                    if (c is Transform)
                        continue;
                    if (now)
                    {
                        if (!c.awoken)
                            Wake(c);
                        else if (c.IsEnabled)
                            Call(c, "OnEnable");
                    }
                    else if (c.awoken && c.IsEnabled)
                        Call(c, "OnDisable");
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner)
                    co.done = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        /// <summary>
        /// DestroyNow leaves a Transform untouched and reports nothing; Unity refuses to destroy a
        /// Transform and logs an error telling the caller to destroy its GameObject instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList())
                        EndComponent(c);
                foreach (GameObject g in tree)
                    g.destroyed = true;
                if (go.transform.parent == null)
                    RemoveRoot(go);
                else
                    go.transform.Detach();
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                EndComponent(comp);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else if (!(obj is Component))
                obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c is Transform || c.destroyed)
                return;
            if (c is MonoBehaviour mb)
                StopCoroutines(mb);
            if (c.awoken)
            {
                if (c.IsEnabled && c.gameObject.activeInHierarchy)
                    Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        static MethodInfo Find(Type type, string name, bool oneParameter)
        {
            if (methodCache.TryGetValue((type, name, oneParameter), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AllInstance))
                    if (m.Name == name && (m.GetParameters().Length == 0 || (oneParameter && m.GetParameters().Length == 1)))
                    {
                        found = m;
                        break;
                    }
            methodCache[(type, name, oneParameter)] = found;
            return found;
        }

        // Calls a lifecycle method found by name (private ones too); exceptions pass through unwrapped.
        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args.Length == 1);
            if (m == null)
                return null;
            return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        // SendMessage: calls the named method (0 or 1 parameter) on every component of an active object;
        // argFor picks the argument for the parameter type (null: no argument, the parameter's default).
        internal static void Dispatch(GameObject go, string name, Func<Type, object> argFor)
        {
            // A destroyed object gets nothing and no error here; Unity's SendMessage on a
            // destroyed GameObject throws a MissingReferenceException.
            if (!go || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed)
                    continue;
                MethodInfo m = Find(c.GetType(), name, true);
                // Dispatch itself reports nothing when no component has the method; Unity's
                // SendMessage, and an animation event, by default log an error that there is no
                // receiver.
                if (m == null)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    object value = argFor == null ? null : argFor(pt);
                    if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible)
                        value = pt.IsEnum ? Enum.ToObject(pt, value) : Convert.ChangeType(value, pt);
                    else if (value == null && pt.IsValueType)
                        value = Activator.CreateInstance(pt);
                    args = new[] { value };
                }
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        // Runs the frame body and the continuations queued to it, all on the calling thread.
        sealed class MainThreadScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            internal int mainThread;

            protected override void QueueTask(Task task)
            {
                lock (queue)
                    queue.Enqueue(task);
            }

            // Game code runs on the thread that calls Engine.Frame only.
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return Environment.CurrentManagedThreadId == mainThread && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue)
                    return queue.ToArray();
            }

            internal void RunPending()
            {
                while (true)
                {
                    Task task;
                    lock (queue)
                    {
                        if (queue.Count == 0)
                            return;
                        task = queue.Dequeue();
                    }
                    TryExecuteTask(task);
                    // As on the phone, a failed continuation keeps its exception in its task; it is only logged.
                    if (task.IsFaulted)
                        Debug.Log("A task failed: " + task.Exception.GetBaseException().Message);
                }
            }

            internal void Clear()
            {
                lock (queue)
                    queue.Clear();
            }
        }
    }
}
