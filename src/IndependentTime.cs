using UnityEngine;

/// <summary>
/// Frame time that does not follow Time.timeScale, for what runs while the game is paused. A hidden
/// object measures Time.realtimeSinceStartup between frames.
/// </summary>
public class IndependentTime : MonoBehaviour
{
	private static IndependentTime instance;
	private static float delta;
	private float lastRealtime;

	public static float deltaTime
	{
		get
		{
			if (!instance)
			{
				GameObject timer = new GameObject("IndependentTime");
				DontDestroyOnLoad(timer);
				instance = timer.AddComponent<IndependentTime>();
				instance.lastRealtime = Time.realtimeSinceStartup;
				delta = 0f;
			}
			return delta;
		}
	}

	void Update()
	{
		delta = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
	}
}
