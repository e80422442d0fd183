/*
 * Initializes Chartboost with app id and signature, shows an interstitial at start and again
 * whenever Escape is released.
 */
using UnityEngine;

public class ChartBoost : MonoBehaviour {
	void Start () {
	
		Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		Chartboost.CBBinding.showInterstitial ("Default");
	
	}
	
	void Update () {
	
		if(Input.GetKeyUp (KeyCode.Escape))
		{
			Chartboost.CBBinding.showInterstitial ("Default");
		}
	
	}
	
	
}
