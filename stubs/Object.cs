// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), for running the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Using a destroyed object throws, as in the engine.
        internal void Use()
        {
            if (destroyed)
                throw new MissingReferenceException("The " + GetType().Name + " " + name + " has been destroyed but you are still trying to access it.");
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, position, rotation, parent);
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Host.pendingDestroys.Add(obj);
        }

        /// <summary>
        /// A child object marks its root as kept in this stub, whereas Unity only accepts root
        /// objects (or their components) and logs a warning for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keptOnLoad;
        bool active = true;

        public Transform transform { get; internal set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag that
        /// is not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        internal GameObject(bool register)
        {
        }

        internal void SetActiveQuiet(bool value)
        {
            active = value;
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Activator.CreateInstance(transformType);
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
            foreach (Type t in types)
                if (t != transformType)
                    AddComponent(t);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Deactivating only clears the flag in this stub, unlike Unity, which also calls OnDisable
        /// on the object's active scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            Use();
            if (active == value)
                return;
            active = value;
            if (value && activeInHierarchy)
                Host.AwakeAll(Host.Hierarchy(this));
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!Host.building)
                Host.AwakeAll(new List<GameObject> { this });
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Host.Hierarchy(this))
            {
                if (!go.activeInHierarchy && go != this)
                    continue;
                T found = go.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                    Host.Send(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Host.ActiveObjects().Find(go => go.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Host.ActiveObjects().Find(go => go.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.ActiveObjects().FindAll(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string t)
        {
            return gameObject.CompareTag(t);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Toggling enabled only sets this flag in the stub, whereas Unity calls OnEnable or
        /// OnDisable on the script.
        /// </summary>
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>
        /// No scale is modeled, so this gives the same result as TransformDirection, whereas
        /// Unity's TransformVector also applies the transform's scale.
        /// </summary>
        public Vector3 TransformVector(Vector3 vector)
        {
            return rotation * vector;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent in this stub never adds the required component,
        /// unlike Unity, which adds it alongside the new one.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class MissingComponentException : Exception
    {
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    // Copies a GameObject with its children and components, as Instantiate does.
    static class Cloner
    {
        public static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            List<GameObject> sources = Host.Hierarchy(source);
            var copies = new List<GameObject>();
            foreach (GameObject go in sources)
            {
                var copy = new GameObject(false) { name = go.name, tag = go.tag, layer = go.layer };
                copy.SetActiveQuiet(go.activeSelf);
                map[go] = copy;
                copies.Add(copy);
                foreach (Component c in go.components)
                    map[c] = (Component)Activator.CreateInstance(c.GetType(), true);
            }
            for (int i = 0; i < sources.Count; i++)
            {
                foreach (Component c in sources[i].components)
                {
                    Component copy = (Component)map[c];
                    CopyFields(c, copy, map);
                    copies[i].components.Add(copy);
                }
                copies[i].transform = (Transform)map[sources[i].transform];
            }
            GameObject root = copies[0];
            root.name = source.name + "(Clone)";
            root.transform.parentTransform = null;
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            if (parent != null)
                root.transform.parent = parent;
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            Host.objects.AddRange(copies);
            if (!Host.building)
                Host.AwakeAll(copies);
            return (T)map[original];
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    bool userField = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (engine || t.Assembly == typeof(Object).Assembly || userField)
                        f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Plain objects that are not engine objects, arrays or generic lists are shared with the
        /// original in this stub, whereas Unity gives the clone its own copy of a serializable
        /// class; dictionaries are copied here, though Unity does not serialize them, so its clone
        /// keeps the field's initial value.
        /// </summary>
        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Map(item, map));
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dictionary)
                    copy[e.Key] = Map(e.Value, map);
                return copy;
            }
            return value;
        }
    }
}
