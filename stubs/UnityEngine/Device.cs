// Stand-in for the Unity engine: Handheld and QualitySettings (device settings, held only).
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }
}
