// Stand-in for UnityEngine.Transform and RectTransform: local position, rotation and scale under
// a parent, world values through the chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        [field: SerializeField] public Vector3 localPosition { get; set; }

        [field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;

        [field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;

        internal Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>
        /// Read-only in this stub; Unity's eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            _parent?.children.Add(this);
            // Unity also keeps the world scale when worldPositionStays is true, by changing
            // localScale. Here localScale is left as it was, so the world scale follows the new
            // parent.
            if (!worldPositionStays) return;
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        internal Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }
    }

    public class RectTransform : Transform
    {
        [field: SerializeField] public Vector2 anchoredPosition { get; set; }

        [field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
