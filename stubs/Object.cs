// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): the members the scripts and the host call, behaving as the engine's do.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null and converts to false.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException
        /// here; Unity clones that component's whole object and returns the copy's matching
        /// component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            return Engine.Instantiate((GameObject)original, position, rotation);
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        // One scene: nothing is unloaded.
        public static void DontDestroyOnLoad(Object target) { }

        // Active scene objects only; the array has the asked element type.
        public static Object[] FindObjectsOfType(Type type) {
            List<object> found = new List<object>();
            foreach (GameObject go in Engine.ActiveObjects()) {
                if (type == typeof(GameObject)) found.Add(go);
                else foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        // Active in the hierarchy: the object and all its parents; a prefab asset never is.
        public bool activeInHierarchy {
            get {
                if (!active || destroyed) return false;
                Transform p = transform.parent;
                return ReferenceEquals(p, null) ? !asset : p.gameObject.activeInHierarchy;
            }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value) {
            if (active == value) return;
            List<GameObject> tree = Tree();
            List<bool> was = tree.ConvertAll(g => g.activeInHierarchy);
            active = value;
            for (int i = 0; i < tree.Count; i++) {
                bool now = tree[i].activeInHierarchy;
                if (was[i] && !now) Engine.StopCoroutines(tree[i]);
                if (!was[i] && now) Engine.Awaken(tree[i]);
            }
        }

        // This object and its descendants, parents first.
        internal List<GameObject> Tree() {
            List<GameObject> list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
            return list;
        }

        public T AddComponent<T>() where T : Component {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) Engine.Awaken((MonoBehaviour)(Component)c);
            return c;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) if (c is T) return (T)c;
            return null;
        }

        /// <summary>
        /// Inactive descendants are searched too; Unity's overload without includeInactive returns
        /// a component only from an active object.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component {
            foreach (GameObject g in Tree()) {
                T c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public bool CompareTag(string t) { return tag == t; }

        // Every behaviour of an active object, with the method of that name at any access level.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            // The options argument is ignored, so a message nobody receives passes silently; with
            // RequireReceiver Unity logs an error when no receiver is found.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, methodName, value);
        }

        // This object and its active descendants.
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            // The options argument is ignored here as in SendMessage, so no error is logged when
            // nothing receives the message, unlike Unity with RequireReceiver.
            foreach (GameObject g in Tree()) g.SendMessage(methodName, parameter, options);
        }

        /// <summary>
        /// Only an exact name is matched; Unity's GameObject.Find also reads slashes in the name as
        /// a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (GameObject go in Engine.ActiveObjects()) if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException for a tag missing from the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (GameObject go in Engine.ActiveObjects()) if (go.tag == tag) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, whereas Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.ActiveObjects().FindAll(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        // The engine's shortcuts: GetComponent of that type.
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // Called on a copy made by Instantiate; state that must not be shared is made anew here.
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component {
        bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                bool wasOff = !isEnabled;
                isEnabled = value;
                MonoBehaviour b = this as MonoBehaviour;
                // Only a switch from off to on calls anything; Unity also calls OnDisable when an
                // enabled behaviour on an active object is turned off.
                if (wasOff && value && b != null && b.awoken && gameObject.activeInHierarchy) Engine.Call(b, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this)); }
        public static void print(object message) { Debug.Log(message); }

        internal override void Cloned() { awoken = false; started = false; }
    }

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position {
            get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation {
            get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
            set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 lossyScale {
            get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world pose.
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                if (parentTransform) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value) value.children.Add(this);
                position = pos;
                rotation = rot;
                localScale = value ? Vector3.Scale(scale, Inverse(value.lossyScale)) : scale;
            }
        }

        static Vector3 Inverse(Vector3 s) { return new Vector3(1 / s.x, 1 / s.y, 1 / s.z); }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform ? parentTransform.TransformPoint(q) : q;
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 q = parentTransform ? parentTransform.InverseTransformPoint(p) : p;
            return Vector3.Scale(Inverse(localScale), Quaternion.Inverse(localRotation) * (q - localPosition));
        }

        // Self space by default; the scale is ignored.
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulerAngles) {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform Find(string name) {
            // Only direct children are checked, by exact name; Unity's Transform.Find also follows
            // a path with slashes down to deeper descendants.
            foreach (Transform child in children) if (child.gameObject.name == name) return child;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
