// Stand-in for Unity (UnityEngine.Transform): hierarchy and local/world position, rotation and scale; see README.md.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            for (var t = parent; t != null; t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: the new parent is a child of this transform.");
                    return;
                }
            }
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            var sceneBefore = gameObject.RootGameObject._scene;
            bool wasInPrefab = gameObject.IsInPrefab;
            bool wasLive = gameObject.activeInHierarchy && !wasInPrefab;

            DetachFromParentRaw();
            if (parent != null)
            {
                AttachToParentRaw(parent);
            }
            else
            {
                gameObject._scene = sceneBefore;
                gameObject._isPrefabRoot = wasInPrefab && sceneBefore == null;
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = _parent != null ? _parent.lossyScale : Vector3.one;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            bool isLive = gameObject.activeInHierarchy && !gameObject.IsInPrefab;
            if (!wasLive && isLive)
            {
                Lifecycle.ActivateHierarchy(gameObject);
            }
            else if (wasLive && !isLive)
            {
                Lifecycle.DeactivateHierarchy(gameObject);
            }
        }

        internal void AttachToParentRaw(Transform parent)
        {
            _parent = parent;
            parent._children.Add(this);
        }

        internal void DetachFromParentRaw()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent = null;
            }
        }

        public void DetachChildren()
        {
            foreach (var child in _children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        public Transform Find(string n)
        {
            var current = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var child in current._children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetAsFirstSibling()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Insert(0, this);
            }
        }

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        // ---- local values ----

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        // ---- world values (parent composition) ----

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPointInternal(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPointInternal(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Scale is multiplied component by component without regard to rotation. Under a rotated
        /// parent with non-uniform scale, this and the point conversions below differ from Unity,
        /// which follows the full transformation matrix.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Vector3 InverseTransformPoint(Vector3 position) => InverseTransformPointInternal(position);

        /// <summary>
        /// Here a point is scaled by the accumulated lossyScale, rotated, and then offset. For the
        /// same reason given for lossyScale, this agrees with Unity's matrix only when no rotated
        /// ancestor has non-uniform scale.
        /// </summary>
        private Vector3 TransformPointInternal(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);

        private Vector3 InverseTransformPointInternal(Vector3 world)
        {
            var unrotated = Quaternion.Inverse(rotation) * (world - position);
            var scale = lossyScale;
            return new Vector3(Divide(unrotated.x, scale.x), Divide(unrotated.y, scale.y), Divide(unrotated.z, scale.z));
        }

        private static float Divide(float value, float by) => by == 0f ? 0f : value / by;
    }
}
