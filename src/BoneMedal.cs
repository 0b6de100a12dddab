using UnityEngine;

public class BoneMedal : MonoBehaviour {

	public bool scored;

	public Sprite emptybone;
	// Use this for initialization
	void Start () {
		// Only reads scored at Start, so setting scored afterwards changes no sprite.
		if (!scored) {
			SpriteRenderer rend = GetComponent<Renderer> () as SpriteRenderer;
			rend.sprite = emptybone;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
