// Stand-in for the Unity engine's player loop and its static services (Time, Input, Screen,
// Application, Debug). Engine is the host's handle: it loads the scene the host built (every Awake
// before any Start), then runs frames at a fixed 1/60 s: physics step with trigger boxes, Start,
// Update, due Invoke calls and coroutines, then end-of-frame coroutines. A script's exception is
// logged, as Unity's console does, and the loop goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Rigidbody> bodies = new List<Rigidbody>();
        internal static List<BoxCollider> boxes = new List<BoxCollider>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading = true;
        internal static int sceneId;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static int frameCount { get; private set; }

        /// <summary>Starts a new, empty scene; what is built until Load waits there for its Awake.</summary>
        public static void Reset(int seed = 0)
        {
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            bodies = new List<Rigidbody>();
            boxes = new List<BoxCollider>();
            invokes.Clear();
            coroutines.Clear();
            loading = true;
            sceneId++;
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = FrameTime;
            Random.InitState(seed);
            Input.SetTouch(false, Vector3.zero);
            Input.NextFrame();
        }

        /// <summary>Takes a built hierarchy out of the scene: a prefab, which only Instantiate copies.</summary>
        public static void MarkAsset(GameObject root)
        {
            foreach (GameObject g in root.Hierarchy())
            {
                g.inScene = false;
                objects.Remove(g);
            }
        }

        /// <summary>The scene is built: Awake runs on every active behaviour, in the order of building.</summary>
        public static void Load()
        {
            loading = false;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Wake(go);
        }

        public static void Step()
        {
            // Every frame is exactly 1/60 s here, whatever targetFrameRate holds; Unity measures
            // the real frame time.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            frameCount++;
            Input.NextFrame();
            if (frameCount % 60 == 0)
            {
                behaviours.RemoveAll(b => b.destroyed);
                objects.RemoveAll(g => g.destroyed);
            }
            PhysicsStep();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb) && mb.awoken && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb) && mb.started) Send(mb, "Update");
            }
            foreach (var call in invokes.Where(i => i.time <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(call);
                if (Live(call.owner)) Send(call.owner, call.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.atEndOfFrame && c.resumeFrame <= frameCount && c.resumeTime <= Time.time + 1e-5f && coroutines.Contains(c)) Advance(c);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.atEndOfFrame && coroutines.Contains(c)) Advance(c);
            }
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit) to every active behaviour.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb)) Send(mb, message, args);
            }
        }

        /// <summary>Runs a call into the scripts as an input event would; an exception is logged.</summary>
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static bool Live(Component c) => !c.destroyed && c.gameObject.inScene;

        static bool Runs(MonoBehaviour mb) => Live(mb) && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Rigidbody rb) bodies.Add(rb);
            else if (c is BoxCollider box) boxes.Add(box);
        }

        internal static void Wake(GameObject go)
        {
            if (loading || !go.inScene || !go.activeInHierarchy) return;
            foreach (GameObject g in go.Hierarchy().ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.awoken) continue;
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
        }

        internal static void StopCoroutinesOfInactive() =>
            coroutines.RemoveAll(c => !Live(c.owner) || !c.owner.gameObject.activeInHierarchy);

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                messages[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m != null) Call(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : args));
        }

        internal static void Advance(Coroutine c)
        {
            bool more = false;
            Call(() => more = c.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            object yielded = c.routine.Current;
            // Any other yielded value, such as a nested coroutine, waits only one frame here;
            // Unity waits until a yielded coroutine finishes.
            c.atEndOfFrame = yielded is WaitForEndOfFrame;
            c.resumeFrame = frameCount + 1;
            c.resumeTime = yielded is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void PhysicsStep()
        {
            HashSet<BoxCollider> active = new HashSet<BoxCollider>(boxes.Where(b => Live(b) && b.gameObject.activeInHierarchy));
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (!Live(rb) || !rb.gameObject.activeInHierarchy)
                {
                    rb.inside.Clear();
                    continue;
                }
                // Physics runs once per frame here, and the body's position is tested as a point
                // against each box; Unity steps physics at its fixed timestep and overlaps the
                // shapes of both colliders.
                rb.transform.position += rb.velocity * Time.deltaTime;
                rb.inside.IntersectWith(active);
                foreach (BoxCollider box in active)
                {
                    if (!rb.gameObject.activeInHierarchy) break;
                    if (!box.Contains(rb.transform.position))
                    {
                        rb.inside.Remove(box);
                    }
                    else if (rb.inside.Add(box))
                    {
                        // Only the body's object gets OnTriggerEnter, and OnTriggerExit is never
                        // sent; Unity sends the message to both objects and also reports exits.
                        foreach (MonoBehaviour mb in rb.gameObject.components.OfType<MonoBehaviour>().ToList())
                        {
                            Send(mb, "OnTriggerEnter", box);
                        }
                    }
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float time { get; internal set; }
    }

    /// <summary>The touch, as the mouse: the host sets it before each frame.</summary>
    public static class Input
    {
        static bool held, wasHeld, released;
        public static Vector3 mousePosition { get; private set; }

        public static void SetTouch(bool down, Vector3 position)
        {
            held = down;
            mousePosition = position;
        }

        internal static void NextFrame()
        {
            released = wasHeld && !held;
            wasHeld = held;
        }

        /// <summary>
        /// Only the left button is known here; any other button always gives false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at portrait 1080 by 1920 here; Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Only the type name and the message are printed; Unity's console also shows the stack
        /// trace.
        /// </summary>
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
}
