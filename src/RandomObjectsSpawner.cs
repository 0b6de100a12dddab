/*
 * Runs one repeating timed loop for each configured SpawnerScript and places ornaments on a
 * randomly picked platform. StartSpawning stops any earlier loops before it starts new ones, and
 * stopSpawning ends them all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomObjectsSpawner : MonoBehaviour {
	public enum SpawnModes {
		All,
		OnlyOrnaments,
		OrnamentsAndCollectibles
	}

	SpawnModes SpawnMode;
	public List<SpawnerScript> SpawnerObjectsArray;
	public PlatformSpawnerScript[] platforms;
	
	void Awake() {
		foreach (var item in SpawnerObjectsArray)
		{
			// Objects named "Stone" are given the PlatformObstacle type here.
			if(item.gameObject.name == "Stone") {
				item.type = SpawnerScript.SpawnType.PlatformObstacle;
			}
		}
	}

	public void StartSpawning(SpawnModes mode = SpawnModes.All) {
		StopAllCoroutines();
		SpawnMode = mode;

		foreach (var item in SpawnerObjectsArray)
		{
			// A minTime of 100 or more leaves the entry out of spawning.
			if(item.minTime < 100f) {
				StartCoroutine(Spawn(item));
			}
		}
	}

	IEnumerator Spawn(SpawnerScript script) {
		// The delay is never below 0.2 seconds, even if minTime is smaller.
		yield return new WaitForSeconds(UnityEngine.Random.Range(Mathf.Max(0.2f, script.minTime), script.maxTime));
		int platform = UnityEngine.Random.Range(0, platforms.Length);

		// Only the Ornaments type spawns anything and restarts its loop. For any other type the
		// loop ends after its first wait.
		switch(script.type) {
			case SpawnerScript.SpawnType.Ornaments:
				platforms[platform].SpawnOrnamentOnPlatform(
					script.gameObject.Spawn(platforms[platform].transform.position)
					);
				StartCoroutine(Spawn(script));
			break;
		}
		
	}

	public void stopSpawning() {
		StopAllCoroutines();
	}
}
