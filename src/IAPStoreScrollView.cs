using UnityEngine;

public class IAPStoreScrollView : UIScrollView<StoreRow> {

    // Use this for initialization
    void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
        // Forwards the frame update to the base scroll view.
        base.Update();
	}
}
