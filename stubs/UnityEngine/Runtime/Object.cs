// Stand-in for Unity (UnityEngine.Object): base of every engine object; Unity null rule, Destroy, Instantiate, see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;

        /// <summary>
        /// IDs here count up from 1 for every object; in Unity, objects made at run time get
        /// negative IDs and loaded assets positive ones.
        /// </summary>
        private int _instanceId = ++_nextInstanceId;
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => _name;

        internal virtual void SetObjectName(string value) => _name = value ?? "";

        public int GetInstanceID() => _instanceId;

        public override int GetHashCode() => _instanceId;

        public override bool Equals(object other)
        {
            if (other != null && other is not Object)
            {
                return false;
            }
            return Compare(this, (Object)other);
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        private static bool Compare(Object x, Object y)
        {
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y) => Compare(x, y);

        public static bool operator !=(Object x, Object y) => !Compare(x, y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        // ---- destruction ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Lifecycle.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsAlive(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.IsInPrefab)
            {
                return;
            }
            go._scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Lifecycle.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T found)
                {
                    return found;
                }
                foreach (var c in go._components)
                {
                    if (c is T t && !c._destroyed)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in Lifecycle.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T found)
                {
                    result.Add(found);
                }
                foreach (var c in go._components)
                {
                    if (c is T t && !c._destroyed)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }

        // ---- instantiation ----

        public static T Instantiate<T>(T original) where T : Object => (T)InstantiateInternal(original, null, false);

        /// <summary>
        /// Only these two Instantiate overloads exist here; Unity also has overloads taking a
        /// position and rotation or a worldPositionStays flag.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)InstantiateInternal(original, parent, true);

        private static Object InstantiateInternal(Object original, Transform parent, bool hasParent)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            switch (original)
            {
                case GameObject go:
                    return Cloner.CloneGameObject(go, parent, hasParent, null);
                case Component component:
                    Component result = null;
                    Cloner.CloneGameObject(component.gameObject, parent, hasParent, map => result = (Component)map[component]);
                    return result;
                case ScriptableObject so:
                    var copy = (ScriptableObject)Cloner.CreateObject(so.GetType());
                    Cloner.CopySerializedFields(so, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
                    copy.name = so.name + "(Clone)";
                    copy.RunCreatedMessages();
                    return copy;
                default:
                    // Other engine objects get a shallow copy: reference-typed fields of the clone
                    // point to the same instances as the original's, while Unity gives the clone
                    // its own copy of the object's data.
                    var clone = (Object)original.MemberwiseClone();
                    clone._instanceId = ++_nextInstanceId;
                    clone._destroyed = false;
                    clone._name = original.name + "(Clone)";
                    return clone;
            }
        }
    }

    // Copies objects the way Unity's serialization does (used by Instantiate and JsonUtility).
    internal static class Cloner
    {
        private static readonly Type[] StopTypes =
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object)
        };

        private static readonly Dictionary<Type, FieldInfo[]> SerializedCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> AllFieldsCache = new Dictionary<Type, FieldInfo[]>();

        internal static object CreateObject(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static bool IsStopType(Type t) => Array.IndexOf(StopTypes, t) >= 0;

        // Fields Unity would serialize: public or [SerializeField], not static/readonly/const/[NonSerialized], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (SerializedCache)
            {
                if (SerializedCache.TryGetValue(type, out var cached))
                {
                    return cached;
                }
                var list = new List<FieldInfo>();
                for (var t = type; t != null && !IsStopType(t); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        {
                            continue;
                        }
                        if (!IsSerializableType(f.FieldType, 0))
                        {
                            continue;
                        }
                        list.Add(f);
                    }
                }
                var result = list.ToArray();
                SerializedCache[type] = result;
                return result;
            }
        }

        // Every instance field below the stand-in base classes (the "native" state of engine holders).
        private static FieldInfo[] AllFields(Type type)
        {
            lock (AllFieldsCache)
            {
                if (AllFieldsCache.TryGetValue(type, out var cached))
                {
                    return cached;
                }
                var list = new List<FieldInfo>();
                for (var t = type; t != null && !IsStopType(t); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral)
                        {
                            list.Add(f);
                        }
                    }
                }
                var result = list.ToArray();
                AllFieldsCache[type] = result;
                return result;
            }
        }

        internal static bool IsListType(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 1)
            {
                return false;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            }
            if (IsListType(t))
            {
                return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            }
            if (t.IsValueType)
            {
                // Any struct outside the System namespaces counts as serializable here, with or
                // without [Serializable]; Unity requires that attribute on user structs.
                return !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal) || t == typeof(decimal);
            }
            return IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);

        internal static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CloneValue(f.GetValue(source), map, depth));
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null value stays null in the copy, including fields of custom serializable
                // classes; Unity's serializer has no null for those and gives the clone a new
                // default instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string:
                    return value;
                case Array array:
                {
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                    }
                    return copy;
                }
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            if (IsListType(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(CloneValue(item, map, depth + 1));
                }
                return list;
            }
            if (depth >= 10 || !(type.IsValueType || IsSerializableClass(type)))
            {
                return value;
            }
            // value types: a boxed copy; serializable classes: a new instance (Unity copies both by value)
            var clone = type.IsValueType ? RuntimeHelpers.GetObjectValue(value) : CreateObject(type);
            CopySerializedFields(value, clone, map, depth + 1);
            return clone;
        }

        // Clones a GameObject hierarchy; Awake/OnEnable of the clone run once the whole clone exists.
        internal static GameObject CloneGameObject(GameObject original, Transform parent, bool hasParent, Action<Dictionary<Object, Object>> inspectMap)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Lifecycle.BeginDefer();
            try
            {
                root = CreateClones(original, map, true);
                root.name = original.name + "(Clone)";
                var t = root.transform;
                if (hasParent && parent != null)
                {
                    t.AttachToParentRaw(parent);
                    t.localPosition = original.transform.localPosition;
                    t.localRotation = original.transform.localRotation;
                    t.localScale = original.transform.localScale;
                }
                else
                {
                    root._scene = SceneManagement.SceneManager.SceneForNewObjects;
                    t.localPosition = original.transform.position;
                    t.localRotation = original.transform.rotation;
                    t.localScale = original.transform.localScale;
                }
                foreach (var pair in map)
                {
                    if (pair.Key is Component sourceComponent && pair.Key is not Transform)
                    {
                        CopyComponent(sourceComponent, (Component)pair.Value, map);
                    }
                }
                inspectMap?.Invoke(map);
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            return root;
        }

        private static GameObject CreateClones(GameObject source, Dictionary<Object, Object> map, bool isRoot)
        {
            var clone = new GameObject(source.name, null, false);
            clone.SetActiveRaw(source.activeSelf);
            clone.layer = source.layer;
            clone.isStatic = source.isStatic;
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (!isRoot)
            {
                clone.transform.localPosition = source.transform.localPosition;
                clone.transform.localRotation = source.transform.localRotation;
                clone.transform.localScale = source.transform.localScale;
            }
            foreach (var component in source._components)
            {
                if (component is Transform || component._destroyed)
                {
                    continue;
                }
                var copy = (Component)CreateObject(component.GetType());
                map[component] = copy;
                clone.AttachComponent(copy);
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                var child = CreateClones(source.transform.GetChild(i).gameObject, map, false);
                child.transform.AttachToParentRaw(clone.transform);
            }
            return clone;
        }

        private static void CopyComponent(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour sourceBehaviour)
            {
                ((Behaviour)target).SetEnabledRaw(sourceBehaviour.enabled);
            }
            if (source is MonoBehaviour)
            {
                CopySerializedFields(source, target, map, 0);
                return;
            }
            foreach (var f in AllFields(source.GetType()))
            {
                var value = f.GetValue(source);
                if (value is Object o && map.TryGetValue(o, out var mapped))
                {
                    value = mapped;
                }
                f.SetValue(target, value);
            }
        }
    }
}
