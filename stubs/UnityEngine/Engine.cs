// Stand-in for the Unity 4 engine's player loop: scenes, lifecycle messages, frames, coroutines and 2D physics.
// Not part of the engine's API: the host calls Load, Step and Broadcast to drive the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Each scene's builder, by name; the host fills it.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>(), born = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int frame;
        static string pendingLevel;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float at;
            public int frame;
        }

        /// <summary>Destroys everything not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void Load(string level)
        {
            foreach (var g in objects.ToList())
                if (!Root(g).kept) Kill(g);
            Application.loadedLevelName = level;
            scenes[level]();
            Wake();
            StartAll();
        }

        internal static void LoadLater(string level) => pendingLevel = level;

        static GameObject Root(GameObject g) => g.transform.parent is null ? g : Root(g.transform.parent.gameObject);

        /// <summary>Makes the objects made since the last call live, but for prefabs, and sends them Awake.</summary>
        internal static void Wake()
        {
            var list = born.Where(g => !Root(g).isPrefab).ToList();
            born.Clear();
            objects.AddRange(list);
            foreach (var c in list.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList())
                if (!c.destroyed) Send(c, "Awake");
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();

        static void StartAll()
        {
            foreach (var c in Behaviours())
                if (!c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start");
                }
        }

        /// <summary>One frame: Start for new scripts, physics, Update, coroutines, delayed destroys, then a pending scene load.</summary>
        public static void Step()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            objects.RemoveAll(g => g.destroyed);
            StartAll();
            Physics();
            foreach (var c in Behaviours())
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && (r.at >= 0 ? Time.time + 1e-4f >= r.at : frame > r.frame)) Run(r);
            foreach (var d in destroys.ToList())
                if (Time.time + 1e-4f >= d.at)
                {
                    destroys.Remove(d);
                    // Only GameObjects are removed here. A destroyed component stays on its object
                    // and keeps getting Update, unlike Unity, which removes the component.
                    if (d.obj is GameObject g) Kill(g);
                }
            Input.touchCount = 0;
            Input.key = KeyCode.None;
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        /// <summary>Runs a coroutine to its next yield.</summary>
        internal static void Run(Routine r)
        {
            routines.Remove(r);
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more || r.owner == null) return;
            r.at = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : -1;
            r.frame = frame;
            routines.Add(r);
        }

        internal static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            g.transform.SetParent(null);
            Mark(g);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>Destroying a GameObject destroys its children.</summary>
        static void Mark(GameObject g)
        {
            // No OnDestroy or OnDisable message is sent, unlike Unity.
            g.destroyed = true;
            foreach (var c in g.comps) c.destroyed = true;
            foreach (var t in g.transform.children) Mark(t.gameObject);
        }

        static void Physics()
        {
            var dt = Time.deltaTime;
            var colliders = new List<Collider2D>();
            foreach (var g in Active().ToList())
            {
                var body = g.rigidbody2D;
                if (body != null)
                {
                    body.velocity.y -= 9.81f * body.gravityScale * dt;
                    g.transform.position += (Vector3)(body.velocity * dt);
                }
                colliders.AddRange(g.comps.OfType<Collider2D>());
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A pair is reported only when it starts to overlap. There is no Stay or Exit
                    // message and no contact response, so solid bodies pass through each other,
                    // unlike Unity's 2D physics.
                    if ((a.rigidbody2D == null && b.rigidbody2D == null) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            touching = now;
        }

        /// <summary>Sends a message to every live, active script, as the engine sends OnApplicationPause.</summary>
        public static void Broadcast(string method, object arg = null)
        {
            foreach (var c in Behaviours()) Send(c, method, arg);
        }

        internal static void Send(GameObject g, string method, object arg = null)
        {
            foreach (var c in g.comps.OfType<MonoBehaviour>().ToList()) Send(c, method, arg);
        }

        /// <summary>Calls the script's method of that name, private or not, with or without the argument.</summary>
        static void Send(MonoBehaviour c, string method, object arg = null)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }
}
