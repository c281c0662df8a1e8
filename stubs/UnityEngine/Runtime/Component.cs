// Stand-in for Unity (UnityEngine.Component, UnityEngine.Behaviour): a part of a GameObject; see README.md.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override string GetObjectName() => gameObject != null ? gameObject.name : base.GetObjectName();

        internal override void SetObjectName(string value)
        {
            if (gameObject != null)
            {
                gameObject.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    Lifecycle.OnEnabledChanged(behaviour);
                }
            }
        }

        /// <summary>
        /// Not part of Unity's Behaviour: it sets the flag without the setter, so
        /// Lifecycle.OnEnabledChanged is not called.
        /// </summary>
        internal void SetEnabledRaw(bool value) => _enabled = value;
    }
}
