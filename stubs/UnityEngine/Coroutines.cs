// Stand-in for the Unity engine: coroutines and the things they wait for.
namespace UnityEngine
{
    public sealed class Coroutine
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
    }

    internal interface IHostWait
    {
        bool KeepWaiting { get; }
    }
}
