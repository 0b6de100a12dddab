// Stand-in for the Unity engine: the host's side of the engine (frames, lifecycle messages, coroutines,
// Invoke, destroys, level loads, launch reset). The scene is the list of live objects kept here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static float FrameStep = 1f / 60f;
        public static bool QuitRequested;
        public static readonly List<string> OpenedUrls = new List<string>();
        // Exceptions thrown by game scripts' callbacks (logged, as Unity does, and the frame goes on).
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action<string> LevelLoaded;

        internal sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public float repeatRate;
        }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingLevelLoad;
        internal static int frameCount;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static partial void BeginFrameInput();
        static partial void ResetInput();

        // A new launch: every object goes without callbacks; LevelLoaded and log handlers are dropped too.
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingLevel = null;
            pendingLevelLoad = null;
            frameCount = 0;
            Time.now = Time.realNow = 0;
            Time.timeScale = 1f;
            FrameStep = 1f / 60f;
            Application.loadedLevelName = "";
            Application.logHandlers = null;
            LevelLoaded = null;
            QuitRequested = false;
            OpenedUrls.Clear();
            Errors.Clear();
            PlayerPrefs.Drop();
            Resources.cache.Clear();
            ResetInput();
        }

        public static void SetLoadedLevel(string name) { Application.loadedLevelName = name; }

        public static void RunFrame()
        {
            frameCount++;
            BeginFrameInput();
            Time.now += FrameStep * Time.timeScale;
            Time.realNow += FrameStep;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
            // more times per frame to keep a fixed timestep.
            if (Time.timeScale > 0f) Send("FixedUpdate");
            Send("Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.owner && co.Ready()) Step(co);
            coroutines.RemoveAll(c => c.done || !c.owner);
            RunInvokes();
            Send("LateUpdate");
            while (pendingDestroy.Count > 0)
            {
                Object[] due = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
            if (pendingLevel != null) LoadPendingLevel();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                RunFrame();
            }
            return done();
        }

        // ---- messages

        static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b && b.isActiveAndEnabled) Call(b, message);
        }

        // The most-derived declaration of a public or private instance method.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) { found = m; break; }
            return methods[(type, name, parameterCount)] = found;
        }

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m != null) Call(b, m, args.Length == 0 ? null : args);
        }

        // A method returning IEnumerator (such as IEnumerator Start) runs as a coroutine.
        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                // Any message whose method returns IEnumerator runs as a coroutine here; Unity
                // allows this only for some messages such as Start and reports an error for Update
                // and similar ones.
                if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine, null);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.Write(e.GetType().FullName + ": " + e.Message, e.StackTrace, LogType.Exception);
        }

        // ---- lifecycle

        internal static void AddToScene(GameObject root)
        {
            Register(root);
            if (root.activeInHierarchy) Activate(root);
        }

        static void Register(GameObject go)
        {
            go.inScene = true;
            sceneObjects.Add(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.owner.inScene || !(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (c.owner.activeInHierarchy) Wake(b);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!go.inScene || go.activeInHierarchy == was) return;
            if (was) Deactivate(go); else Activate(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.owner.inScene || !b.owner.activeInHierarchy) return;
            if (b.isEnabled) Wake(b);
            else if (b.enableSent)
            {
                b.enableSent = false;
                Call(b, "OnDisable");
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b && go.activeInHierarchy) Wake(b);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b && b.isEnabled && !b.enableSent && b.owner.activeInHierarchy)
            {
                b.enableSent = true;
                Call(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b) Sleep(b);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag) Deactivate(child.gameObject);
        }

        // An inactive object's coroutines stop.
        static void Sleep(MonoBehaviour b)
        {
            StopCoroutines(c => ReferenceEquals(c.owner, b));
            if (b.enableSent)
            {
                b.enableSent = false;
                Call(b, "OnDisable");
            }
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                if (go.inScene && go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                go.transform.SetParentRaw(null);
                MarkDestroyed(go);
            }
            else if (o is MonoBehaviour b)
            {
                Sleep(b);
                if (b.awoken) Call(b, "OnDestroy");
                b.owner.components.Remove(b);
                behaviours.Remove(b);
                b.destroyed = true;
            }
            else if (o is Component c)
            {
                // A Transform is left alone without any message; Unity logs an error when code
                // tries to destroy one.
                if (c is Transform) return;
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && b) Call(b, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            sceneObjects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void LoadPendingLevel()
        {
            string level = pendingLevel;
            AsyncOperation load = pendingLevelLoad;
            pendingLevel = null;
            pendingLevelLoad = null;
            foreach (GameObject go in sceneObjects.ToArray())
                if (go && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            MonoBehaviour[] survivors = behaviours.ToArray();
            Application.loadedLevelName = level;
            if (LevelLoaded != null) LevelLoaded(level);
            foreach (MonoBehaviour b in survivors)
                if (b && b.owner.activeInHierarchy) Call(b, "OnLevelWasLoaded", 0);
            load.isDone = true;
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.owner.inScene || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.steppedInFrame = frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            object yielded = co.routine.Current;
            if (yielded is WaitForSeconds wait) co.resumeAt = Time.now + wait.seconds;
            if (yielded is IEnumerator nested) yielded = StartCoroutine(co.owner, nested, null);
            co.waitingFor = yielded;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines)
                if (which(co)) co.done = true;
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.now < i.due) continue;
                if (i.repeatRate < 0f || !i.owner) invokes.Remove(i);
                else i.due += i.repeatRate;
                if (!i.owner) continue;
                MethodInfo m = FindMethod(i.owner.GetType(), i.methodName, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }
    }
}
