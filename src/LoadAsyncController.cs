/*
 * Drives a loading scene. On start it keeps the screen awake and saves missions. A coroutine chain
 * then waits a frame, unloads unused assets, forces garbage collection, loads the sound prefab if
 * GameManagerScript has not loaded it yet, and finally loads GameManagerScript's NextLoadedScene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadAsyncController : MonoBehaviour
{
    private float time;

    void Start()
    {
        time = Time.time;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameManagerScript.Instance.SaveMission();

        StartCoroutine(StartUnloadAssets());
    }

    IEnumerator StartUnloadAssets()
    {
        yield return null;
        AsyncOperation async = Resources.UnloadUnusedAssets();

        yield return async;
        System.GC.Collect();

        StartCoroutine(StartLoadAsync());
    }

    IEnumerator StartLoadAsync()
    {
        if (!GameManagerScript.Instance.soundsLoaded)
        {
            // Skipped once soundsLoaded is set, so the sound prefab is instantiated only when it
            // is missing.
            ResourceRequest request = Resources.LoadAsync<GameObject>("Audio/Sounds");
            yield return request;
            GameObject sounds = Instantiate(request.asset as GameObject) as GameObject;
            GameManagerScript.Instance.LoadSounds(sounds);
        }

        yield return null;
        AsyncOperation async = Application.LoadLevelAsync(GameManagerScript.Instance.NextLoadedScene);

        yield return async;
    }
}
