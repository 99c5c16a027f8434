// Plain stand-in for the Unity engine: the objects, components and frame loop that src/ and the
// start call. No renderer and no audio device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        public string name { get; set; }

        /// <summary>
        /// Copies the object with its components' fields; references between its own components
        /// point at the copies. Awake runs on the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original) {
            GameObject copy = new GameObject(original.name + "(Clone)");
            Dictionary<Component, Component> copies = new Dictionary<Component, Component>();
            foreach (Component c in original.components) {
                Component k = c.copy();
                k.gameObject = copy;
                copy.components.Add(k);
                copies[c] = k;
            }
            Func<object, object> map = v => v is Component && copies.ContainsKey((Component)v) ? copies[(Component)v] : v;
            foreach (Component k in copy.components) {
                for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object v = f.GetValue(k);
                        if (v is Component[]) {
                            Array a = (Array)((Array)v).Clone();
                            for (int i = 0; i < a.Length; i++) {
                                a.SetValue(map(a.GetValue(i)), i);
                            }
                            f.SetValue(k, a);
                        } else {
                            // Fields that are not components keep the same reference in original
                            // and copy, so a list field is shared by both, whereas Unity's
                            // Instantiate gives the copy its own serialized values.
                            f.SetValue(k, map(v));
                        }
                    }
                }
            }
            copy.SetActive(original.activeSelf);
            foreach (Component k in copy.components) {
                Engine.Send(k, "Awake");
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return (T)(object)Engine.Find(typeof(T));
        }
    }

    /// <summary>
    /// A new GameObject joins the current scene.
    /// </summary>
    public class GameObject : Object {
        public List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; }

        public GameObject(string name) {
            this.name = name;
            activeSelf = true;
            Engine.scene.Add(this);
        }

        public void SetActive(bool value) {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable.
            activeSelf = value;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new() {
            // No Awake is sent here, unlike Unity, which calls Awake while adding a component to
            // an active object; components built by a scene builder get Awake from load instead.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component copy() {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component {
        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(routine);
        }

        public static void print(object message) {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Stand-in only: the frame loop that Unity runs. The start runs frames in real time; tests step
    /// them.
    /// </summary>
    public static class Engine {
        public static List<GameObject> scene = new List<GameObject>();
        public static string sceneName;
        internal static string pendingScene;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static HashSet<Component> started = new HashSet<Component>();
        static List<Routine> routines = new List<Routine>();
        static float time;
        static int frame;

        class Routine {
            public IEnumerator body;
            public float resumeAt;
            public int frame;
            public bool endOfFrame;
            public bool done;
        }

        /// <summary>
        /// GetKeyDown sees the key during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) {
            keysPressed.Add(key);
        }

        /// <summary>
        /// Start on new behaviours, Update, coroutines, LateUpdate, end-of-frame coroutines, then a
        /// pending scene load.
        /// </summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();

            foreach (MonoBehaviour b in behaviours()) {
                if (started.Add(b)) {
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours()) {
                Send(b, "Update");
            }
            foreach (Routine r in routines.ToArray()) {
                if (!r.done && !r.endOfFrame && r.frame < frame && time >= r.resumeAt) {
                    advance(r);
                }
            }
            foreach (MonoBehaviour b in behaviours()) {
                Send(b, "LateUpdate");
            }
            foreach (Routine r in routines.ToArray()) {
                if (!r.done && r.endOfFrame) {
                    advance(r);
                }
            }
            routines.RemoveAll(r => r.done);

            if (pendingScene != null) {
                load();
            }
        }

        public static void Quit() {
            foreach (MonoBehaviour b in behaviours()) {
                Send(b, "OnApplicationQuit");
            }
        }

        public static Component Find(Type type) {
            return scene.Where(g => g.activeSelf).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        /// <summary>
        /// Calls the message if the component has it; an exception is logged and the frame goes on.
        /// </summary>
        public static void Send(Component c, string message) {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) {
                return;
            }
            try {
                m.Invoke(c, null);
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>
        /// Runs the coroutine up to its first yield at once.
        /// </summary>
        internal static void StartCoroutine(IEnumerator body) {
            Routine r = new Routine { body = body };
            routines.Add(r);
            advance(r);
        }

        static void advance(Routine r) {
            r.frame = frame;
            r.endOfFrame = false;
            try {
                r.done = !r.body.MoveNext();
            } catch (Exception e) {
                Debug.Log(e);
                r.done = true;
            }
            if (r.done) {
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = time + (wait == null ? 0 : wait.seconds);
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
        }

        static List<MonoBehaviour> behaviours() {
            return scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// OnDestroy on the old scene's objects, then the builder makes the new one and Awake runs on
        /// each of its components.
        /// </summary>
        static void load() {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in scene.ToArray()) {
                foreach (Component c in g.components) {
                    Send(c, "OnDestroy");
                }
            }
            scene.Clear();
            routines.Clear();
            started.Clear();
            sceneName = name;
            SceneManager.builders[name]();
            foreach (GameObject g in scene.ToArray()) {
                foreach (Component c in g.components) {
                    Send(c, "Awake");
                }
            }
        }
    }

    public class WaitForSeconds {
        public float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame {
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Time {
        public static float deltaTime;
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1920 by 1080, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum KeyCode {
        Return = 13,
        Escape = 27
    }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) {
            return Engine.keysDown.Contains(key);
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>
        /// Stand-in only: the start registers one builder per scene name.
        /// </summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) {
            if (!builders.ContainsKey(sceneName)) {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded");
                return;
            }
            Engine.pendingScene = sceneName;
        }
    }
}
