// Stand-in for the Unity engine's GameObject: the scene's objects, their components, activity,
// lookup by name and SendMessage, through which the Android host's UnitySendMessage arrives.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        bool mActive = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = Attach(new Transform());
            if (inScene)
            {
                scene.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActive = value;
            Changed();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Changed();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>The object's own components and its descendants'.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        /// <summary>Finds an active object by name; "/Name" finds it only at the root.</summary>
        public static GameObject Find(string name)
        {
            bool root = name.StartsWith("/");
            string wanted = root ? name.Substring(1) : name;
            // A name with a slash past its first character matches no object here, whereas Unity
            // reads it as a path down the hierarchy.
            return scene.FirstOrDefault(g => g.name == wanted && g.activeInHierarchy && (!root || g.transform.parent == null));
        }

        /// <summary>Calls the method of that name on each behaviour of this object, if it is active.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Player.Send(behaviour, methodName, value);
            }
            if (!received)
            {
                // Unity logs a missing receiver as an error by default; here it is a plain log.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            var copy = new GameObject(copyName);
            copy.mActive = mActive;
            copy.tag = tag;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                // The clone is a memberwise copy, so its fields still refer to the original's
                // objects. Unity's Instantiate instead points references inside the copied
                // hierarchy at the copies.
                var clone = (Component)component.Clone();
                (clone as MonoBehaviour)?.Renew();
                copy.Attach(clone);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Copy(child.name, copy.transform);
            }
            copy.Changed();
            return copy;
        }

        internal void Changed()
        {
            foreach (Behaviour behaviour in GetComponentsInChildren<Behaviour>(true))
            {
                behaviour.Refresh();
            }
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }
    }
}
