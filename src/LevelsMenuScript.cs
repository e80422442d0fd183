/*
 * Draws the level-selection screen with immediate-mode GUI. Start loads textures and styles from
 * Resources, sizes rectangles from the screen and readies the click sound; OnGUI then draws the
 * frame and heading, an optional loading banner, and MapMenu. MapMenu paints the page arrows, the
 * back button and, through createLevelItem, twelve level cells on page 1 or eight on page 2. Each
 * cell reads PlayerPrefs to decide its lock state and lit stars, and clicking an open cell passes
 * its number to SmoothFollow.level and loads the GamePlay scene.
 */
using UnityEngine;
using System.Collections;

public class LevelsMenuScript : MonoBehaviour {
	public GUISkin newSkin;
	public Texture2D MenuBackgroundTexture;
	public Rect levelFramePos;
	public Rect menuPos;
	public Texture2D levelslogo;
	public Rect levelslogoPos;
	public Texture2D levelFrame;
	public GUITexture gui_Texture;
	
	/// <summary>
	/// Start reads the screen size again, so the layout uses those values.
	/// </summary>
	float w = Screen.width;
	float h = Screen.height;

	
	public GUIStyle buttonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle backgroundTexture;
	public Texture StarTexture;
	public Texture StarActiveTexture;
	public Texture LevelLockedTexture;
	public Texture LoadingLevelTexture;
	private AsyncOperation asyncOperation;
	private bool isLoadingLevel;
	
	/// <summary>
	/// Only 1 and 2 draw cells; any other value shows just the arrows and the back button.
	/// </summary>
	public int Page = 1;
	
	public GUIStyle NextStyle;
	public GUIStyle BackStyle;
	public GUIStyle labels;
	AudioSource mAudioSource;

	public virtual void Start () {	
		
		NextStyle.normal.background =	Resources.Load("prev-off") as Texture2D;
		NextStyle.hover.background =	Resources.Load("prev-on") as Texture2D;
		NextStyle.active.background =	Resources.Load("prev-on") as Texture2D;
		
		BackStyle.normal.background =	Resources.Load("next-off") as Texture2D;
		BackStyle.hover.background =	Resources.Load("next-on") as Texture2D;
		BackStyle.active.background =	Resources.Load("next-on") as Texture2D;
		
		
		backButtonStyle.normal.background =	Resources.Load("back-normal") as Texture2D;
		backButtonStyle.hover.background =	Resources.Load("back-hover") as Texture2D;
		backButtonStyle.active.background =	Resources.Load("back-hover") as Texture2D;
			
		backgroundTexture.normal.background =	Resources.Load("unlocked-off") as Texture2D;
		backgroundTexture.hover.background =	Resources.Load("unlocked-on") as Texture2D;
		backgroundTexture.active.background =	Resources.Load("unlocked-on") as Texture2D;
		LoadingLevelTexture			=			Resources.Load("loading") as Texture2D;
		LevelLockedTexture 		 = 			Resources.Load("locked") as Texture;
		levelFrame  			= 				Resources.Load("level_frame") as Texture2D;
		levelslogo  			= 				Resources.Load("levels") as Texture2D;
		StarTexture				=			Resources.Load("off-stars")as Texture;
		StarActiveTexture		=			Resources.Load("on-stars")as Texture;
		labels.normal.textColor =			Color.white;
		labels.fontSize			=			GetFontSize(15);
		labels.alignment 		=			TextAnchor.MiddleCenter;
		labels.font				=			Resources.Load("28 Days Later_0")as Font;
		// On a 1280x720 screen menuPos starts at (38.4, 10.8) and is 1216 wide, which makes the
		// frame below 656.64 tall.
		menuPos = new Rect(0.03f * Screen.width, 0.015f * Screen.height, 0.95f * Screen.width, Screen.height);
		levelFramePos = new Rect(0, 0.05f * menuPos.height, menuPos.width,0.54f * menuPos.width);
		levelslogoPos = new Rect(0.4f * menuPos.width, 0.92f * menuPos.height, 0.18f * menuPos.width,0.04f * menuPos.width);
		Screen.orientation = ScreenOrientation.Landscape;

		w = Screen.width ;
		h = Screen.height;
		PlayerPrefs.SetInt("LockedLevel1", 1);
		// The game's dialogs stop time, and their Levels buttons come here; the menus run with it.
		Time.timeScale = 1;
		
		mAudioSource = (AudioSource)(transform.gameObject.GetComponent(typeof(AudioSource)));
		mAudioSource.clip = Resources.Load("menu_click") as AudioClip;
		mAudioSource.volume = 1;
		mAudioSource.loop = false;
	}
	
