// Stand-in for the Unity engine: Object with Unity's "fake null", Destroy and Instantiate.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>A destroyed object, or a component that was never added to a GameObject, is "null".</summary>
        internal virtual bool IsAlive { get { return !m_destroyed; } }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && o.IsAlive;
        }

        public static implicit operator bool(Object exists) { return Alive(exists); }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys the object at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) StandIn.ScheduleDestroy(obj);
        }

        /// <summary>Obsolete Unity 5 name of Destroy.</summary>
        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj)) StandIn.DestroyNow(obj);
        }

        /// <summary>The object stays when a scene loads in place of the others.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).m_dontDestroyOnLoad = true;
        }

        /// <summary>The components of that type on the active objects of the loaded scenes.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return StandIn.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        /// <summary>Deep copy of a GameObject (or of a component's GameObject, returning the copied component).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloner.Clone(original, parent);
        }
    }
}
