// Stand-in for the Unity engine: small enums (TouchPhase, ForceMode2D, NetworkReachability, SendMessageOptions, Space, SystemLanguage).
namespace UnityEngine
{
    // Stationary: a touch after the frame it began in, while the host leaves it held.
    public enum TouchPhase { Began, Stationary, Ended }

    public enum ForceMode2D { Impulse }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }

    public enum SystemLanguage { }
}
