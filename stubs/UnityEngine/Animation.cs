// Stand-in for the Unity engine: Animator and Animation (no clips: the host sends animation events).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public void SetFloat(string name, float value) { }
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void StopPlayback() { }
    }

    public class Animation : Behaviour
    {
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
    }
}
