/*
 * Gives this pickup the sprite for the current level's collection object, or logs an error and
 * recycles it if no such object exists for that level. When something enters its trigger, it plays
 * a fanfare, credits the hero with the object and recycles itself.
 */
using DinoRunner;
using UnityEngine;

public class CollectionCollect : MonoBehaviour
{
	public Sprite[] Sprites = new Sprite[9];
	private int currentNumber;
	
	private void OnEnable()
	{
		int levelNumber = GameManagerScript.CurrentLevelNumber;
		for (int i = 0; i < 9; i++)
		{
			// The search covers the first 9 entries; if none matches, currentNumber ends at -1.
			// For example, a match at index 3 stops the loop with currentNumber 3, which then also
			// picks Sprites[3].
			if (Constants.collectionObjectsLevels[i] == levelNumber)
			{
				currentNumber = i;
				break;
			}
			currentNumber = -1;
		}

		if (currentNumber != -1)
		{
			GetComponent<SpriteRenderer> ().sprite = Sprites[currentNumber];
		}
		else
		{
			Debug.LogError("Collection spawned in wrong level");
			gameObject.Recycle ();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		GameManagerScript.Instance.PlayDinoSound(SoundNames.Fanfar);
		// The matched index is cast directly to the collection-object enum value.
		GameManagerScript.Instance.heroGameState.catchCollectionObject((Constants.collectionObjects)currentNumber);
		gameObject.Recycle ();
	}
}
