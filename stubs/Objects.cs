// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// plain classes that hold a scene's objects in memory so that the game's scripts run on .NET. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.m_destroyed;

        public static void Destroy(Object o) => Engine.s_doomed.Add(o);

        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).m_kept = true;

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, null);

        public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);

        public static T FindObjectOfType<T>() where T : Object => Engine.Live().OfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().OfType<T>().ToArray();

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_kept;

        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            Type transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)AddComponent(transformType);
            foreach (Type type in components.Where(t => t != transformType))
                AddComponent(type);
        }

        public bool activeSelf => m_active;

        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_active = value;
            if (!wasActive && activeInHierarchy)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            m_components.Add(component);
            if (component is Behaviour behaviour)
                Engine.Added(behaviour);
            return component;
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();

        /// <summary>
        /// A tag that is not defined in the project gives null in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.s_objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_awoken;
        internal bool m_started;

        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub returns nothing, while Unity's StartCoroutine returns a Coroutine that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void Invoke(string methodName, float time) => StartCoroutine(CO_Invoke(methodName, time));

        private IEnumerator CO_Invoke(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> m_children = new List<Transform>();
        internal Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Here the rotation is a plain field that a parent's turn does not carry, unlike Unity,
        /// where a child's rotation follows its parent's.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // The world position is the parent's position plus the local one, so the parent's
            // rotation and scale are ignored; Unity applies both.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent => m_parent;

        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);
            position = world;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    // Nothing is laid out, so the size is not kept
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
        }
    }
}
