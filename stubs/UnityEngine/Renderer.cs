// Stand-in for the Unity engine: Renderer, SpriteRenderer (serialized as m_Sprite, m_Color) and Material (hold what is set; nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }

        // World box of the renderer's shape (a point when it has none), scaled by the object and its parents.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 scale = Vector3.one;
                for (Transform t = transform; t != null; t = t.parent)
                    scale.Scale(t.localScale);
                Vector3 center = local.center, size = local.size;
                center.Scale(scale);
                size.Scale(scale);
                return new Bounds(transform.position + center, new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)));
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }

        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
    }
}
