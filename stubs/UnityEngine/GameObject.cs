// Stand-in for the Unity engine: GameObject (components, activity, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool inScene;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            EngineHost.AddToScene(this);
            foreach (Type t in components) AddComponent(t);
        }

        // An object outside the scene (a prefab asset, or a clone being built).
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            Attach(typeof(Transform));
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here; Unity reports an error when a tag that is not
        /// defined is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parent; return activeFlag && (p == null || p.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeFlag = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, false, found, false);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found, bool first)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) { found.Add(t); if (first) return; }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found, first);
                if (first && found.Count > 0) return;
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

        void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || !b) continue;
                    MethodInfo m = EngineHost.FindMethod(b.GetType(), methodName, hasValue ? 1 : 0) ?? EngineHost.FindMethod(b.GetType(), methodName, hasValue ? 0 : 1);
                    if (m == null) continue;
                    received = true;
                    EngineHost.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { hasValue ? value : DefaultOf(m.GetParameters()[0].ParameterType) });
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in EngineHost.sceneObjects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == path[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply matches nothing and gives an empty array, unlike
            // Unity, which throws for it.
            return EngineHost.sceneObjects.FindAll(go => go && go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }
}