	public virtual void MapMenu(){
		gui_Texture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		if(GUI.Button(new Rect(0.077f * Screen.width,0.78f * Screen.height,0.15f * Screen.width,0.12f * Screen.width),"",NextStyle) ){
			mAudioSource.Play();
			Page = 1;
		}
		if(GUI.Button(new Rect(0.82f * Screen.width,0.78f * Screen.height,0.15f * Screen.width,0.12f * Screen.width),"",BackStyle)){
			mAudioSource.Play();
			Page = 2;
		}
		// Columns sit at 0.13, 0.33, 0.53 and 0.73 of the width, and rows at 0.17, 0.38 and 0.59
		// of the height.
		if( Page == 1 ){
			createLevelItem(1,0.13f,0.17f);
			createLevelItem(2,0.33f,0.17f);
			createLevelItem(3,0.53f,0.17f);
			createLevelItem(4,0.73f,0.17f);
			
			createLevelItem(5,0.13f,0.38f);
			createLevelItem(6,0.33f,0.38f);
			createLevelItem(7,0.53f,0.38f);
			createLevelItem(8,0.73f,0.38f);
			
			createLevelItem(9,0.13f,0.59f);
			createLevelItem(10,0.33f,0.59f);
			createLevelItem(11,0.53f,0.59f);
			createLevelItem(12,0.73f,0.59f);
		}else if( Page == 2 ){
			createLevelItem(13,0.13f,0.17f);
			createLevelItem(14,0.33f,0.17f);
			createLevelItem(15,0.53f,0.17f);
			createLevelItem(16,0.73f,0.17f);
					
			createLevelItem(17,0.13f,0.38f);
			createLevelItem(18,0.33f,0.38f);
			createLevelItem(19,0.53f,0.38f);
			createLevelItem(20,0.73f,0.38f);
		}
		if(GUI.Button(new Rect(w * 0.015f,h * 0.015f,w * 0.3f,h * 0.1f),"",backButtonStyle)){
			mAudioSource.Play();
			Application.LoadLevel("MainMenu");
		}
	}
	
