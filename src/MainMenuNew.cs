/*
 * Runs the main menu screen with immediate-mode GUI. Start loads textures, fills the button styles
 * from Resources, computes every rectangle as a fraction of the screen and readies the click
 * sound; the first Start in a run also requests a display ad. OnGUI then draws either the about
 * page or the main menu on each pass, switched by showAbout, which the info button sets and the
 * back button clears. The main menu's buttons load the car-selection scene, open store pages, show
 * the about page or quit, and a toggle flips the static is_sound flag.
 */
using UnityEngine;

public class MainMenuNew : MonoBehaviour {
	
	/// <summary>
	/// Because it is static it survives scene reloads, so the ad request in Start is made on the
	/// first Start of a run and not each time the menu is reopened.
	/// </summary>
	public static bool isMenuAds = true;
	public Texture2D backgroundScreen;
	public Texture2D logo;
	public Texture2D MenuFrame;
	public Texture2D bottomLine;
	public Texture LoadingLevelTexture;
	public Texture2D aboutUs;
	public Texture2D SoundOff;
    public Texture2D SoundOn;
	
	public GUIStyle playStyle ;
	public GUIStyle rateStyle ;
	public GUIStyle moreStyle ;
	public GUIStyle aboutStyle ;
	public GUIStyle exitStyle ;
	public GUIStyle backStyle ;
	
	public Rect backgroundScreenPos;
	public Rect logoPos;
	public Rect bottomLinePos;
	public Rect menuPos;
	public Rect playPos;
	public Rect ratePos;
	public Rect morePos;
	public Rect aboutCPos;
	public Rect exitPos;
	public Rect aboutPos;
	public Rect backPos;
	public Rect SoundPos;
	public Rect SoundButtonPos;
	public bool showAbout = false;
	public bool isLoadingLevel;
	private int w,h;
	/// <summary>
	/// A static sound setting that starts true; the toggle in showGUI changes it, and any code can
	/// read it as MainMenuNew.is_sound.
	/// </summary>
	public static bool is_sound = true;
	
	AudioSource mAudioSource;
	// Use this for initialization
	public virtual void Start () {
	
		if(isMenuAds)
		{
			loadDisplayAd();
			isMenuAds = false;
		}

		w = Screen.width;
		h = Screen.height;
		isLoadingLevel = false;
		
		
		logo = Resources.Load("logo") as Texture2D;
		MenuFrame = Resources.Load("menu_bg") as Texture2D;
		bottomLine = Resources.Load("frame") as Texture2D;
		aboutUs = Resources.Load("aboutus") as Texture2D;
		
		playStyle.normal.background =	Resources.Load("play") as Texture2D;
		playStyle.hover.background =	Resources.Load("play_hov") as Texture2D;
		playStyle.active.background =	Resources.Load("play_hov") as Texture2D;
		
		
		rateStyle.normal.background =	Resources.Load("rate") as Texture2D;
		rateStyle.hover.background =	Resources.Load("rate_hov") as Texture2D;
		rateStyle.active.background =	Resources.Load("rate_hov") as Texture2D;
		
		
		moreStyle.normal.background =	Resources.Load("more") as Texture2D;
		moreStyle.hover.background =	Resources.Load("more_hov") as Texture2D;
		moreStyle.active.background =	Resources.Load("more_hov") as Texture2D;
		
		
		aboutStyle.normal.background =	Resources.Load("info") as Texture2D;
		aboutStyle.hover.background =	Resources.Load("info_hov") as Texture2D;
		aboutStyle.active.background =	Resources.Load("info_hov") as Texture2D;
		
		exitStyle.normal.background =	Resources.Load("exit") as Texture2D;
		exitStyle.hover.background =	Resources.Load("exit_hov") as Texture2D;
		exitStyle.active.background =	Resources.Load("exit_hov") as Texture2D;
	
		backStyle.normal.background =	Resources.Load("back-normal") as Texture2D;
		backStyle.hover.background =	Resources.Load("back-hover") as Texture2D;
		backStyle.active.background =	Resources.Load("back-hover") as Texture2D;
		LoadingLevelTexture	=	Resources.Load("loading") as Texture2D;
			
		// Bottom Screen Postion
		backgroundScreenPos = 	new Rect(0, 0, Screen.width, Screen.height);
		logoPos = 				new Rect(0.02f * Screen.width, 0.02f * Screen.height , 0.35f * Screen.width, 0.335f * Screen.height);
		bottomLinePos = 		new Rect(0, 0.816f * Screen.height , Screen.width, 0.007f * Screen.height);
		// The menu column covers the right 25% of the screen, starting at 0.73 of the width. The
		// button rectangles below are relative to it because they are drawn inside its group. With
		// a 720-high screen each button is 108 tall, play starts at 86.4 and exit at 532.8.
		menuPos = 				new Rect(0.73f * Screen.width, 0 * Screen.height ,0.25f * Screen.width, Screen.height);
		playPos = 	new Rect(0.05f * menuPos.width, 0.12f * menuPos.height , 0.9f * menuPos.width, 0.15f * menuPos.height);
		ratePos = 	new Rect(0.05f * menuPos.width, 0.28f * menuPos.height , 0.9f * menuPos.width, 0.15f * menuPos.height);
		morePos = 	new Rect(0.05f * menuPos.width, 0.435f * menuPos.height , 0.9f * menuPos.width, 0.15f * menuPos.height);
		aboutPos = 	new Rect(0.05f * menuPos.width, 0.585f * menuPos.height , 0.9f * menuPos.width, 0.15f * menuPos.height);
		exitPos = 	new Rect(0.05f * menuPos.width, 0.74f * menuPos.height , 0.9f * menuPos.width, 0.15f * menuPos.height);
		aboutCPos = 	new Rect(0, Screen.height / 3,Screen.width, Screen.height / 2);
		backPos = 							new Rect(0.02f * Screen.width,0.87f * Screen.height, 0.3f * Screen.width, 0.1f * Screen.height);
		
		// The toggle and the icon drawn over it have the same size, but the toggle is shifted
		// right by 0.03 of the width.
		SoundButtonPos = 							new Rect(0.08f * Screen.width,0.78f * Screen.height, 0.12f * Screen.width, 0.2f * Screen.height);
		SoundPos =									new Rect(0.05f * Screen.width,0.78f * Screen.height, 0.12f * Screen.width, 0.2f * Screen.height);
		
		mAudioSource = (AudioSource)(transform.gameObject.GetComponent(typeof(AudioSource)));
		mAudioSource.clip = Resources.Load("menu_click") as AudioClip;
		mAudioSource.volume = 1;
		mAudioSource.loop = false;
	}
	

