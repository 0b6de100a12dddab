// Stand-in for the Unity engine: Sprite and Texture2D (sizes only, no pixels).
namespace UnityEngine
{
    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
        // A blank sprite is 100 x 100 pixels at 100 pixels per unit, pivot at its centre.
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        float pixelsPerUnit = 100f;

        public Rect rect { get; private set; } = new Rect(100f, 100f);
        public Texture2D texture { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }
}
