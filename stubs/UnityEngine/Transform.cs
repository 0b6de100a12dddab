// Stand-in for the Unity engine: Transform (hierarchy, position, rotation, scale).
// A child's position is its parent's position plus its local position (rotation and scale do not move children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Quaternion localRot = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : Quaternion.Multiply(parentTransform.rotation, localRot); }
            set { localRot = parentTransform == null ? value : Quaternion.Multiply(Inverse(parentTransform.rotation), value); }
        }

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Write-only in this stub; Unity's eulerAngles can also be read.
        /// </summary>
        public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { set { localRot = Quaternion.Euler(value); } }
        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform GetChild(int index) { return children[index]; }

        // Keeps the world position and rotation, as Unity does.
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = owner.activeInHierarchy;
            SetParentRaw(p);
            position = pos;
            rotation = rot;
            EngineHost.ActiveChanged(owner, was);
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        /// <summary>
        /// Moves in world space here, while Unity's Translate without a Space argument moves along
        /// the transform's own axes; the overload below ignores relativeTo in the same way.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }
        public void Translate(Vector3 translation, Space relativeTo) { position += translation; }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRot = Quaternion.Multiply(localRot, Quaternion.Euler(eulers));
            else rotation = Quaternion.Multiply(Quaternion.Euler(eulers), rotation);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + Quaternion.Rotate(q, position - point);
            rotation = Quaternion.Multiply(q, rotation);
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }
}
