// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour): plain objects that Engine runs the way the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        string m_Name;
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!(obj is null)) Engine.destroys.Add((obj, Engine.time + t)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // For a component or child object, this stub keeps the root instead. Unity accepts
            // only root objects (or components on them) and warns for any other.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(g => g.components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Copies the object with its children and components. Fields that point inside the original
        /// point inside the copy; the others are kept.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(source, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) Engine.CopyFields(c, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.AddRoot(copy);
            if (copy.activeInHierarchy && !Engine.building) Engine.Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            if (!(parent is null)) go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var c in source.components.Skip(1))
                map[c] = go.Add(c.GetType());
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, go.transform, map);
            return go;
        }

        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, prefab;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool root)
        {
            this.name = name;
            Add(typeof(Transform));
            if (root) Engine.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent is null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building) return;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Add(typeof(T));
            if (activeInHierarchy && !Engine.building) Engine.Enable(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            return activeInHierarchy ? Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray() : new T[0];
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default(T);
        }

        /// <summary>
        /// Calls the method on every script of this object, with the value where it takes one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
            {
                MethodInfo m = Engine.Method(c.GetType(), methodName);
                // A method found on no script passes here without a word. Unity's SendMessage,
                // with its default RequireReceiver option, logs an error when no script on the
                // object has the method.
                if (m == null) continue;
                var p = m.GetParameters();
                object arg = p.Length == 0 ? null : p[0].ParameterType == typeof(int) && value is AnimationEvent e ? e.intParameter : value;
                Engine.Call(c, m, p.Length == 0 ? new object[0] : new[] { arg });
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, enabledCalled, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!gameObject.activeInHierarchy || Engine.building) return;
                if (value) Engine.Enable(this);
                else Engine.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// Position and rotation. A child's world position is its parent's plus its own, and rotations
    /// about one axis at a time add up, as the scripts make them.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public Transform root { get { return m_Parent is null ? this : m_Parent.root; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform value)
        {
            Vector3 p = position, e = eulerAngles;
            if (m_Parent is null) Engine.roots.Remove(gameObject);
            else m_Parent.children.Remove(this);
            m_Parent = value;
            if (value is null) Engine.AddRoot(gameObject);
            else value.children.Add(this);
            position = p;
            eulerAngles = e;
        }

        public Vector3 position
        {
            // A parent adds only its position here. Its rotation and scale are ignored, unlike
            // Unity, where a child's world position is turned and scaled by its parents.
            get { return m_Parent is null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent is null ? value : value - m_Parent.position; }
        }
        public Vector3 eulerAngles
        {
            get { return m_Parent is null ? localEulerAngles : m_Parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_Parent is null ? value : value - m_Parent.eulerAngles; }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }
        public Vector3 forward
        {
            get
            {
                Vector3 e = eulerAngles * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(e.x) * Mathf.Sin(e.y), -Mathf.Sin(e.x), Mathf.Cos(e.x) * Mathf.Cos(e.y));
            }
        }

        /// <summary>
        /// This stub moves along world axes. Unity's Translate(Vector3) moves in the object's own
        /// space by default, so the two differ once the object is rotated.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }
        public void Rotate(Vector3 axis, float angle) { localEulerAngles += axis.normalized * angle; }
    }
}
