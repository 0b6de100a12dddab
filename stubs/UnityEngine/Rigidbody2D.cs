// Stand-in for the Unity engine: Rigidbody2D (holds its velocities; nothing simulates the body).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        // An impulse on the unit mass changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }
    }
}
