// Stand-in for the Unity engine: Input and Touch, reading the state the host sets through EngineHost.
using System;

namespace UnityEngine
{
    public struct Touch
    {
        public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }

        public TouchPhase phase { get; }
        public Vector2 position { get; }
    }

    public static class Input
    {
        // True once the host has sent touches since the launch: the game then takes its touch paths.
        public static bool touchSupported { get { return EngineHost.touchesUsed; } }
        public static int touchCount { get { return EngineHost.frameTouches.Length; } }
        public static Touch GetTouch(int index) { return EngineHost.frameTouches[index]; }

        public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
        public static bool GetMouseButton(int button) { return button == 0 && EngineHost.mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseHeld && !EngineHost.mouseHeldBefore; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !EngineHost.mouseHeld && EngineHost.mouseHeldBefore; }

        public static bool GetKey(KeyCode key) { return EngineHost.keysHeld.Contains(key); }
        public static bool GetKey(string name) { KeyCode key; return Enum.TryParse(name, true, out key) && GetKey(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysHeld.Contains(key) && !EngineHost.keysHeldBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !EngineHost.keysHeld.Contains(key) && EngineHost.keysHeldBefore.Contains(key); }
    }
}
