// Stand-in for Unity (UnityEngine.GameObject): components, activation, scene membership, prefabs; see README.md.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal SceneData _scene;
        internal bool _isPrefabRoot;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, SceneManager.SceneForNewObjects, false)
        {
        }

        internal GameObject(string name, SceneData scene, bool isPrefabRoot)
        {
            this.name = name;
            _scene = scene;
            _isPrefabRoot = isPrefabRoot;
            transform = new Transform();
            transform.gameObject = this;
            _components.Add(transform);
            Lifecycle.RegisterGameObject(this);
        }

        /// <summary>Stand-in only: a GameObject that lives in no scene and never gets lifecycle calls (nor do its children).</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, null, true);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Only a MeshFilter and a MeshRenderer are added here, and no mesh is assigned.
            // Unity's CreatePrimitive also gives the primitive its mesh and default material and
            // adds a collider.
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        public Transform transform { get; }

        /// <summary>
        /// Any int is stored in this stub, while Unity only accepts layers 0 to 31 and reports an
        /// error for others.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public Scene scene => new Scene(RootGameObject._scene);

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed)
                {
                    return false;
                }
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal GameObject RootGameObject
        {
            get
            {
                var t = transform;
                while (t.parent != null)
                {
                    t = t.parent;
                }
                return t.gameObject;
            }
        }

        internal bool IsInPrefab => RootGameObject._isPrefabRoot;

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive)
            {
                Lifecycle.ActivateHierarchy(this);
            }
            else if (wasActive && !isActive)
            {
                Lifecycle.DeactivateHierarchy(this);
            }
        }

        internal void SetActiveRaw(bool value) => _activeSelf = value;

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException($"AddComponent: '{componentType}' is not a non-abstract Component type.");
            }
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            var component = (Component)Cloner.CreateObject(componentType);
            AttachComponent(component);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Lifecycle.OnBehaviourAdded(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (var c in _components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                var own = GetComponent<T>();
                if (own != null)
                {
                    return own;
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                var found = transform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                CollectInChildren(this, includeInactive, result);
            }
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go._activeSelf)
            {
                return;
            }
            foreach (var c in go._components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CollectInChildren(go.transform.GetChild(i).gameObject, includeInactive, result);
            }
        }

        /// <summary>
        /// This stub also searches inactive GameObjects. Unity's GetComponentInParent without
        /// includeInactive only returns components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5,
    }
}
