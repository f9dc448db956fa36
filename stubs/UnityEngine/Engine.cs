// A stand-in for the Unity engine: objects, components, the hierarchy and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the whole hierarchy of the original; references to objects inside it point at their
        /// copies, and lists and events are new for the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (Object part in Tree(root)) copies[part] = part.MemberwiseClone();
            foreach (object copy in copies.Values)
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, Remap(field.GetValue(copy), copies));
            GameObject rootCopy = (GameObject)copies[root];
            rootCopy.name = root.name + "(Clone)";
            rootCopy.transform.parent = parent;
            return (T)copies[original];
        }

        static IEnumerable<Object> Tree(GameObject gameObject)
        {
            yield return gameObject;
            foreach (Component component in gameObject.components) yield return component;
            for (int i = 0; i < gameObject.transform.childCount; i++)
                foreach (Object part in Tree(gameObject.transform.GetChild(i).gameObject)) yield return part;
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is Object && copies.TryGetValue(value, out object copy)) return copy;
            if (value is UnityEventBase) return Activator.CreateInstance(value.GetType());
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) newList.Add(Remap(item, copies));
                return newList;
            }
            return value;
        }

        /// <summary>
        /// Takes a GameObject out of the hierarchy at once; it is never ticked again. A material holds
        /// nothing to release here.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is GameObject gameObject)) return;
            gameObject.SetActive(false);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            Engine.roots.Remove(gameObject.transform);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// This object's and its active children's components, depth first; none under an inactive
        /// object.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!active) return new T[0];
            IEnumerable<T> found = components.OfType<T>();
            for (int i = 0; i < transform.childCount; i++)
                found = found.Concat(transform.GetChild(i).gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public T[] GetComponentsInParent<T>()
        {
            IEnumerable<T> found = components.OfType<T>();
            return transform.parent == null ? found.ToArray() : found.Concat(transform.parent.gameObject.GetComponentsInParent<T>()).ToArray();
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

        /// <summary>
        /// The first active object in the scene with the tag, in hierarchy order.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the coroutine through at once, since every request in the stand-in completes at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        List<Transform> siblings => parentTransform?.children ?? Engine.roots;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling()
        {
            if (siblings.Remove(this)) siblings.Add(this);
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                siblings.Remove(this);
                parentTransform = value;
                siblings.Add(this);
            }
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// The animation events: "PARAMETER=Value" to the method that the transition into that state
        /// sends to the scripts on this object when it has run its length.
        /// </summary>
        public Dictionary<string, string> events = new Dictionary<string, string>();
        const float transitionLength = 0.5f;
        string pendingEvent;
        float timeLeft;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value)
            {
                events.TryGetValue(name + "=" + value, out pendingEvent);
                timeLeft = transitionLength;
            }
            bools[name] = value;
        }

        void Update()
        {
            if (pendingEvent == null || (timeLeft -= Time.deltaTime) > 0) return;
            string method = pendingEvent;
            pendingEvent = null;
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>())
                script.GetType().GetMethod(method)?.Invoke(script, null);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the scene's root objects and the frame loop.
    /// </summary>
    public static class Engine
    {
        public static List<Transform> roots = new List<Transform>();

        /// <summary>
        /// The scene's active objects in hierarchy order.
        /// </summary>
        public static IEnumerable<GameObject> ActiveObjects() =>
            roots.ToList().SelectMany(root => root.gameObject.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

        static IEnumerable<Component> ActiveComponents() => ActiveObjects().SelectMany(o => o.components);

        /// <summary>
        /// Calls Start on each active script that has not started, then Update on each, in hierarchy
        /// order; an exception is logged and the frame goes on.
        /// </summary>
        public static void Frame()
        {
            List<Component> toStart;
            while ((toStart = ActiveComponents().Where(c => !c.started).ToList()).Count > 0)
                foreach (Component component in toStart)
                    if (!component.started && component.gameObject.activeInHierarchy)
                    {
                        component.started = true;
                        Call(component, "Start");
                    }
            foreach (Component component in ActiveComponents().ToList())
                if (component.gameObject.activeInHierarchy) Call(component, "Update");
        }

        static void Call(Component component, string method)
        {
            try
            {
                component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
