// Stand-in for the Unity engine: the UnityEngine.SceneManagement namespace (imported by the game, nothing used from it).
namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementPlaceholder
    {
    }
}
