/*
 * Rotates through bannerArray. A static index shared by every instance shows one banner on enable,
 * then hides it and advances on disable, so the next enable shows the next banner.
 */
using UnityEngine;

public class AdTradingBannerShow : MonoBehaviour {
	private static int CURRENT_BANNER_INDEX = 0;

	public GameObject[] bannerArray;

	private void OnEnable(){
		// Wraps back to the first banner once the index passes the end.
		if(CURRENT_BANNER_INDEX > bannerArray.Length -1) {
			CURRENT_BANNER_INDEX = 0;
		}
		bannerArray[CURRENT_BANNER_INDEX].SetActive(true);
	}
	private void OnDisable(){
		if(bannerArray[CURRENT_BANNER_INDEX] != null) {
			bannerArray[CURRENT_BANNER_INDEX].SetActive(false);
		}
		CURRENT_BANNER_INDEX++;
	}
}