	/// <summary>
	/// Failure callback that retries by requesting the ad again.
	/// </summary>
	public virtual void onModuleFailedEvent()
	{
		loadDisplayAd();
	}
	
	/**
	*  The loadDisplayAd() function is called once to get load the Ad to corresponding Display and Interstitial objects
	*/
	
	public virtual void loadDisplayAd()	{
	
		// Initializes the ad for a display placement, then calls the cache and load steps in that
		// order.
		AdController.initAdWithSectionId( "YOUR_SECTION_ID", AdController.TYPE_DISPLAY );
		
		AdController.loadAdToCache();
		AdController.loadAd();
	}
	
	public virtual void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
		}
	}
	
	/// <summary>
	/// Only one screen is drawn per pass, so the main buttons get no input while the about page is
	/// up.
	/// </summary>
	public virtual void OnGUI () {
		if(showAbout){
			showAboutWindow();
		}else{
			showGUI();
		}
	}
	
	
	public virtual void showGUI (){
		GUI.DrawTexture(backgroundScreenPos,backgroundScreen);
		GUI.DrawTexture(logoPos,logo);
		GUI.DrawTexture(menuPos , MenuFrame);
		// The button rectangles are relative to menuPos inside this group, so they must stay
		// between BeginGroup and EndGroup.
		GUI.BeginGroup(menuPos);
		if(GUI.Button(playPos,"",playStyle)){
			mAudioSource.Play();
			// Raises the loading banner drawn at the end of showGUI before the scene load is
			// requested.
			isLoadingLevel= true;
			Application.LoadLevel ("Car-Selection");
		}
		if(GUI.Button(ratePos,"",rateStyle)){
			mAudioSource.Play();
			Application.OpenURL("market://details?id=com.bradevo.citycarparking");
			}
		if(GUI.Button(morePos,"",moreStyle)){
			mAudioSource.Play();
			Application.OpenURL("https://play.google.com/store/apps/developer?id=NorlaRen");
		}
		if(GUI.Button(aboutPos,"",aboutStyle)){
			mAudioSource.Play();
			showAbout = true;
		}
		if(GUI.Button(exitPos,"",exitStyle)){
			mAudioSource.Play();
			Application.Quit();
		}
		GUI.EndGroup();
		// GUI.Toggle returns the new state, so writing it back to is_sound is what makes a click
		// stick; the icon is then chosen from that value.
		is_sound = GUI.Toggle(SoundButtonPos, is_sound,"");
		if( is_sound ) GUI.DrawTexture(SoundPos,SoundOn);
		else GUI.DrawTexture(SoundPos,SoundOff);

		if(isLoadingLevel)
		GUI.DrawTexture(new Rect(0.03f * w, 0.6f * h, 0.3f * w, 0.1f * h),LoadingLevelTexture);
	}
	
	public virtual void showAboutWindow(){
		GUI.DrawTexture(aboutCPos,aboutUs);
		// Clearing showAbout returns OnGUI to showGUI on the next pass.
		if(GUI.Button(backPos ,"",backStyle)){
			showAbout = false;
		}
	}

        public virtual void Main (){}
}
