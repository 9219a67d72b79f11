// A stand-in for Unity's engine: objects, components, behaviours and the transform hierarchy,
// written from what src/ calls. Lifecycle messages are found by name, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No == operator is overloaded, so a destroyed object still compares unequal to null, unlike
    /// Unity, where a destroyed object equals null.
    /// </summary>
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
        /// <summary>
        /// Only a GameObject is destroyed, and a component passed here is ignored, unlike Unity,
        /// which removes the component from its object.
        /// </summary>
        public static void Destroy(Object obj) => Engine.DestroyAtEndOfFrame(obj as GameObject);
        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.dontDestroyOnLoad = true;
        }
        public static Object FindObjectOfType(Type type) => Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
        public static T FindObjectOfType<T>() where T : Object => Engine.ActiveComponents().OfType<T>().FirstOrDefault();
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroyOnLoad, isAsset, destroyed;

        /// <summary>A new object is a root of the scene being played.</summary>
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, unlike Unity, where a plain new GameObject gets a
            // Transform.
            Attach(new RectTransform());
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            if (Engine.defer == 0 && activeInHierarchy && c is Behaviour b) Engine.Activate(b);
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Active objects only, by name or by a path that ends the object's own path.</summary>
        public static GameObject Find(string name)
        {
            var segments = name.Trim('/').Split('/');
            foreach (var go in Engine.ActiveObjects())
            {
                var t = go.transform;
                int i = segments.Length - 1;
                while (i >= 0 && t != null && t.name == segments[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        /// <summary>Calls the named method on every behaviour of this object, converting a string argument.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Message(mb, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>A copy for Instantiate: the fields are copied as they are.</summary>
        internal virtual Component CloneFor(GameObject target)
        {
            // The copy is shallow and takes every field, private and unserialized ones included,
            // so a list field is shared by both copies and a reference into the original's
            // hierarchy still points at the original. Unity's Instantiate copies only serialized
            // fields and remaps references inside the cloned hierarchy to the copy.
            var c = (Component)MemberwiseClone();
            c.gameObject = target;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (Engine.defer > 0 || !awoken || !gameObject.activeInHierarchy) return;
                if (value) EngineEnable(); else EngineDisable();
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineUpdate() { }

        internal override Component CloneFor(GameObject target)
        {
            var c = (Behaviour)base.CloneFor(target);
            c.awoken = false;
            return c;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void EngineAwake() => Engine.Message(this, "Awake");
        internal override void EngineEnable()
        {
            Engine.Message(this, "OnEnable");
            if (!started && !Engine.toStart.Contains(this)) Engine.toStart.Add(this);
        }
        internal override void EngineDisable() => Engine.Message(this, "OnDisable");
        internal override void EngineUpdate() => Engine.Message(this, "Update");

        internal override Component CloneFor(GameObject target)
        {
            var c = (MonoBehaviour)base.CloneFor(target);
            c.started = false;
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        /// <summary>
        /// Each transform keeps its own rotation, never combined with its parent's, unlike Unity,
        /// where rotation is the world rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>World position, with parents only offsetting their children.</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent == null) Engine.roots.Add(gameObject); else newParent.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ActivationChanged(gameObject, was);
        }

        /// <summary>A child by name or path, inactive children included.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var segment in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == segment)) == null) return null;
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchoredPosition, offsetMin, offsetMax;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public sealed class Coroutine : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
