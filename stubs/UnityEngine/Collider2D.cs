// Stand-in for the Unity engine: 2D colliders (shapes for the Physics2D queries; serialized as m_IsTrigger, m_Offset, m_Size, m_Radius) and Collision2D.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public bool OverlapPoint(Vector2 point) { return Overlaps(point, 0f); }

        // Whether the circle at point with radius touches this shape.
        internal virtual bool Overlaps(Vector2 point, float radius) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            // Unlike Unity, only the position and offset count here; the transform's rotation and
            // scale are ignored.
            Vector2 center = (Vector2)transform.position + offset;
            float dx = Math.Max(Math.Abs(point.x - center.x) - size.x * 0.5f, 0f);
            float dy = Math.Max(Math.Abs(point.y - center.y) - size.y * 0.5f, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            float r = this.radius + radius;
            // The circle sits at the transform's position, with no offset or scale, unlike Unity.
            Vector2 d = point - (Vector2)transform.position;
            return d.x * d.x + d.y * d.y <= r * r;
        }
    }

    public class Collision2D
    {
    }
}
