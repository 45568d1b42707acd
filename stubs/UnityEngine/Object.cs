// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with activity, messages, Instantiate and Destroy as STANDINS.md lays them out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        // Takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            // A Transform is queued like any other component, unlike Unity, which refuses to
            // destroy a Transform and logs an error.
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                Engine.pendingDestroys.Add(obj);
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // A null original throws NullReferenceException here, unlike Unity, which throws
            // ArgumentException.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Cloner.Clone(source);
            copy.name = source.name + "(Clone)";
            Vector3 world = source.transform.position;
            copy.transform.SetParentQuiet(parent);
            if (worldPositionStays)
            {
                copy.transform.position = world;
            }
            Engine.RefreshTree(copy);
            if (original is GameObject)
            {
                return copy as T;
            }
            return copy.GetComponent(original.GetType()) as T;
        }

        public static T FindObjectOfType<T>() where T : class
        {
            return Engine.FindAll<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : class
        {
            return Engine.FindAll<T>().ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        // Host side: set on the prefabs the host builds as assets
        public bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
            // plain Transform.
            AddComponentQuiet(typeof(RectTransform));
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelfValue && !destroyed && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        internal bool IsAsset
        {
            get { return transform.Root.gameObject.isPrefab; }
        }

        // A destroyed object can no longer be used, as in Unity
        public void SetActive(bool value)
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                Engine.RefreshTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AddComponentQuiet(typeof(T));
            Engine.RefreshTree(this);
            return component;
        }

        internal Component AddComponentQuiet(Type type, bool withRequired = true)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectValue = this;
            Cloner.Serialize(component, type, 0);
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            // Only a Graphic's CanvasRenderer is added for it, and RequireComponent attributes are
            // not read, unlike Unity, which adds each required component.
            if (withRequired && component is UI.Graphic && GetComponent<CanvasRenderer>() == null)
            {
                AddComponentQuiet(typeof(CanvasRenderer));
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().Where(c => !(c as Object).destroyed).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        // The object itself always, its descendants only where active
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Calls the method on every behaviour that has it, without the value where it takes none
        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour has goes unreported here, unlike Unity, whose default
            // RequireReceiver option logs an error.
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = Engine.FindMethod(behaviour.GetType(), methodName, value);
                if (method != null)
                {
                    object[] args = method.GetParameters().Length == 0 ? new object[0] : new[] { value };
                    Engine.Invoke(behaviour, method, args);
                }
            }
        }

        // Finds an active object of the loaded scene by name or by a/b path
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Engine.gameObjects)
            {
                if (go.destroyed || go.IsAsset || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = !ReferenceEquals(t, null) && t.name == parts[i];
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue.transform; }
        }

        public override string name
        {
            get { return gameObjectValue.name; }
            set { gameObjectValue.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObjectValue.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectValue.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectValue.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectValue.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    if (this is MonoBehaviour behaviour)
                    {
                        Engine.Refresh(behaviour);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopRoutines(r => r == routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int yieldFrame;
        internal double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    // Copies a hierarchy as Instantiate does: serialized fields copied, inner references pointed at
    // the copies, lists and [Serializable] values copied deep
    internal static class Cloner
    {
        public static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CloneObject(source, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, from.GetType(), map);
            }
            return copy;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            foreach (Component component in source.components)
            {
                Component target = component is Transform ? copy.transform : copy.AddComponentQuiet(component.GetType(), false);
                map[component] = target;
                pairs.Add((component, target));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map, pairs);
                childCopy.transform.SetParentQuiet(copy.transform);
            }
            return copy;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (((field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }

        // As Unity's serializer leaves them: strings empty, lists and [Serializable] values created
        public static void Serialize(object target, Type type, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                Type fieldType = field.FieldType;
                if (field.GetValue(target) != null || depth > 5)
                {
                    continue;
                }
                if (fieldType == typeof(string))
                {
                    field.SetValue(target, string.Empty);
                }
                else if (fieldType.IsClass && fieldType.IsSerializable && !fieldType.IsArray && !typeof(Object).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(fieldType);
                    Serialize(value, fieldType, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // A value of a type Unity does not serialize, such as a Dictionary, comes back as the
            // same reference, so source and copy share it, unlike Unity, which leaves such a field
            // as the copy's own initializer set it.
            return value;
        }
    }
}
