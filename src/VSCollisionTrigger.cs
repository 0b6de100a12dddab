/*
 * Starts a VS encounter on a 2D trigger contact: an ordinary enemy needs the hero alive, and a
 * boss needs only that the hero is not in deadRun. It stores the enemy type, and the boss type or
 * 0, in static GameManagerScript fields before calling InitVS.
 */
using UnityEngine;

public class VSCollisionTrigger : MonoBehaviour {
	
	public int enemyType;
	public bool isBoss;

	void OnTriggerEnter2D(Collider2D other) 
	{
		if( GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive && !isBoss || GameManagerScript.Instance.heroGameState.currentState != HeroGameState.HeroStates.deadRun && isBoss)
		{
			GameManagerScript.IsResumedOrRessurect = true;
			GameManagerScript.CURRENT_VS_ENEMY = enemyType;
			if(isBoss)
				GameManagerScript.BOSS_VS =enemyType;
			else
				GameManagerScript.BOSS_VS =0;
				
		FindObjectOfType<RunnerGameController>().InitVS();

		}
	}
}
