/*
 * Polls the attached particle system every half second. Once it and its children have finished, it
 * either deactivates or destroys the object, depending on OnlyDeactivate.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem>();
		while(ps != null)
		{		
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true)){
				if(OnlyDeactivate){
					this.gameObject.SetActive(false);
				}else{
					GameObject.Destroy( this.gameObject );
				}					
				break;
			}
		}
	}
}
