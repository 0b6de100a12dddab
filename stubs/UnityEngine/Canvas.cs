// Stand-in for the Unity engine: Canvas (holds its sorting; nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
