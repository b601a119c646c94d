// Stand-in for the Unity engine: position, rotation and scale of a game object, with a parent.
namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parent;
        private System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// World position: the local position turned and moved by the parents (scale is not applied).
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                return parent.position + parent.rotation * localPosition;
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                }
                else
                {
                    localPosition = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                }
            }
        }

        public Quaternion rotation
        {
            get
            {
                if (parent == null)
                {
                    return localRotation;
                }
                return parent.rotation * localRotation;
            }
            set
            {
                if (parent == null)
                {
                    localRotation = value;
                }
                else
                {
                    localRotation = Quaternion.Inverse(parent.rotation) * value;
                }
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Keeps the world position and rotation, as Unity does by default.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (this.parent != null)
            {
                this.parent.children.Remove(this);
            }
            this.parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            position = pos;
            rotation = rot;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The direct child with this name, or null.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
