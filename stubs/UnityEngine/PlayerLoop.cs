// Plain stand-in for the Unity player's frame loop, its clock, input and console: Awake and OnEnable when an
// object comes alive active, Start once before a behaviour's first Update, then each frame OnMouseDown on the
// object under the mouse, Update and LateUpdate of every active, enabled behaviour; OnDestroy on Destroy.
// The host builds a scene between NewScene and StartScene, sets Input, and runs Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static bool loading;

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void NewScene()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            objects.Clear();
            Camera.main = null;
            Time.frameCount = 0;
            Time.time = 0;
            Input.mousePresent = true;
            Input.touchSupported = false;
            Input.mousePosition = Vector3.zero;
            Input.touches = new Touch[0];
            Array.Clear(Input.buttonsHeld);
            loading = true;
        }

        // The scene is loaded: Awake and OnEnable for what it holds
        public static void StartScene()
        {
            loading = false;
            foreach (GameObject go in Objects.Where(o => o.activeInHierarchy))
            {
                foreach (Component c in go.components.ToArray())
                {
                    Wake(c);
                }
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live().Where(b => !b.startCalled))
            {
                b.startCalled = true;
                Call(b, "Start");
            }
            // Only OnMouseDown is sent here; Unity also sends OnMouseUp, OnMouseEnter,
            // OnMouseExit, OnMouseOver and OnMouseDrag.
            if (Input.mousePresent && Input.GetMouseButtonDown(0) && Camera.main != null
                && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            foreach (MonoBehaviour b in Live().Where(b => b.startCalled))
            {
                if (!b.destroyed && b.isActiveAndEnabled)
                {
                    Call(b, "Update");
                }
            }
            foreach (MonoBehaviour b in Live().Where(b => b.startCalled))
            {
                if (!b.destroyed && b.isActiveAndEnabled)
                {
                    Call(b, "LateUpdate");
                }
            }
            Array.Clear(Input.buttonsDown);
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                          .Where(b => b.enabled).ToList();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
            if (Camera.main != null && Camera.main.gameObject == go)
            {
                Camera.main = null;
            }
        }

        // Awake (once) and OnEnable of the active objects of a tree that just came alive
        internal static void Awaken(GameObject root)
        {
            if (loading || !root.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in root.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in root.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Wake(Component c)
        {
            if (loading || !(c is MonoBehaviour b))
            {
                return;
            }
            if (!b.awakeCalled)
            {
                b.awakeCalled = true;
                Call(b, "Awake");
            }
            if (b.enabled)
            {
                Call(b, "OnEnable");
            }
        }

        // Calls a message method (public or private, declared anywhere up the class chain); false if there is none
        internal static bool Call(Component target, string name, object value = null)
        {
            MethodInfo m = Find(target.GetType(), name).FirstOrDefault(f => Takes(f, value));
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        static bool Takes(MethodInfo m, object value)
        {
            ParameterInfo[] p = m.GetParameters();
            return p.Length == 0 || (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)));
        }

        static MethodInfo[] Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                   .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                }
                found = list.OrderBy(m => -m.GetParameters().Length).ToArray();
                methods[(type, name)] = found;
            }
            return found;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// This simply returns time, whereas Unity's unscaledTime ignores Time.timeScale, which
        /// this stub does not have.
        /// </summary>
        public static float unscaledTime { get { return time; } }
        /// <summary>
        /// Fixed at 0.05 in this stub, so every Frame advances time by exactly that amount; in
        /// Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.05f; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host before a frame; buttons pressed count as down for that frame only
    public static class Input
    {
        public static bool mousePresent = true;
        public static bool touchSupported;
        /// <summary>
        /// A settable field here, unlike Unity's read-only Input.mousePosition.
        /// </summary>
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        internal static readonly bool[] buttonsDown = new bool[7];   // pressed this frame
        internal static readonly bool[] buttonsHeld = new bool[7];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown[button];
        }

        public static bool GetMouseButton(int button)
        {
            return buttonsHeld[button];
        }

        // The button goes down on the next frame and is held until released
        public static void PressMouseButton(int button)
        {
            buttonsDown[button] = true;
            buttonsHeld[button] = true;
        }

        public static void ReleaseMouseButton(int button)
        {
            buttonsHeld[button] = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output, whereas Unity writes to its console and player log.
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }
}
