// Stand-in for the Unity engine (not the engine itself): the frame loop, scene loading, input,
// saved prefs, physics queries and the small components the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's loop, driven by a host that builds each scene by its build index.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static int? loading;

        /// <summary>Builds the scene of a build index in code; false when there is none.</summary>
        public static Func<int, bool> SceneBuilder;
        public static bool Quitting { get; internal set; }
        public static int LoadedScene { get; private set; }

        /// <summary>The objects of the scene, active or not; prefabs are not in it.</summary>
        public static IEnumerable<GameObject> Scene => objects.Where(o => !o.prefab).ToList();

        /// <summary>Keeps a host-made object and its children out of the scene, to be instantiated.</summary>
        public static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            foreach (var child in go.transform.children)
                MarkPrefab(child.gameObject);
        }

        /// <summary>Empties the scene, has the host build the build index, then wakes every object.</summary>
        public static void LoadScene(int index)
        {
            foreach (var o in objects)
                o.destroyed = true;
            objects.Clear();
            Quitting = false;
            LoadedScene = index;
            Time.time = 0;
            if (!SceneBuilder(index))
                Console.WriteLine($"No scene at build index {index}");
            foreach (var o in Scene)
                Awake(o);
        }

        internal static void Awake(GameObject root)
        {
            foreach (var b in Behaviours(root))
                if (b.gameObject.activeInHierarchy)
                    Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject root) =>
            root.components.OfType<MonoBehaviour>().Concat(root.transform.children.SelectMany(c => Behaviours(c.gameObject))).ToList();

        /// <summary>Calls a script's message by name, as Unity does; an exception is logged.</summary>
        static object Call(MonoBehaviour b, string message)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                return m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{b.GetType().Name} on {b.gameObject.name}: {e.InnerException}");
                return null;
            }
        }

        public static void Press(KeyCode key) => keys.Add(key);

        /// <summary>One frame: Start where due, Update, coroutines, bodies, then destroys and a scene load.</summary>
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            foreach (var b in live.Where(b => !b.started))
                if (Runs(b))
                {
                    Wake(b);
                    b.started = true;
                    if (Call(b, "Start") is System.Collections.IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            foreach (var b in live)
                if (Runs(b) && b.started)
                    Call(b, "Update");
            foreach (var b in live)
            {
                if (!b.gameObject.activeInHierarchy || b.destroyed)
                    b.coroutines.Clear();
                foreach (var c in b.coroutines.ToList())
                    c.Step();
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (var body in Scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null))
                body.transform.position += body.velocity * Time.deltaTime;
            foreach (var o in destroying.ToList())
                if (o is GameObject go)
                    Remove(go);
            destroying.Clear();
            keys.Clear();
            if (loading is int index)
            {
                loading = null;
                LoadScene(index);
            }
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            go.transform.parent = null;
            objects.Remove(go);
        }

        public static void MouseDown(GameObject go) => go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnMouseDown"));
        public static void MouseUp(GameObject go) => go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnMouseUp"));

        internal static void Load(int index) => loading = index;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        internal static double time;
        internal static int frameCount;
    }

    public static class Application
    {
        /// <summary>At the end of the frame the scene is emptied and the host builds that build index.</summary>
        public static void LoadLevel(int index) => Engine.Load(index);
        public static void Quit() => Engine.Quitting = true;
    }

    public enum KeyCode { Q }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
    }

    /// <summary>Saved ints, kept in a plain file in the working directory between runs.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            if (Prefs.TryGetValue(key, out var saved) && saved == value)
                return;
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Prints what it is asked to draw.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmo {color}: wire sphere at {center}, radius {radius}");
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmo {color}: line from {from} to {to}");
    }

    public static class Physics
    {
        /// <summary>The nearest active object on the ray that has a SphereCollider.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (var sphere in Engine.Scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<SphereCollider>()).Where(s => s != null))
            {
                var toCenter = sphere.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float across = Vector3.Dot(toCenter, toCenter) - along * along;
                float r2 = sphere.radius * sphere.radius;
                if (across > r2)
                    continue;
                float distance = Math.Max(0, along - (float)Math.Sqrt(r2 - across));
                if ((along >= 0 || toCenter.magnitude <= sphere.radius) && distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { transform = sphere.transform, distance = distance };
            }
            return hitInfo.transform != null;
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>An impulse on a body of mass 1: it then moves at that speed.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer { }
}
