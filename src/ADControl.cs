/*
 * Initializes Unity Ads once on Start, then ShowAd plays the default placement when online and
 * ready, and HandleShowResult_Revive calls GM.Revive only for a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADControl : MonoBehaviour {
	public GameManager GM;

	void Start () {
		if (Advertisement.isInitialized == false) {
			Advertisement.Initialize ("YOUR_GAME_ID", true);
		}
	}

	// 顯示廣告可用於UGUI
	public void ShowAd() {
		// If offline or no ad is ready, nothing happens and no callback fires.
		if (Application.internetReachability != NetworkReachability.NotReachable && Advertisement.IsReady ()) {
			ShowOptions options1 = new ShowOptions ();
			options1.resultCallback = HandleShowResult_Revive;
			Advertisement.Show (null, options1);
		}
	}
	private void HandleShowResult_Revive (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			GM.Revive ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
}
