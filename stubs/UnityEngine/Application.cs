// Stand-in for the Unity engine: the frame loop, time, input, resources and scenes. Not the engine: the host
// (play/) registers the scenes and prefabs, sets the input and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Application
    {
        internal static readonly List<MonoBehaviour> waking = new List<MonoBehaviour>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool hasQuit;

        public static void Quit() => hasQuit = true;

        /// <summary>Awake for the behaviours made since, once their object is active.</summary>
        internal static void Wake()
        {
            foreach (MonoBehaviour b in waking.Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                waking.Remove(b);
                b.Send("Awake");
            }
        }

        static List<T> Live<T>() where T : Behaviour => GameObject.all.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<T>().Where(b => b.enabled).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    b.Send(message);
        }

        static void Tell(Collider to, string message, Collider other)
        {
            if (!to.destroyed && !other.destroyed && to.gameObject.activeInHierarchy)
                foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    b.Send(message, other);
        }

        /// <summary>
        /// Runs one frame of 1/30 s: Start, triggers, Update, animators, LateUpdate, coroutines, then a scene
        /// asked for replaces the current one. True when it did, so that the new scene's first frame is due.
        /// </summary>
        public static bool Frame()
        {
            Time.frame++;
            Wake();
            for (List<MonoBehaviour> fresh; (fresh = Live<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0; Wake())
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    b.Send("Start");
                }

            List<Collider> colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Vector3.Distance(colliders[i].transform.position,
                        colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair)))
            {
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
            foreach (var (a, b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(a, message, b);
                Tell(b, message, a);
            }
            touching = now;

            Each("Update");
            Live<Animator>().ForEach(a => a.Step());
            Each("LateUpdate");
            foreach (bool endOfFrame in new[] { false, true })
                foreach (Coroutine c in Coroutine.running.ToList())
                    if (c.Due(endOfFrame))
                        c.Step();
            Coroutine.running.RemoveAll(c => c.stopped || c.owner.destroyed);
            Input.down.Clear();
            return SceneManagement.SceneManager.Load();
        }
    }

    public static class Time
    {
        internal static int frame;

        public static float deltaTime => 1f / 30;
        public static float time => frame * deltaTime;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> down = new HashSet<string>();

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>The button is down for the next frame.</summary>
        public static void Press(string buttonName) => down.Add(buttonName);

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        public static void Add(string path, Func<GameObject> build) => prefabs[path] = build;

        public static Object Load(string path) => prefabs.TryGetValue(path, out var build) ? new GameObject(build) : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string next;

        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        public static void LoadScene(string sceneName) => next = sceneName;
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);

        public static Scene GetActiveScene() => active;

        /// <summary>Replaces every object with the scene asked for, if any; static fields keep their values.</summary>
        internal static bool Load()
        {
            if (next == null)
                return false;
            while (GameObject.all.Count > 0)
                Object.Destroy(GameObject.all[0]);
            active.name = next;
            next = null;
            builders[active.name]();
            Application.Wake();
            return true;
        }
    }
}
