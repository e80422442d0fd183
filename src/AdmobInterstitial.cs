/*
 * On Awake, creates an Android plugin object and passes it the interstitial unit id; Update polls
 * it each frame and displays the ad once loaded.
 */
using UnityEngine;

public class AdmobInterstitial : MonoBehaviour {
	
	[System.NonSerialized]
	public static string InterUnit_Id = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	static AdmobInterstitial s_Controller;
	static AndroidJavaObject jo;
	
	public bool bol_ = true;
	static bool ignoreClass = false;
	
	public void Awake()
	{
		s_Controller = this;
		if(!ignoreClass)
		{
			jo = new AndroidJavaObject("com.example.googleplayplugin.playads");
			jo.Call("playintads",InterUnit_Id);
		}
	}

	static int iTime;
	
	public void Update()
	{
		if(!ignoreClass)
		{
			if(jo.Call<bool>("isInterstitialLoaded")  && bol_)
			{
				// Cleared so later frames skip displaying again.
				bol_ = false;
				jo.Call("displayInterstitial");
			}
		}
	}
}
