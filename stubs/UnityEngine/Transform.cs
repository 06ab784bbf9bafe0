// Stand-in for the Unity engine (UnityEngine): Transform (parent and children, local and world position, rotation as Euler angles, scale); plain, only what the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>World position and rotation are the sums of the local ones up the parents; scale does not carry into them.</summary>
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

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : Euler(parentTransform.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentTransform is null ? value : Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get
            {
                return parentTransform;
            }
            set
            {
                if (!ReferenceEquals(value, parentTransform))
                {
                    bool wasActive = gameObject.activeInHierarchy;
                    var worldPosition = position;
                    var worldRotation = rotation;
                    AttachTo(value);
                    position = worldPosition;
                    rotation = worldRotation;
                    gameObject.ActivityChanged(wasActive);
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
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
                current = current?.children.Find(c => c.name == part);
            }
            return current;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = Euler(localRotation.eulerAngles + eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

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

        private static Quaternion Euler(Vector3 v)
        {
            return Quaternion.Euler(v.x, v.y, v.z);
        }
    }
}
