// Plain stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): only what the game's scripts call, plus what the host needs to build a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// Unity's Object overloads == so that a destroyed object compares equal to null. This stub has
    /// no such overload, so after Destroy a reference stays non-null for checks like obj == null or
    /// highlight != null; only the internal destroyed flag changes.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, clones);
            foreach (Object clone in clones.Values.ToArray())
            {
                RemapFields(clone, clones);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            PlayerLoop.Awaken(copy);
            return (T)clones[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original, null);
            Transform t = clone is GameObject g ? g.transform : ((Component)(Object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> clones)
        {
            GameObject copy = (GameObject)source.MemberwiseClone();
            clones[source] = copy;
            copy.components = new List<Component>();
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and list or array fields are shared with the original; Unity's Instantiate
                // copies only serialized fields.
                Component cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                clones[c] = cc;
            }
            copy.transform = (Transform)clones[source.transform];
            copy.transform.parentT = null;
            copy.transform.children = new List<Transform>();
            PlayerLoop.Register(copy);
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = CopyTree(child.gameObject, clones).transform;
                childCopy.parentT = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        // Fields of the copies that point into the copied tree point at the copies, as Unity does
        static void RemapFields(Object clone, Dictionary<Object, Object> clones)
        {
            if (clone is GameObject || clone is Transform)
            {
                return;
            }
            for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(clone) is Object o && clones.TryGetValue(o, out Object replacement))
                    {
                        f.SetValue(clone, replacement);
                    }
                }
            }
        }

        /// <summary>
        /// Destruction happens at once here: OnDestroy runs and the object is detached during this
        /// call. Unity's Destroy waits until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    c.destroyed = true;
                    PlayerLoop.Call(c, "OnDestroy");
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                PlayerLoop.Unregister(go);
            }
            else if (obj is Component c)
            {
                PlayerLoop.Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.Register(this);
            foreach (Type t in componentTypes)
            {
                if (t != typeof(RectTransform))
                {
                    AddComponent((Component)Activator.CreateInstance(t));
                }
            }
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                PlayerLoop.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(new T());
        }

        Component AddComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                PlayerLoop.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentsInChildren(type).FirstOrDefault();
        }

        // As in Unity, components on inactive objects are left out
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, found);
            return found.ToArray();
        }

        void CollectInChildren(Type type, List<Component> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.Where(type.IsInstanceOfType));
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectInChildren(type, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the named method on every component that has one
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= PlayerLoop.Call(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObject.GetComponentInChildren(type);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return gameObject.GetComponentsInChildren(type);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only stores the flag, whereas Unity also calls OnEnable or
        /// OnDisable on the behaviour.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled;
        internal bool startCalled;
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
            set { localPosition = parentT == null ? value : Vector3.Scale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), Vector3.Inverse(parentT.lossyScale)); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform Find(string n)
        {
            // Only a direct child with exactly this name is found; Unity's Find also accepts a
            // path such as parent/child.
            return children.FirstOrDefault(c => c.name == n);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    // Anchors coincide here: rect is sizeDelta around the pivot, anchoredPosition is the local position
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }
}
