// Stand-in for the Unity engine: GameObject, Component, Behaviour and the attributes scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject and component model: each object keeps its components in a list
    /// whose first entry is its Transform, and lookups skip destroyed components and objects that
    /// are not active in the hierarchy.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public Type m_Type0;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        /// <summary>Prefab templates and loaded resources: outside every scene, never updated or found.</summary>
        internal bool m_isAsset;
        internal bool m_dontDestroyOnLoad;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = StandIn.s_buildingAsset > 0;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            if (!m_isAsset) StandIn.Register(this);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted here, while Unity throws when the tag is not defined in the
            // project.
            set { m_tag = value; }
        }

        public int layer { get; set; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.m_parent;
                // As in Unity, a prefab asset is in no scene, so it is never active in a hierarchy.
                return m_activeSelf && !m_destroyed && !m_isAsset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            if (value && !m_isAsset && activeInHierarchy) StandIn.AwakeHierarchy(this);
            if (!value) StandIn.StopCoroutinesBelow(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T && !c.m_destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
            {
                if (c is T && !c.m_destroyed) found.Add((T)(object)c);
            }
            foreach (Transform child in go.transform.m_children.ToList()) Collect(child.gameObject, found);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            }
            Component c = AddRaw(componentType);
            if (!m_isAsset && StandIn.s_suspendAwake == 0 && activeInHierarchy) StandIn.Awake(c);
            return c;
        }

        /// <summary>Adds the component without its required companions and without Awake (used when copying).</summary>
        internal Component AddRaw(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        /// <summary>The first active object of that name in the loaded scenes.</summary>
        public static GameObject Find(string name)
        {
            // Only the object's own name is compared here; Unity also reads a name containing
            // slashes as a path through the hierarchy.
            return StandIn.Objects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return StandIn.Objects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_started;

        internal override bool IsAlive
        {
            get { return !m_destroyed && m_gameObject != null && !m_gameObject.m_destroyed; }
        }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }

        public Transform transform { get { return gameObject.transform; } }

        public GameObject gameObject
        {
            get
            {
                if (m_gameObject == null) throw new NullReferenceException("The " + GetType().Name + " is not attached to a GameObject.");
                return m_gameObject;
            }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        /// <summary>Engine components copy their own state when a GameObject is instantiated.</summary>
        internal virtual void CopyFrom(Component source)
        {
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            // Only the flag changes here; Unity also calls OnEnable or OnDisable when this is
            // toggled on an active object.
            set { m_enabled = value; }
        }

        internal override void CopyFrom(Component source)
        {
            m_enabled = ((Behaviour)source).m_enabled;
        }
    }
}
