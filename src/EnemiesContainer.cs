/*
 * On enable, looks up the EnemiesRoot object and starts a coroutine that spawns copies of the
 * enemy prefab under it. The count comes from the hero's fearlessKillerLevel, and spawns are
 * spaced 0.05 seconds apart. Each enemy is placed at a random x offset within 5 units of this
 * container.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class EnemiesContainer : MonoBehaviour 
{

	private int noEnemies;

	public GameObject enemy;

	private int lastMin;
	private int lastMax;

	private SpriteRenderer tempRef;

	private Transform root;

	void OnEnable () 
	{
		root=GameObject.Find("EnemiesRoot").transform;

		StartCoroutine(rebuild());
	}

	IEnumerator rebuild () 
	{
		// Level 0 gives one enemy; level 2 gives three, with the last spawned after 0.15 seconds.
		noEnemies=GameManagerScript.Instance.heroGameState.fearlessKillerLevel + 1;

		for (int i=0; i<noEnemies; i++)
		{
			yield return new WaitForSeconds(0.05f);
			SpawnEnemy(i);
		}
	}

	void SpawnEnemy (int value) 
	{
		Vector3 testPos=transform.position+new Vector3(Random.Range(-5f,5f),0);

		GameObject newEnemy = enemy.Spawn(root,testPos, Quaternion.identity);
	}

	void SpawnEnemyEditor (int value) 
	{
		Vector3 testPos=new Vector3(Random.Range(-5f,5f),0);

		GameObject newEnemy = (GameObject)GameObject.Instantiate(enemy,testPos, Quaternion.identity);

		SetOrderInLayer(newEnemy,value);
	}

	/// <summary>
	/// Pushes the object 0.5 units along z per index, so index 3 moves it 1.5 units deeper.
	/// </summary>
	void SetOrderInLayer (GameObject obj, int newOrder) 
	{
		obj.transform.position+=Vector3.forward*(newOrder*0.5f);
	}
}
