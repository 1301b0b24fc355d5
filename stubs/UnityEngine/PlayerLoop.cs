// Stand-in for the Unity engine's frame loop (the player loop, Time, WaitForSeconds, coroutines,
// Input). Not the engine: the start drives the frames; each frame runs the new behaviours' Awake,
// then their Start, the physics step, every Update in creation order, then the due coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public double due;
        }

        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.now += Time.deltaTime;
            Input.NextFrame();
            Debug.NextFrame();
            components.RemoveAll(c => c.destroyed);
            var live = components.Where(Active).ToList();
            foreach (var body in live.OfType<Rigidbody>()) body.Step();
            var behaviours = live.OfType<MonoBehaviour>().ToList();
            // Awake runs here, in the first frame after the behaviour is created, unlike Unity,
            // which calls Awake while the object is being created.
            foreach (var b in behaviours.Where(b => !b.awoken && Active(b)))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in behaviours.Where(b => b.awoken && !b.started && Active(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.started && Active(b))) Send(b, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (!Active(c.owner)) coroutines.Remove(c);
                else if (c.frame < frame && Time.now >= c.due - 1e-6) Step(c);
            }
        }

        static bool Active(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // As in the engine, a coroutine runs at once up to its first yield.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.due = Time.now + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public static class Time
    {
        internal static double now;
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds here, unlike Unity, where deltaTime is the
        /// measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Input
    {
        static readonly HashSet<string> released = new HashSet<string>(), up = new HashSet<string>();

        public static bool GetKeyUp(string name) => up.Contains(name);

        // The start's part: the key counts as released in the next frame.
        public static void ReleaseKey(string name) => released.Add(name);

        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(released);
            released.Clear();
        }
    }
}
