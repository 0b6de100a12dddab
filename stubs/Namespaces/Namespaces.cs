// Stand-in for namespaces of outside code that the game only imports (Standard Assets image effects,
// Unity Ads, the Play Games saved-game API). A namespace reaches another assembly only through a type,
// so each holds one internal placeholder.
namespace UnityStandardAssets.ImageEffects
{
    class Placeholder
    {
    }
}

namespace UnityEngine.Advertisements
{
    class Placeholder
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    class Placeholder
    {
    }
}
