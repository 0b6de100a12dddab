/*
 * Jitters the object by a small random step each unpaused frame; the steps add up over time.
 */
using UnityEngine;

public class StoneShake : MonoBehaviour {

	void Update()
	{
        if (Time.timeScale > 0)
        {
            transform.localPosition += UnityEngine.Random.insideUnitSphere * 0.01f; // Створюємо ефект тремтіння каменя
        }
	}
}
