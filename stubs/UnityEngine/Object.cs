// Stand-in for the Unity engine: UnityEngine.Object (null rules, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// This gives only the name, while Unity's ToString also appends the object's type in
        /// parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                // A plain Object is copied shallowly here, so its reference fields are shared;
                // Unity copies its serialized data instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = place ? position : source.transform.position;
            clone.transform.rotation = place ? rotation : source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            EngineHost.AddToScene(clone);
            return (Object)map[original];
        }

        // Objects and components first, so that fields can then point at any clone in the tree.
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.activeFlag = source.activeFlag;
            Transform from = source.transform, to = clone.transform;
            to.SetParentRaw(parent);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = clone;
            map[from] = to;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component copy = clone.Attach(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                    map[c] = copy;
                }
            foreach (Transform child in from.children)
                CloneTree(child.gameObject, to, map);
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (TryCopy(value, map, out object copy))
                        f.SetValue(to, copy);
                }
        }

        // As Unity copies a serialized object: engine objects inside the tree are re-pointed, arrays, lists
        // and [Serializable] classes are copied; for anything else (false) a component field keeps the
        // clone's own initial value, and an element of a copied container is shared.
        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            if (map.TryGetValue(value, out copy))
                return true;
            copy = value;
            if (value is Object)
                return true;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = (Array)array.Clone();
                map[value] = result;
                for (int i = 0; i < array.Length; i++)
                {
                    TryCopy(array.GetValue(i), map, out object item);
                    result.SetValue(item, i);
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(type);
                map[value] = result;
                foreach (object element in (IList)value)
                {
                    TryCopy(element, map, out object item);
                    result.Add(item);
                }
                copy = result;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                object result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = result;
                for (Type t = type; t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        TryCopy(f.GetValue(value), map, out object item);
                        f.SetValue(result, item);
                    }
                copy = result;
                return true;
            }
            return false;
        }

        public static void Destroy(Object obj)
        {
            if (obj && !EngineHost.pendingDestroy.Contains(obj))
                EngineHost.pendingDestroy.Add(obj);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // This marks the root even when given a child, while Unity acts only on root objects
            // and warns for any other.
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = FindAll(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        }

        static List<Object> FindAll(Type type, bool first)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.sceneObjects)
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && c) found.Add(c);
                if (first && found.Count > 0) break;
            }
            return found;
        }
    }
}
