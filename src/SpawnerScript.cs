/*
 * Serializable inspector entry pairing an object to spawn with its category and a time range.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerScript {
	public SpawnType type;
	public GameObject gameObject;
	public float minTime = 2f;
	public float maxTime = 5f;
	
	public enum SpawnType {
		PlatformObstacle,
		Ornaments,
		Collectible
	}
}
