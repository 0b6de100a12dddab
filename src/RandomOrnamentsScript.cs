/*
 * Fills a platform of the given number of tiles with randomly chosen ornaments separated by random
 * gaps. It spawns one every 0.05 seconds and parents each to the given root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomOrnamentsScript : MonoBehaviour {

	public GameObject[] Ornaments;
	private Transform root;

	private float minFree = 1.0f;
	private float maxFree = 4.0f;

	public void spawnOrnaments(int length, Vector3 position, Transform root) {
		StartCoroutine(Spawn(length, position));
		// root is set after the coroutine starts, but the first parenting happens only after a
		// 0.05-second wait, so it already sees the new root.
		this.root = root;
	}
	
	IEnumerator Spawn(int length, Vector3 position) {
		// Tiles are 1.5325 units wide, so 4 tiles starting at x=0 end at 6.13. With the start set
		// half a tile plus minFree back, the earliest left edge is half a tile left of position.
		float platformEndX = position.x + length * 1.53250f;
		float lastSpawnOrnamentX = position.x - 0.7662500f - minFree;
		float size = 0.0f;

		while (true)
		{
			GameObject objectToSpawn = Ornaments[UnityEngine.Random.Range(0, Ornaments.Length)];
			size = objectToSpawn.GetComponent<Renderer>().bounds.size.x;

			lastSpawnOrnamentX += UnityEngine.Random.Range(minFree, maxFree);
			Vector3 spawnPosition = position;
			spawnPosition.x = lastSpawnOrnamentX + size / 2;
			lastSpawnOrnamentX += size;

			// lastSpawnOrnamentX is now the ornament's right edge. The first ornament that would
			// reach the platform end is not spawned, and the loop stops.
			if (lastSpawnOrnamentX < platformEndX)
			{
				yield return new WaitForSeconds(0.05f);

				GameObject spawnedElement = objectToSpawn.Spawn(spawnPosition, Quaternion.identity);
				spawnedElement.GetComponent<OrnamentRandomizerScript>().Randomize();
				spawnedElement.GetComponent<SpawnInitScript>().Initialize();
				
				spawnedElement.transform.parent = root;
			}
			else
			{
				break;
			}
		}
	}
}
