// Stand-in for the Unity engine: the host's side of input, screen and network state.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static int ScreenWidth = 1920;
        public static int ScreenHeight = 1080;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static Vector3 mousePosition;
        internal static bool mouseHeld, mouseHeldBefore;
        static bool mouseHeldSet;
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeldBefore = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysSet = new HashSet<KeyCode>();
        internal static Touch[] frameTouches = new Touch[0];
        static Touch[] touchesSet;
        internal static bool touchesUsed;

        // Held state as of the next frame; Down/Up in that frame come from the change against the frame before.
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            mousePosition = screenPosition;
            mouseHeldSet = held;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keysSet.Add(key); else keysSet.Remove(key);
        }

        // The touches of the next frame; in later frames a Began touch stays as Stationary and an Ended one goes.
        public static void SetTouches(params Touch[] touches)
        {
            touchesSet = touches;
            touchesUsed = true;
        }

        static partial void BeginFrameInput()
        {
            mouseHeldBefore = mouseHeld;
            mouseHeld = mouseHeldSet;
            keysHeldBefore.Clear();
            keysHeldBefore.UnionWith(keysHeld);
            keysHeld.Clear();
            keysHeld.UnionWith(keysSet);
            if (touchesSet != null)
            {
                frameTouches = touchesSet;
                touchesSet = null;
                return;
            }
            List<Touch> kept = new List<Touch>();
            foreach (Touch t in frameTouches)
                if (t.phase != TouchPhase.Ended)
                    kept.Add(new Touch(TouchPhase.Stationary, t.position));
            frameTouches = kept.ToArray();
        }

        static partial void ResetInput()
        {
            ScreenWidth = 1920;
            ScreenHeight = 1080;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            mousePosition = Vector3.zero;
            mouseHeld = mouseHeldBefore = mouseHeldSet = false;
            keysHeld.Clear();
            keysHeldBefore.Clear();
            keysSet.Clear();
            frameTouches = new Touch[0];
            touchesSet = null;
            touchesUsed = false;
        }
    }
}
