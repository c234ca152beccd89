// Stand-in for the Unity player loop: frames, the scripts' lifecycle messages, coroutines, invokes,
// time and scenes. Engine is not Unity's: it is the host's way in, to register scenes, run frames and click.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Invoke> invokes = new List<Invoke>();
        internal static List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static float time;
        internal static string nextScene;
        internal static AsyncOperation pending;
        static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static bool building;
        static int frame;

        public static void Register(string scene, System.Action build)
        {
            scenes[scene] = build;
        }

        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.clicked = true;
        }

        public static void Run(int frames, float length = 1 / 60f)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame(length);
            }
        }

        static void Frame(float length)
        {
            frame++;
            // Every frame lasts the given length, 1/60 s by default, scaled by timeScale. In
            // Unity, deltaTime is instead the measured time of the last frame.
            Time.deltaTime = length * Time.timeScale;
            time += Time.deltaTime;
            StartNew();
            // Here FixedUpdate and the physics step run exactly once per frame. Unity runs them on
            // a fixed timestep, zero or more times per frame.
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            foreach (NavMeshAgent agent in Live().SelectMany(g => g.components).OfType<NavMeshAgent>().Where(a => a.enabled).ToList())
            {
                agent.Step();
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && Ready(routine.body.Current, routine.until))
                {
                    Step(routine);
                }
            }
            foreach (Invoke call in invokes.ToList())
            {
                if (!call.owner)
                {
                    invokes.Remove(call);
                }
                else if (time >= call.next)
                {
                    call.next += call.rate;
                    Send(call.owner, call.method);
                }
            }
            foreach (var doom in doomed.Where(d => d.due <= time).ToList())
            {
                doomed.Remove(doom);
                Remove(doom.obj);
            }
            Input.clicked = false;
            if (nextScene != null)
            {
                Switch(nextScene);
            }
            else if (pending != null && pending.progress < 0.9f)
            {
                // Here async progress rises 0.3 a frame up to 0.9, and the scene switches on the
                // following frame. In Unity, progress follows the real load.
                pending.progress = System.Math.Min(0.9f, pending.progress + 0.3f);
            }
            else if (pending != null)
            {
                AsyncOperation done = pending;
                Switch(done.scene);
                done.progress = 1;
                done.isDone = true;
            }
            StartNew();
        }

        // Start runs once, before the script's first Update, for scripts made this frame too.
        static void StartNew()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        static bool Ready(object waitingOn, float until)
        {
            if (waitingOn is WaitForSeconds)
            {
                return time >= until;
            }
            return !(waitingOn is AsyncOperation operation) || operation.isDone;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        static void Send(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, method);
            }
        }

        // Lifecycle messages go by name to the script's own method, private ones included.
        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Awake runs once, when the object is first active in the hierarchy; a scene load wakes all at the end.
        internal static void Wake(GameObject gameObject)
        {
            if (building || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
            }
            else if (routine.body.Current is WaitForSeconds wait)
            {
                routine.until = time + wait.seconds;
            }
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    Remove(child.gameObject);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
                // The removed scripts get no OnDisable or OnDestroy here, unlike Unity, which
                // sends both.
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static bool Knows(string scene)
        {
            if (!scenes.ContainsKey(scene))
            {
                System.Console.WriteLine("Error: scene '" + scene + "' is not registered, nothing is loaded");
            }
            return scenes.ContainsKey(scene);
        }

        static void Switch(string scene)
        {
            pending = null;
            nextScene = null;
            objects.ToList().ForEach(Remove);
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            building = true;
            scenes[scene]();
            building = false;
            objects.Where(g => g.transform.parent == null).ToList().ForEach(Wake);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string scene;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Engine.Knows(sceneName))
            {
                Engine.nextScene = sceneName;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.Knows(sceneName) ? Engine.pending = new AsyncOperation { scene = sceneName } : null;
        }
    }
}