	public virtual void createLevelItem(int level, float x,float y)
	{
		// A level that was never saved reads 0 and lights no stars.
		int stars = PlayerPrefs.GetInt("Level" + level);
		LTRect cellRect = new LTRect(x * w , y * h,0.17f * w,0.2f * h);
		var LevelLocked = true;
		// The level is open when the int saved under the key in GameManager.SelectedCarTag,
		// default 1, is at least level: a saved 3 opens levels 1 to 3.
		if (PlayerPrefs.GetInt(GameManager.SelectedCarTag,1) < level) {
			LevelLocked = true;
		}
		else {
			LevelLocked = false;
		}
			
		
		// Inside the group, coordinates are relative to cellRect; the EndGroup below must always
		// be reached to balance it.
		GUI.BeginGroup(cellRect.rect);
		if (!LevelLocked )
		{
			Rect rect = new Rect(0, 0, 0.16f * w,0.2f * h);
			var sizeX = (int)rect.width;
			var sizeY = (int)rect.height;			
           // A click sets the banner flag for OnGUI and hands the level to SmoothFollow.level
           // before the scene load.
           if(GUI.Button (rect,"",backgroundTexture) ){
				isLoadingLevel = true;
				mAudioSource.Play();
				SmoothFollow.level = level;
				Application.LoadLevel("GamePlay");
			}
			// A left edge of 0.5*sizeX - 0.2*sizeX = 0.3*sizeX with a width of 0.4*sizeX centers
			// the number: a 160-wide cell gives x 48 and width 64.
			GUI.Label(new Rect(sizeX * 0.5f - 0.4f * sizeX * 0.5f,
				sizeY * 0.45f,0.4f * sizeX,
				0.4f * sizeY),""+level,labels);
			
			// Score bands: 50 or more lights three stars, 30 to 49 lights two, 10 to 29 lights
			// one, and below 10 lights none; a score of 35 lights the first two.
			if(stars >= 50)
			{
			     GUI.DrawTexture(new Rect(0.07f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarActiveTexture);
			     GUI.DrawTexture(new Rect(0.37f * sizeX,0.23f * sizeY,0.3f * sizeX,0.3f * sizeY),StarActiveTexture);
			     GUI.DrawTexture(new Rect(0.65f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarActiveTexture);
			}
			
			if(stars >= 30 && stars < 50)
			{
			     GUI.DrawTexture(new Rect(0.07f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarActiveTexture);
			     GUI.DrawTexture(new Rect(0.37f * sizeX,0.23f * sizeY,0.3f * sizeX,0.3f * sizeY),StarActiveTexture);
			     GUI.DrawTexture(new Rect(0.65f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarTexture);
			}
			
			if(stars >= 10 && stars < 30)
			{
			     GUI.DrawTexture(new Rect(0.07f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarActiveTexture);
			     GUI.DrawTexture(new Rect(0.37f * sizeX,0.23f * sizeY,0.3f * sizeX,0.3f * sizeY),StarTexture);
			     GUI.DrawTexture(new Rect(0.65f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarTexture);
			}
			
			if(stars < 10)
			{
			     GUI.DrawTexture(new Rect(0.07f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarTexture);
			     GUI.DrawTexture(new Rect(0.37f * sizeX,0.23f * sizeY,0.3f * sizeX,0.3f * sizeY),StarTexture);
			     GUI.DrawTexture(new Rect(0.65f * sizeX,0.19f * sizeY,0.3f * sizeX,0.3f * sizeY),StarTexture);
			}
		}
		else
		{
			// Display "locked"
			buttonStyle.normal.background = LevelLockedTexture as Texture2D;
			// Locked cells are still buttons, with the lock texture as their background, but a
			// click does nothing.
			if (GUI.Button(new Rect(0, 0, 0.16f * w,0.2f * h), "",buttonStyle))
			{
				//Nothing
			}
			
		}
		
		GUI.EndGroup();
		
	}
	
	/// <summary>
	/// Loads a scene by build index in the background; after each yielded frame it writes
	/// asyncOperation.progress to the _Progress float on the material of the object named
	/// ProgressBar.
	/// </summary>
	public virtual IEnumerator startLevel(int level)
	{
		asyncOperation = Application.LoadLevelAsync(level);
		
		while (!asyncOperation.isDone) {
			yield return null;
			GameObject progressBar = GameObject.Find("ProgressBar");
			progressBar.renderer.material.SetFloat("_Progress",asyncOperation.progress);
		}
	}
	
	public virtual void OnGUI () 
	{
		GUI.BeginGroup(menuPos);
		// background texture
		GUI.DrawTexture(levelFramePos, levelFrame);
		GUI.DrawTexture(levelslogoPos,levelslogo);


		GUI.EndGroup();
		
		// This is set after the frame and heading are drawn, so only the banner and MapMenu use
		// newSkin.
		GUI.skin = newSkin;
		
		if(isLoadingLevel)
		GUI.DrawTexture(new Rect(0.65f * w,0.02f * h,0.3f * w,0.1f * h),LoadingLevelTexture);

		MapMenu();
		
		
		
	}
	/// <summary>
	/// Integer division of the shorter screen side: 1280x720 with 15 gives 48.
	/// </summary>
	public virtual int GetFontSize(int Ratio) {
		return  Mathf.Min (Screen.width, Screen.height) / Ratio;
	}

        public virtual void Main (){}
}
