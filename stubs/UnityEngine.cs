// Stand-in for the Unity engine: only the members the game's scripts call, plus the host's part
// (Engine: frame steps, scene loading, prefabs held out of the scene, a fresh world for tests).
// It renders nothing and has no physics; the host sends what the physics and the UI would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => (object)o == null || o.destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>
        /// The clone's scripts get Awake only at the next Engine.Step, whereas Unity runs Awake on
        /// an active clone during Instantiate. Fields are copied member by member, so a script's
        /// references to objects inside the original still point at the original's objects, where
        /// Unity points them at the matching objects of the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = (GameObject)original.MemberwiseClone();
            clone.components = original.components.Select(c => c.CloneFor(clone)).ToList();
            clone.transform = clone.GetComponent<Transform>();
            clone.transform.children = new List<Transform>();
            clone.transform.parentTransform = null;
            clone.transform.parent = parent;
            GameObject.all.Add(clone);
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        /// <summary>
        /// Destruction here takes effect at once, so the object is gone for the rest of the frame,
        /// while Unity delays the actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent = null;
                GameObject.all.Remove(g);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// The cast makes a Component argument throw InvalidCastException, whereas Unity also
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;
        public Transform transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, and newly active scripts
        /// get Awake at the next step, while Unity sends these during the call.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The new script's Awake waits for the next Engine.Step, whereas Unity calls it inside
        /// AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject FindGameObjectWithTag(string t) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == t);

        // Calls the named method, private ones too, on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            if (components.OfType<MonoBehaviour>().ToList().Count(b => Engine.Call(b, methodName, value)) == 0)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string t) => gameObject.CompareTag(t);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void Invoke(string methodName, float time) => Engine.routines.Add(new Engine.Routine { owner = this, invoke = methodName, due = Time.time + time, frame = Time.frameCount });

        internal override Component CloneFor(GameObject owner)
        {
            var c = (MonoBehaviour)base.CloneFor(owner);
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a world value stored on its own, so moving a parent leaves its children in
        /// place, unlike Unity, where children move with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis), angle * Mathf.Deg2Rad);
            position = Num.Vector3.Add(point, Num.Vector3.Transform(position - point, turn));
            rotation.q = turn * rotation.q;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Num.Vector3 forward = Num.Vector3.Normalize(worldPosition - position);
            Num.Vector3 right = Num.Vector3.Normalize(Num.Vector3.Cross(Num.Vector3.UnitY, forward));
            Num.Vector3 up = Num.Vector3.Cross(forward, right);
            var basis = new Num.Matrix4x4(right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1);
            rotation.q = Num.Quaternion.CreateFromRotationMatrix(basis);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public float magnitude => ((Num.Vector3)this).Length();

        public static implicit operator Num.Vector3(Vector3 v) => new Num.Vector3(v.x, v.y, v.z);

        public static implicit operator Vector3(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => Num.Vector3.Add(a, b);

        public static Vector3 operator -(Vector3 a, Vector3 b) => Num.Vector3.Subtract(a, b);

        public static Vector3 operator -(Vector3 a) => Num.Vector3.Negate(a);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        internal Num.Quaternion q;

        public static Quaternion identity => new Quaternion { q = Num.Quaternion.Identity };

        // Unity's order: roll about z, then pitch about x, then yaw about y.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        static float Degrees(float radians)
        {
            float d = MathF.Round(radians / Mathf.Deg2Rad, 4) % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Num.Vector3.Transform(point, rotation.q);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
    }

    public static class Time
    {
        public static float deltaTime;
        /// <summary>
        /// This advances only by the seconds passed to Engine.Step, not by wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup;
        public static float timeScale = 1;
        public static int frameCount;
        internal static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Kept as key=value lines in a text file, written by Save.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        internal static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();

        public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    // The host sets the mouse: button 0 and the named axes.
    public static class Input
    {
        public static bool mouseHeld;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool wasHeld;

        /// <summary>
        /// Only button 0 exists here; buttons 1 and 2, which Unity reports, always read false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !wasHeld;

        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && wasHeld;

        /// <summary>
        /// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis that isn't set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public static class Physics
    {
        // Against the axis-aligned box colliders of active objects on the mask; the nearest wins.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = end - start;
            foreach (BoxCollider box in GameObject.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).Select(g => g.GetComponent<BoxCollider>()).Where(b => b))
            {
                float enter = 0, leave = 1;
                for (int i = 0; i < 3; i++)
                {
                    float low = box.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
                    float t1 = (low - start[i]) / d[i], t2 = (high - start[i]) / d[i];
                    if (d[i] == 0 && (start[i] < low || start[i] > high))
                    {
                        leave = -1;
                    }
                    else if (d[i] != 0)
                    {
                        enter = Math.Max(enter, Math.Min(t1, t2));
                        leave = Math.Min(leave, Math.Max(t1, t2));
                    }
                }
                if (enter <= leave)
                {
                    hitInfo.distance = Math.Min(hitInfo.distance, enter * d.magnitude);
                }
            }
            return hitInfo.distance != float.MaxValue;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour { }
    public class Animator : Behaviour { }
    public class Sprite : Object { }

    public class Canvas : Behaviour
    {
        public int targetDisplay;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The host's part, which Unity does and the scripts never call.
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string invoke;
            public float due;
            public int frame;
        }

        internal static List<Routine> routines = new List<Routine>();
        static float fixedTime;

        // One frame: a pending scene load, Awake then Start for new active scripts, FixedUpdate
        // at 0.02 s steps of scaled time, Update, coroutines and Invoke timers, then LateUpdate.
        public static void Step(float seconds)
        {
            if (SceneManagement.SceneManager.pending is string scene)
            {
                SceneManagement.SceneManager.pending = null;
                GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Object.Destroy);
                SceneManagement.SceneManager.loadedScene = scene;
                SceneManagement.SceneManager.scenes[scene]();
            }
            Time.frameCount++;
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Scripts().Where(b => !b.awoken))
            {
                if (b && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            }
            foreach (MonoBehaviour b in Scripts().Where(b => b.awoken && !b.started))
            {
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            for (fixedTime += Time.deltaTime; fixedTime >= 0.02f; fixedTime -= 0.02f)
            {
                Send("FixedUpdate");
            }
            Send("Update");
            foreach (Routine r in routines.Where(r => r.frame < Time.frameCount && r.due <= Time.time).ToList())
            {
                routines.Remove(r);
                if (r.owner is null || r.owner && r.owner.gameObject.activeInHierarchy)
                {
                    if (r.invoke != null)
                    {
                        Call(r.owner, r.invoke, null);
                    }
                    else
                    {
                        Run(r.owner, r.routine);
                    }
                }
            }
            Send("LateUpdate");
            Input.wasHeld = Input.mouseHeld;
        }

        // Keeps a prefab out of the scene: nothing finds it and its scripts don't run.
        public static void Hold(GameObject prefab)
        {
            GameObject.all.Remove(prefab);
            prefab.transform.children.ForEach(c => Hold(c.gameObject));
        }

        // A fresh world for tests: no objects, time, input, pending scene or PlayerPrefs.
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            routines.Clear();
            fixedTime = Time.time = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.mouseHeld = Input.wasHeld = false;
            Input.axes.Clear();
            PlayerPrefs.prefs = new Dictionary<string, string>();
            SceneManagement.SceneManager.pending = null;
        }

        static List<MonoBehaviour> Scripts() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Runs(MonoBehaviour b) => b && b.gameObject.activeInHierarchy && b.enabled;

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Scripts().Where(b => b.started))
            {
                if (Runs(b))
                {
                    Call(b, message, null);
                }
            }
        }

        // Runs a coroutine to its next yield; owner null keeps it running whatever is destroyed.
        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                    routines.Add(new Routine { owner = owner, routine = routine, due = Time.time + wait, frame = Time.frameCount });
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // Calls a method by name, as Unity does for messages; false when the script has none.
        internal static bool Call(MonoBehaviour target, string method, object value)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == method && x.GetParameters().Length <= (value == null ? 0 : 1))
                .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers the code that builds each scene under the scene's name.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string loadedScene;
        internal static string pending;

        // Loads at the next frame, as Unity does.
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject;

        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Button has no onClick event here, unlike Unity's.
    /// </summary>
    public class Button : Behaviour { }

    public class Dropdown : Behaviour
    {
        /// <summary>
        /// Setting the value raises no onValueChanged event here, unlike Unity's Dropdown.
        /// </summary>
        public int value;
    }

    public class Toggle : Behaviour
    {
        /// <summary>
        /// As with Dropdown, setting isOn raises no onValueChanged event here, unlike Unity's
        /// Toggle.
        /// </summary>
        public bool isOn;
    }
}
