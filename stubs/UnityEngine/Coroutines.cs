// Stand-in for the Unity engine: coroutines and the things they wait for.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingFor;
        internal double resumeAt;
        internal int steppedInFrame;
        internal bool done;

        // Whether what it last yielded lets it go on in this frame.
        internal bool Ready()
        {
            if (steppedInFrame >= EngineHost.frameCount) return false;
            if (waitingFor is WaitForSeconds) return Time.now >= resumeAt;
            if (waitingFor is Coroutine c) return c.done;
            if (waitingFor is AsyncOperation a) return a.isDone;
            if (waitingFor is IHostWait h) return !h.KeepWaiting;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal bool isDone = true;
    }

    // Something from outside (a web request) that a coroutine yielding it waits for.
    internal interface IHostWait
    {
        bool KeepWaiting { get; }
    }
}
