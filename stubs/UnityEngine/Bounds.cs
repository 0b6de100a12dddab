// Stand-in for the Unity engine: Bounds (an axis-aligned box).
namespace UnityEngine
{
    public struct Bounds
    {
        internal Vector3 center;

        internal Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 size { get; }
        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }
    }
}
