/*
 * Sets up the resurrection dialog each time it is shown, based on the hero's extra-life count and
 * whether a rewarded ad can be offered. With lives left it shows the heart, the count, the
 * extra-life button and a clock on the right. Otherwise it shows the egg, the resurrection button
 * and a centred clock. When the clock runs out, it is passed to the GUI controller as a continue
 * click.
 */
using UnityEngine;

public class ResurrectionDialogScript : MonoBehaviour {
	GUIController controller;
	bool isExtraLifeLeft = true;

	void Start () {
		controller = GetComponentInParent<GUIController>();
	}

	void OnEnable () {
		// The count is read as a float. A whole value such as 2 still prints as "2", giving "EXTRA
		// LIFE\n2 LEFT".
		float currentlifes = GameManagerScript.Instance.heroGameState.extraLifeCount;
		isExtraLifeLeft = currentlifes > 0;
		transform.Find("heart").gameObject.SetActive(isExtraLifeLeft);
		// The text is filled in even when the heart is hidden.
		transform.Find("heart/CountText").GetComponent<TypogenicText>().Text = "EXTRA LIFE\n" + currentlifes + " LEFT";
		transform.Find("egg").gameObject.SetActive(!isExtraLifeLeft);

		GameObject BtnResDialogExtraLife = transform.Find("BtnResDialogExtraLife").gameObject;
		GameObject BtnResDialogResurrection = transform.Find("BtnResDialogResurrection").gameObject;
		GameObject BtnResDialogGetFree = transform.Find("BtnResDialogGetFree").gameObject;

		BtnResDialogExtraLife.SetActive(isExtraLifeLeft);
		BtnResDialogResurrection.SetActive(!isExtraLifeLeft);
		
		if(isExtraLifeLeft) {
			transform.Find("clock").transform.localPosition = new Vector3(1.85f, 1.58f);
			BtnResDialogGetFree.transform.Find("container/extraLife_icon").gameObject.SetActive(true);
			BtnResDialogGetFree.transform.Find("container/resurrect_icon").gameObject.SetActive(false);
		} else {
			transform.Find("clock").transform.localPosition = new Vector3(0f, 1.58f);
			BtnResDialogGetFree.transform.Find("container/extraLife_icon").gameObject.SetActive(false);
			BtnResDialogGetFree.transform.Find("container/resurrect_icon").gameObject.SetActive(true);
		}

		// The free button appears only when the ad counter is zero and an ad is ready. The other
		// buttons then move down to 2.47 with their animators off, and otherwise they sit at 1.4
		// with their animators on.
		if(GameManagerScript.Instance.resurrectAdsCounter == 0 && RewardAds.IsAdReady()) {
			BtnResDialogGetFree.SetActive(true);
			BtnResDialogExtraLife.transform.localPosition = Vector3.down * 2.47f;
			BtnResDialogResurrection.transform.localPosition = Vector3.down * 2.47f;
			BtnResDialogExtraLife.GetComponent<Animator>().enabled = false;
			BtnResDialogResurrection.GetComponent<Animator>().enabled = false;
		} else {
			BtnResDialogGetFree.SetActive(false);
			BtnResDialogExtraLife.transform.localPosition = Vector3.down * 1.4f;
			BtnResDialogResurrection.transform.localPosition = Vector3.down * 1.4f;
			BtnResDialogExtraLife.GetComponent<Animator>().enabled = true;
			BtnResDialogResurrection.GetComponent<Animator>().enabled = true;
		}
	}

	public void EndTime() {
		// A timeout is handled exactly like a click on the button named "BtnResDialogContinue".
		controller.ButtonClick("BtnResDialogContinue");
	}
}
