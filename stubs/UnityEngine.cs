// Stand-in for the Unity engine, which is not rebuilt here: only the members the game's scripts
// call, a flat scene of GameObjects, and a frame loop that the host runs with Application.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;

        internal virtual bool alive => true;

        // As in the engine, a destroyed object is false and equals null.
        public static implicit operator bool(Object o) => !(o is null) && o.alive;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() where T : Object
        {
            return SceneManager.GetActiveScene().objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Copies the GameObject of original, with its components, into the loaded scene.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Unity deep-copies serialized fields and points references inside the copied object
            // at the copy; MemberwiseClone here is shallow, so reference fields and arrays stay
            // shared with the original.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Object result = copy;
            // Each component is attached while the copy is still active, so Awake and OnEnable run
            // on it even when the source is inactive; Unity gives an inactive copy of an inactive
            // original and runs neither.
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour m)
                {
                    m.started = false;
                    m.routines = new List<MonoBehaviour.Routine>();
                }
                copy.Attach(clone);
                if (c == (Object)original)
                    result = clone;
            }
            copy.SetActive(source.activeSelf);
            return (T)result;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene scene;
        internal bool destroyed;
        public readonly Transform transform;

        internal override bool alive => !destroyed;
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        /// <summary>
        /// Joins the loaded scene; made before the first scene loads, it is an asset that never runs.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            scene = SceneManager.active;
            scene?.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name)
        {
            return SceneManager.GetActiveScene().objects.FirstOrDefault(g => g.activeSelf && g.name == name);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            // The name is copied once, so renaming the GameObject later leaves its components'
            // names behind, unlike Unity, where a component's name is always its GameObject's.
            c.name = name;
            components.Add(c);
            if (scene != null && activeSelf && c is MonoBehaviour b)
            {
                // Awake is sent only here: a behaviour attached while its object is inactive gets
                // no Awake when SetActive(true) later enables it, unlike Unity, which runs Awake
                // on first activation.
                b.Send("Awake");
                b.Send("OnEnable");
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled))
            {
                b.Send(value ? "OnEnable" : "OnDisable");
                if (!value)
                    b.StopAllCoroutines();
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            // With no receiver this throws MissingMethodException, where Unity only logs an error.
            if (Behaviours().Count(b => b.Send(methodName)) == 0 && options == SendMessageOptions.RequireReceiver)
                throw new MissingMethodException(name, methodName);
        }

        internal List<MonoBehaviour> Behaviours()
        {
            return scene == null ? new List<MonoBehaviour>() : components.OfType<MonoBehaviour>().ToList();
        }

        internal void Destroy()
        {
            // Destruction is immediate and sends OnDisable but no OnDestroy, unlike Unity's scene
            // unload.
            SetActive(false);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => this && enabled && gameObject.activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            public IEnumerator steps;
            public float wait;
        }

        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Awake, OnEnable, Start, Update, LateUpdate and OnDisable are found by name, as the engine does.
        internal bool Send(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return m != null;
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { steps = routine };
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        void Step(Routine r)
        {
            if (r.steps.MoveNext())
                r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            else
                routines.Remove(r);
        }

        internal void RunCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                r.wait -= Time.deltaTime;
                if (routines.Contains(r) && r.wait <= 0)
                    Step(r);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public Vector3 eulerAngles => rotation.eulerAngles;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion q;

        // The engine turns about z, then x, then y: the order of System.Numerics' yaw, pitch and roll.
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
        }

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        static float Degrees(float radians) => (radians / Mathf.Deg2Rad + 360) % 360;

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), rotation.q);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float unscaledDeltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory for the life of the process and are never written to disk,
        /// unlike Unity's.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static event Action quitting;

        /// <summary>
        /// Asks the host to stop; it never ends the process itself.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }

        /// <summary>
        /// For the host: runs one frame of a fixed 0.02 s, scaled by timeScale.
        /// </summary>
        public static void RunFrame()
        {
            Time.unscaledDeltaTime = 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            List<MonoBehaviour> behaviours = SceneManager.GetActiveScene().objects.SelectMany(g => g.Behaviours()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.isActiveAndEnabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (Action<MonoBehaviour> phase in new Action<MonoBehaviour>[] { b => b.Send("Update"), b => b.RunCoroutines(), b => b.Send("LateUpdate") })
                foreach (MonoBehaviour b in behaviours)
                    if (b.isActiveAndEnabled)
                        phase(b);
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>
    /// No physics runs here: velocity never moves the transform, unlike a Unity Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool freezeRotation;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        float v;
        /// <summary>
        /// Clamped to a fixed 0 to 1, Unity's default range; this stub has no minValue or maxValue.
        /// </summary>
        public float value { get { return v; } set { v = Mathf.Clamp(value, 0, 1); } }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        internal readonly List<GameObject> objects = new List<GameObject>();
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects() => objects.ToArray();
    }

    public static class SceneManager
    {
        internal static Scene active;

        /// <summary>
        /// For the host: the build's scene names by index.
        /// </summary>
        public static string[] scenesInBuild = new string[0];

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active ?? new Scene();

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.IndexOf(scenesInBuild, sceneName));
        }

        /// <summary>
        /// Destroys the scene before, then makes the new one active; the host fills it on sceneLoaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The old scene is gone and the new one filled before this returns, whereas Unity
            // finishes LoadScene in the next frame.
            foreach (GameObject g in GetActiveScene().objects)
                g.Destroy();
            active = new Scene { name = scenesInBuild[sceneBuildIndex], buildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(active);
        }
    }
}
