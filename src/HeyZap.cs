using UnityEngine;
using Heyzap;

public class HeyZap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_NO_OPTIONS);
		// Shows an interstitial as soon as the SDK has been started.
		HZInterstitialAd.show(string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
