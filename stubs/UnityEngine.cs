// Stand-in for the Unity engine's namespace UnityEngine, so that the scripts in src/ build and run
// outside Unity. It is not the engine: no renderer, no physics solver, no rotation or scale passed
// on to children. It holds only the members that src/ and host/ call, and Engine, which plays the
// engine's loop: scenes built by host/, Awake, Start and Update found by name, coroutines, tweens
// and Rigidbody2D moved on a clock of 0.02 s frames, and contacts delivered by host/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Clone() => (Object)MemberwiseClone();

        public static void DontDestroyOnLoad(GameObject target) => target.dontDestroy = true;

        /// <summary>Clones the whole hierarchy; references into the original point into the clone.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = original.Copy(null, copies);
            clone.name = original.name + "(Clone)";
            // rotation is ignored: the clone keeps the original's eulerAngles, where Unity applies
            // the given rotation.
            clone.transform.position = position;
            foreach (Component c in copies.Values.OfType<Component>())
            {
                // Only Object and Object[] fields of the game's own classes are pointed at the
                // copies. A List or other collection field stays shared with the original, because
                // MemberwiseClone copies shallowly, while Unity's Instantiate gives the clone its
                // own copies of serialized lists.
                for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object valeur = f.GetValue(c);
                        if (valeur is Object o && copies.TryGetValue(o, out Object copie))
                        {
                            f.SetValue(c, copie);
                        }
                        else if (valeur is Object[] tableau)
                        {
                            var nouveau = (Object[])tableau.Clone();
                            for (int i = 0; i < tableau.Length; i++)
                            {
                                nouveau[i] = tableau[i] != null && copies.TryGetValue(tableau[i], out copie) ? copie : tableau[i];
                            }
                            f.SetValue(c, nouveau);
                        }
                    }
                }
            }
            Engine.Wake();
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// OnEnable and OnDisable are never called in this stub, unlike Unity; activating only runs
        /// Awake for behaviours not yet woken, and not during scene building.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.building)
            {
                Engine.Wake();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, while Unity's GetComponentInChildren by default
        /// returns components only from active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T c = GetComponent<T>();
            foreach (Transform enfant in transform.children)
            {
                if (c == null)
                {
                    c = enfant.gameObject.GetComponentInChildren<T>();
                }
            }
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A tag that no object has gives an empty array here, while Unity throws for a tag that is
        /// not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string t) => Engine.objects.Where(o => o.tag == t && o.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            var copie = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copies[this] = copie;
            copies[transform] = copie.transform;
            copie.transform.parent = parent;
            copie.transform.localPosition = transform.localPosition;
            copie.transform.localScale = transform.localScale;
            copie.transform.eulerAngles = transform.eulerAngles;
            foreach (Component c in components.Skip(1))
            {
                // MemberwiseClone carries over awoken and started, so a copy of a live object gets
                // no Awake or Start, while Unity runs Awake on every new instance. Copies of
                // prefabs, which are never woken, do get both.
                var k = (Component)c.Clone();
                k.gameObject = copie;
                copie.components.Add(k);
                copies[c] = k;
            }
            foreach (Transform enfant in transform.children)
            {
                enfant.gameObject.Copy(copie.transform, copies);
            }
            return copie;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string t) => gameObject.CompareTag(t);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs to the first yield at once; the rest waits on the frame clock.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => position = position + translation;

        /// <summary>
        /// Only a direct child's name matches here; Unity's Transform.Find also accepts a path such
        /// as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    /// <summary>The engine's part: the live objects, the scenes that host/ registers, the frame.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<string> sounds = new List<string>();
        public static int scene;
        internal static int? sceneToLoad;
        internal static bool building;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new();

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            sounds.Clear();
            DOTween.tweens.Clear();
            Input.keysDown.Clear();
            Time.timeScale = 1;
            sceneToLoad = null;
        }

        /// <summary>A hierarchy made into an asset: out of every scene, found by no search.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.RemoveAll(o => o.transform.root == root.transform);
            return root;
        }

        public static void Press(KeyCode key) => Input.keysDown.Add(key);

        /// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
        public static bool Frame()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour b in Running(objects[i]))
                {
                    Begin(b);
                }
            }
            foreach (GameObject o in objects.ToArray())
            {
                foreach (MonoBehaviour b in Running(o))
                {
                    Begin(b);
                    Call(b, "Update");
                }
            }
            for (int i = 0; i < routines.Count; i++)
            {
                var r = routines[i];
                routines[i] = (r.owner, r.routine, r.wait - Time.deltaTime);
            }
            foreach (var r in routines.ToArray().Where(r => r.wait <= 0))
            {
                routines.Remove(r);
                Resume(r.owner, r.routine);
            }
            foreach (Rigidbody2D rb in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToArray())
            {
                rb.position = rb.moveTo ?? rb.position + rb.velocity * Time.deltaTime;
                rb.moveTo = null;
            }
            DOTween.Step(Time.deltaTime);
            Input.keysDown.Clear();
            if (sceneToLoad is int n)
            {
                sceneToLoad = null;
                objects.RemoveAll(o => !o.transform.root.gameObject.dontDestroy);
                routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
                scene = n;
                building = true;
                scenes[n]();
                building = false;
                Wake();
                return true;
            }
            return false;
        }

        /// <summary>Awake for every behaviour first found active.</summary>
        internal static void Wake()
        {
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        /// <summary>The ball touches other's collider, if it is enabled: both sides are told.</summary>
        public static bool Contact(GameObject ball, GameObject other)
        {
            var collider = other.GetComponent<Collider2D>();
            if (collider == null || !collider.enabled || !other.activeInHierarchy)
            {
                return false;
            }
            // Both messages go to the ball, where Unity sends only one of them, depending on
            // whether a collider is a trigger.
            Send(ball, "OnTriggerEnter2D", collider);
            Send(ball, "OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { point = ball.transform.position } } });
            for (Transform t = other.transform; t != null; t = t.parent)
            {
                // The other side and each of its parents get only OnTriggerEnter2D, never
                // OnCollisionEnter2D.
                Send(t.gameObject, "OnTriggerEnter2D", ball.GetComponent<Collider2D>());
            }
            return true;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Anything yielded other than WaitForSeconds, including a nested IEnumerator,
                // resumes on the next frame; Unity would run a yielded IEnumerator to its end
                // first.
                routines.Add((owner, routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
            }
        }

        /// <summary>Start, once, before the first Update.</summary>
        static void Begin(MonoBehaviour b)
        {
            if (!b.started)
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static IEnumerable<MonoBehaviour> Running(GameObject o) =>
            o.activeInHierarchy ? o.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray() : Array.Empty<MonoBehaviour>();

        static void Send(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                Call(b, message, argument);
            }
        }

        static void Call(MonoBehaviour b, string method, params object[] arguments) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random tirage = new System.Random();

        /// <summary>Both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * tirage.Next(0x1000001) / 0x1000000;

        /// <summary>The top excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => tirage.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Space, Escape, E }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>Orthographic, size 5, on a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 960) * 10 / 1080, (p.y - 540) * 10 / 1080, p.z);
    }

    /// <summary>A key=value file: BREAKOUT_PREFS, else ~/.breakout-prefs.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("BREAKOUT_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".breakout-prefs");

        static Dictionary<string, string> Read() =>
            File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static int GetInt(string key) => Read().TryGetValue(key, out string v) ? int.Parse(v) : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            // Each SetInt writes the file at once, while Unity keeps preferences in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and returns; the program goes on until Host's loops see the flag,
        /// whereas Unity closes the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class ScriptableObject : Object
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class SerializeField : Attribute
    {
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Mass 1, no gravity: velocity moves it each frame, the last MovePosition wins.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2? moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector2 p) => moveTo = p;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += mode == ForceMode2D.Impulse ? force : force * 0.02f;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    public class AudioSource : Component
    {
        public int playCount;

        /// <summary>
        /// Plays no audio: it counts the play and appends the object's name to Engine.sounds, which
        /// show prints and clears.
        /// </summary>
        public void Play()
        {
            playCount++;
            Engine.sounds.Add(gameObject.name);
        }
    }
}
