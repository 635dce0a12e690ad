// Stand-in for the Unity engine (UnityEngine.Object, Component, Behaviour): named engine objects,
// their copies, the "if (obj)" test, and components attached to a GameObject.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string mName;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }

        /// <summary>Copies a GameObject, its children and components into the scene as "name(Clone)".</summary>
        public static Object Instantiate(Object original)
        {
            return ((GameObject)original).Copy(original.name + "(Clone)", null);
        }

        /// <summary>The active objects of a type in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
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

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; Refresh(); } }

        /// <summary>Called when the object's activity or the enabled flag may have changed.</summary>
        internal virtual void Refresh()
        {
        }
    }
}
