// Stand-in for the Unity engine: ParticleSystem (holds what is set; no particles ever live).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;

        public void Play() { }
        public void Play(bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public bool IsAlive(bool withChildren) { return false; }
    }
}
