/*
 * Swaps the first rank child SpriteRenderers to doneSprite, clamping rank to the number of
 * renderers found.
 */
using UnityEngine;

public class Fangs : MonoBehaviour {
	
	public int rank;
	public Sprite doneSprite;

	void Awake () {
		RefreshFangs();
	}
	
	public void RefreshFangs(){
		var fangs = GetComponentsInChildren<SpriteRenderer>();
		
		if (rank > fangs.Length)
			rank = fangs.Length;
		
		for(int i = 0; i < rank; i++) {
			fangs[i].sprite = doneSprite;
		}
	}
}
