// Stand-in for the Unity engine: Physics and Physics2D (shape queries over the live colliders; no simulation).
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) { return Overlap(point, 0f); }

        // The stand-in has no layers, so layerMask is not applied.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return Overlap(point, radius); }

        static Collider2D Overlap(Vector2 point, float radius)
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.isActiveAndEnabled && c.Overlaps(point, radius))
                    return c;
            return null;
        }
    }
}
