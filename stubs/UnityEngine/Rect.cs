// Stand-in for the Unity engine: Rect (only its size is used).
namespace UnityEngine
{
    public struct Rect
    {
        internal Rect(float width, float height) { this.width = width; this.height = height; }

        public float width { get; }
        public float height { get; set; }
    }
}
