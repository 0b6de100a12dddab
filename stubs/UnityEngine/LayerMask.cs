// Stand-in for the Unity engine: LayerMask (held only; the stand-in has no layers).
namespace UnityEngine
{
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
    }
}
