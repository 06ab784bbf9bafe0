// Stand-in for the Unity engine (UnityEngine): Transform (parent and children, local and world position, rotation as Euler angles, scale); plain, only what the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A world position is the sum of the local positions up the parents, and a world rotation the
    /// sum of the Euler angles; scale does not carry into the world values.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : Quaternion.Euler(parentTransform.eulerAngles + localEulerAngles); }
            set { localRotation = parentTransform is null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.eulerAngles); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Setting the parent keeps the world position and rotation, as SetParent(p) does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            bool wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldAngles = eulerAngles;
            AttachTo(newParent);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
            gameObject.ActivityChanged(wasActive);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name (inactive ones too), or a path of names such as "a/b".</summary>
        public Transform Find(string name)
        {
            var current = this;
            foreach (var part in name.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current is null)
                {
                    return null;
                }
            }
            return current;
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles = localEulerAngles + eulers;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        /// <summary>The children, as they were when the loop began.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>Moves under the new parent (null: a root) with no messages and no change to local values.</summary>
        internal void AttachTo(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }
}
