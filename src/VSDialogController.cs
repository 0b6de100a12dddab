/*
 * Each time the dialog is enabled, it hides the claws, shows them with a sound after 0.5 seconds,
 * and after another 0.5 seconds fades to VSScene.
 */
using UnityEngine;
using Stores;
using System.Collections;

public class VSDialogController : MonoBehaviour 
{	

	public GameObject vsSign; 
	public GameObject claws;

	private void OnEnable()
	{
		claws.SetActive(false);
		StartCoroutine(ShowClaws(0.5f));
	}

	IEnumerator ShowClaws(float delay = 0.0f)
	{
		float start = 0.0f;
		// Adds IndependentTime.deltaTime before comparing, yielding one frame at a time until the
		// sum reaches delay; a delay of 0 ends at once.
		while( (start+=IndependentTime.deltaTime)< delay )
		{
			yield return null;
		}

		claws.SetActive(true);
		GameManagerScript.Instance.PlayPauseSoundEffect (DinoRunner.SoundNames.ClawSound_1);
		StartCoroutine(LoadVSScene(0.5f));
	}
	
	IEnumerator LoadVSScene(float delay = 0.0f)
	{
		float start = 0.0f;
		while( (start+=IndependentTime.deltaTime)< delay )
		{
			yield return null;
		}

		FindObjectOfType<ScreenFaderController>().goToNextScene("VSScene");
	}
}
