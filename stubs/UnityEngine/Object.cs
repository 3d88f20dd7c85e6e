// Stand-in for the Unity engine's object model: Object (Instantiate, Destroy), GameObject (name,
// tag, active state, components), Component, Behaviour, MonoBehaviour (Invoke, coroutines) and
// ScriptableObject. Instantiate clones a whole hierarchy; a reference into the original points to
// its copy in the clone, other references stay shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public override string ToString() => name;

        /// <summary>False once destroyed, as Unity's objects test.</summary>
        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, position, rotation);

        /// <summary>
        /// Marks the objects as destroyed, detaches the root and removes a component at once,
        /// whereas Unity's Destroy takes effect only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, true);
                foreach (GameObject g in go.Hierarchy())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                Engine.StopCoroutinesOfInactive();
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (obj != null)
            {
                obj.destroyed = true;
            }
        }

        static readonly HashSet<Type> engineTypes = new HashSet<Type>
        {
            typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] CopiedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !engineTypes.Contains(t); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject root = original is Component oc ? oc.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> originals = root.Hierarchy().ToList();
            foreach (GameObject go in originals)
            {
                GameObject copy = new GameObject(go == root ? go.name + "(Clone)" : go.name, go.transform.GetType());
                copy.tag = go.tag;
                copy.activeSelfField = go.activeSelfField;
                map[go] = copy;
                map[go.transform] = copy.transform;
                foreach (Component c in go.components.Skip(1))
                {
                    map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (GameObject go in originals)
            {
                Transform t = go.transform, ct = ((GameObject)map[go]).transform;
                if (go != root) ct.SetParent((Transform)map[t.parent], false);
                ct.localPosition = t.localPosition;
                ct.localRotation = t.localRotation;
                ct.localScale = t.localScale;
                foreach (Component c in go.components)
                {
                    Component copy = (Component)map[c];
                    if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                    // Every instance field declared below the engine types is copied, private and
                    // non-serialized ones included, whereas Unity's Instantiate copies only
                    // serialized fields.
                    foreach (FieldInfo f in CopiedFields(c.GetType()))
                    {
                        f.SetValue(copy, Remap(f.GetValue(c), map));
                    }
                }
            }
            GameObject clone = (GameObject)map[root];
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            Engine.Wake(clone);
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // Only generic lists are rebuilt. An array is returned as the same instance and stays
            // shared with the original, its elements not remapped, whereas Unity copies serialized
            // arrays into the clone.
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool inScene = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A Transform type among the components (RectTransform) becomes the transform.</summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Type transformType = componentTypes.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            foreach (Type t in componentTypes.Where(t => t != transformType)) AddComponent(t);
            Engine.objects.Add(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Hierarchy()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            activeSelfField = value;
            if (value) Engine.Wake(this);
            else Engine.StopCoroutinesOfInactive();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Wake(this);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool atEndOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            MethodInfo m = Engine.FindMessage(GetType(), methodName);
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null });
            Coroutine c = new Coroutine { owner = this, methodName = methodName, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
