// Stand-in for Unity's player loop, with Time, Debug, Gizmos and Application: a frame of 0.02 s
// runs Start, FixedUpdate and physics (not at time scale 0), Update, tweens, due Invokes and
// coroutines, then destroys and scene loads. Messages go by name to private methods too, and an
// exception in one is printed while the frame goes on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>
        /// Where logs and exceptions are printed.
        /// </summary>
        public static TextWriter Log = Console.Out;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, string method, float at)> _invokes =
            new List<(MonoBehaviour, string, float)>();
        private static readonly List<GameObject> _destroyQueue = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods =
            new Dictionary<(Type, string), MethodInfo>();

        internal static bool Building;
        internal static float ScaledTime;
        internal static float UnscaledTime;
        internal static float TimeScale = 1;
        internal static int FrameCount;
        internal static int ActiveScene = -1;
        internal static int? PendingScene;

        public static void Frame()
        {
            FrameCount++;
            UnscaledTime += FrameTime;
            ScaledTime += FrameTime * TimeScale;

            foreach (var component in ActiveComponents().ToList())
            {
                if (component is Behaviour behaviour && behaviour.enabled && component.awoken && !component.started &&
                    component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }

            // Unity runs FixedUpdate zero or more times a frame so that fixed steps follow scaled
            // time; here it runs once a frame, and physics steps by the scaled frame time (0.01 s
            // at time scale 0.5). At time scale 0 neither runs.
            if (TimeScale > 0)
            {
                SendToStarted("FixedUpdate");
                Physics.Step(FrameTime * TimeScale);
            }

            SendToStarted("Update");
            LeanTween.Update(FrameTime * TimeScale);

            foreach (var call in _invokes.Where(i => i.at <= ScaledTime).OrderBy(i => i.at).ToList())
            {
                _invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }

            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.stopped || !coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                    Coroutines.Remove(coroutine);
                else if (FrameCount >= coroutine.resumeFrame && ScaledTime >= coroutine.resumeAt)
                    Step(coroutine);
            }

            EndOfFrame();
        }

        /// <summary>
        /// Forgets every object, timer and scene state, and reloads PlayerPrefs from their file, as a
        /// new start of the program would.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToList()) DestroyNow(go);
            _destroyQueue.Clear();
            _invokes.Clear();
            Coroutines.Clear();
            Physics.Reset();
            LeanTween.Reset();
            Facebook.Unity.FB.Reset();
            PlayerPrefs.Reload();
            ScaledTime = UnscaledTime = 0;
            TimeScale = 1;
            FrameCount = 0;
            ActiveScene = -1;
            PendingScene = null;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .Where(c => !c.destroyed);
        }

        internal static void EndOfFrame()
        {
            while (_destroyQueue.Count > 0 || PendingScene != null)
            {
                foreach (var go in _destroyQueue.ToList()) DestroyNow(go);
                _destroyQueue.Clear();
                if (PendingScene is int index)
                {
                    PendingScene = null;
                    LoadNow(index);
                }
            }
        }

        private static void LoadNow(int index)
        {
            foreach (var go in Objects.Where(go => go.transform.parent == null && !go.keep).ToList()) DestroyNow(go);
            ActiveScene = index;
            var before = Objects.Count;
            Building = true;
            try
            {
                SceneManager.Builders[index]();
            }
            finally
            {
                Building = false;
            }

            Awaken(Objects.Skip(before).ToList());
        }

        internal static void DestroyLater(GameObject go)
        {
            _destroyQueue.Add(go);
        }

        private static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            root.transform.SetParent(null, false);
            foreach (var go in root.Subtree(true).ToList())
            {
                go.destroyed = true;
                foreach (var component in go.components) component.destroyed = true;
                Objects.Remove(go);
            }
        }

        /// <summary>
        /// Awake, then OnEnable, for each component of these objects that is active in the hierarchy.
        /// </summary>
        internal static void Awaken(IEnumerable<GameObject> objects)
        {
            foreach (var go in objects.ToList())
            {
                foreach (var component in go.components.ToList()) Awaken(component);
            }
        }

        internal static void Awaken(Component component)
        {
            if (component.destroyed || !component.gameObject.activeInHierarchy) return;
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }

            if (component is Behaviour behaviour && behaviour.enabled && !component.enabledSent &&
                component.gameObject.activeInHierarchy)
            {
                component.enabledSent = true;
                Send(component, "OnEnable");
            }
        }

        /// <summary>
        /// OnDisable for what was enabled under this object; its coroutines stop.
        /// </summary>
        internal static void Disable(GameObject root)
        {
            foreach (var go in root.Subtree(true).ToList())
            {
                foreach (var component in go.components.ToList()) DisableOne(component);
            }

            foreach (var coroutine in Coroutines.Where(c => !c.owner.gameObject.activeInHierarchy)) coroutine.stopped = true;
        }

        internal static void DisableOne(Component component)
        {
            if (!component.enabledSent) return;
            component.enabledSent = false;
            Send(component, "OnDisable");
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay)
        {
            _invokes.Add((target, method, ScaledTime + delay));
        }

        internal static void Unschedule(MonoBehaviour target, string method)
        {
            _invokes.RemoveAll(i => i.target == target && i.method == method);
        }

        internal static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }

            if (!more || coroutine.stopped)
            {
                Coroutines.Remove(coroutine);
                return;
            }

            coroutine.resumeFrame = FrameCount + 1;
            // Only a yielded WaitForSeconds delays the coroutine beyond the next frame. Any other
            // yielded value, a nested coroutine included, resumes it on the next frame, where
            // Unity would wait for the nested coroutine to finish.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? ScaledTime + wait.seconds : 0;
        }

        private static void SendToStarted(string message)
        {
            foreach (var component in ActiveComponents().ToList())
            {
                if (component.started && !component.destroyed && ((Behaviour) component).enabled &&
                    component.gameObject.activeInHierarchy)
                    Send(component, message);
            }
        }

        /// <summary>
        /// Calls the component's method of that name, whatever its access, if it has one that takes
        /// these arguments.
        /// </summary>
        internal static bool Send(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!_methods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                             BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && !m.IsGenericMethod);
                }

                _methods[key] = method;
            }

            if (method == null || method.GetParameters().Length != args.Length) return false;
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }

            return true;
        }

        internal static void Report(Exception e)
        {
            Log.WriteLine("Exception: " + e);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 times the time scale, so 0.01 at scale 0.5, while Unity measures the real
        /// length of each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * Engine.TimeScale;

        public static float timeScale
        {
            get => Engine.TimeScale;
            set => Engine.TimeScale = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.WriteLine("log: " + message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Engine.Log.WriteLine("error: " + message);
        }

        /// <summary>
        /// Nothing is drawn here, while Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>
    /// Editor drawing: nothing is drawn here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawRay(Ray r)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Only prints the address, while Unity hands it to the system, which opens it, for
            // example in the browser.
            Engine.Log.WriteLine("open URL: " + url);
        }
    }
}
