/*
 * Drives a player car in a timed parking level and draws its touch controls and result dialogs
 * with Unity's immediate-mode GUI. Each Update turns the static inputs throttleValue, brakeValue
 * and xAxis into front-wheel torque and steering, picks a gear from wheel rpm, follows touches by
 * finger id and tests whether the car sits inside the park area. OnGUI then draws the timer,
 * buttons and level label while play lasts. Once the car parks, crashes, runs out of time or is
 * paused, it shows the matching dialog, freezes Time.timeScale and shows an interstitial ad at
 * most once. Static flags carry state that outlives a scene reload, so Start resets the ones a new
 * level depends on.
 */
using System.Collections;
using UnityEngine;
using Heyzap;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour
{
    /// <summary>
    /// Degrees the steering wheel texture is turned about pivot when steeringHandler draws it.
    /// </summary>
    public float rotAngle = 0;
    public Rect steeringArea;
    private  GameObject mParkArea;
    public  WheelCollider FrontLeftWheel;
    public  WheelCollider FrontRightWheel;
    public Texture Starttexture;
    public Texture buttontexture;
    public Texture2D steeringTexture;
    public GUIStyle labels;
    public GUIStyle ForwardButtonStyle;
    public GUIStyle BrakeButtonStyle;
    public GUIStyle mParkTimerStyle;
    public Font mFont;
    public float wheelTempAngle = 0;
    public float maximumAngle = 500;
    public float wheelAngle = 0.0f;
    public Vector2 wheelCenter;
    public Vector2 touchPosition;
    /// <summary>
    /// Screen rectangle of the steering wheel texture; static, so every instance shares it.
    /// </summary>
    public static Rect rect;
    public Vector2 pos;
    public Vector2 pivot;
    public Texture ForwardButtonNormalText;
    public Texture ForwardButtonActiveText;
    public static bool ForwardButtonPressed;
    public static bool BackwardButtonPressed;
    public static bool CameraViewChanged;
    public static bool BrakeButtonPressed;
    public float wheelFreeSpeed = 300;
    public Vector2 deltaPivot = Vector2.zero;
    public Texture2D TitleTexture;
    public Texture2D levelfailedtxture;
    public Texture2D LevelPausedTexture;
    public Texture ParkingToggleBtn;
    public Texture ReverseToggleBtn;
    public GUIStyle CameraButtonStyle;
    public GUIStyle RestartButtonStyle;
    public GUIStyle LevelsButtonStyle;
    public GUIStyle NextButtonStyle;
    public GUIStyle PausedButtonStyle;
    public GUIStyle ResumeButtonStyle;
    public Texture BrakeButtonNormalText;
    public Texture BrakeButtonActiveText;
    public bool levelCompleted = false;
    /// <summary>
    /// Static, so it outlives Application.LoadLevel; Start and the crash dialog's Restart button
    /// set it back to false.
    /// </summary>
    public static bool isCrashed = false;
    public bool timeOver = false;
    public static Rect btnForwardRect,btnBackwardRect,tglbtnParkingRect,btnBrakeRect;
    Rect GroupRect;
    Rect CameraRect;
    Rect pauseRect;
    Rect DialogBoxRect;
    /// <summary>
    /// Must hold at least one ratio before the first Update, since CurrentGear indexes it every
    /// frame; ShiftGears searches it upward from index 0 when rpm is too high and downward when too
    /// low.
    /// </summary>
    public float[] GearRatio = null;
    public int CurrentGear = 0;
    public int score = 0;
    /// <summary>
    /// Only chooses which toggle texture is drawn; both branches in steeringHandler pick gear 0.
    /// </summary>
    public static bool isParkingGear = true;
    public static bool TrailerParked = false;
    /// <summary>
    /// Live touch trackers, kept in step with trackerLookup, which maps a fingerId to its tracker,
    /// or to null once tracking ends.
    /// </summary>
    public ArrayList trackers = new ArrayList();
    public Hashtable trackerLookup = new Hashtable();
    public static bool isSteering = false;
    public float EngineTorque = 50;
    public float MaxEngineRPM = 300;
    public float MinEngineRPM = 100;
    public static bool crashed = true;
    public static bool cameraTouch = true;
    /// <summary>
    /// Shared drive inputs read each Update: throttleValue scales motor torque, and brakeValue acts
    /// as a floor on front brake torque.
    /// </summary>
    public static float throttleValue;
    public static float brakeValue;
    float EngineRPM = 0;
    public GUISkin mainskin;
    bool doWindow0 = false;
    public GUIStyle style;
    enum eCameraAngles
    {
        Normal,
        topview,
        steeringview,
        SmoothFollow
    }
    eCameraAngles cameraCurrentView = eCameraAngles.Normal;
    enum egamestate
    {
        play,
        nonplay
    }
    egamestate gmstate = egamestate.play;
    public enum eDialogs
    {
        Success,
        Crashed,
        TimeOver,
        Paused
    }
    /// <summary>
    /// Steering input; Update multiplies it by 10 to get the front wheels' steer angle in degrees.
    /// </summary>
    public static float xAxis;
    public AudioSource aud;
    public AudioClip diconnectbodysounds;
    public AudioClip enginstartsound;
    public AudioClip Idlesound;
    public bool isPaused = false;
    public bool issleepede = false;
    public bool isDeathAds = true;
    public int w, h;
    /// <summary>
    /// Seconds since level load plus one, refreshed by showgui only while nothing has ended, so it
    /// stops at the moment play ends.
    /// </summary>
    public int startTime;
    public int Etimer;
    /// <summary>
    /// Absolute Time.time at which the countdown reaches zero, set by setLevelTimer.
    /// </summary>
    public int timer;
    /// <summary>
    /// The score is this value minus startTime.
    /// </summary>
    public double timeDuration = 160;
    public float yAxis;
    public int diff = (int)1e-07f;
    public bool is_death_add_shown = false;
    /// <summary>
    /// Static, so Start clears it for each level; it keeps the success ad to a single showing.
    /// </summary>
    public static bool level_completed_add_shown = false;
    public bool is_pause_add_shown = false;

    public virtual void Awake()
    {
        startTime = (int)Time.time;
    }
    public virtual void Start()
    {
        // Parents the scene's Camera to the car, so the later transform.FindChild("Camera")
        // lookups in setCameraView find it as a child.
        GameObject.Find("Camera").transform.parent = gameObject.transform;
        // A reload can follow a dialog that froze time, so time is restarted here.
        Time.timeScale = 1;
        isCrashed = false;
        isDeathAds = true;
        mParkTimerStyle.fontSize = 30;
        mParkTimerStyle.font = mFont;
        mParkTimerStyle.fontStyle = FontStyle.Bold;
        mParkTimerStyle.normal.textColor = Color.yellow;
        mParkTimerStyle.alignment = TextAnchor.MiddleCenter;
        setLevelTimer();
        level_completed_add_shown = false;
        is_death_add_shown = false;
        is_pause_add_shown = false;
        TrailerParked = false;
        // Only the object named Lingo(Clone) gets a center of mass 0.8 units below its origin;
        // every other car keeps it at local height 0.
        if (transform.gameObject.name.Equals("Lingo(Clone)")){
            rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, -0.8f, rigidbody.centerOfMass.z);
        }
        else
        {
            rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, 0, rigidbody.centerOfMass.z);
        }
        w = Screen.width;
        h = Screen.height;
        ForwardButtonNormalText = Resources.Load("accel-off") as Texture;
        ForwardButtonActiveText = Resources.Load("accel-on") as Texture;
        ForwardButtonStyle.normal.background = Resources.Load("accel-off") as Texture2D;
        ForwardButtonStyle.hover.background = Resources.Load("accel-on") as Texture2D;
        BrakeButtonStyle.normal.background = Resources.Load("brakes-off") as Texture2D;
        BrakeButtonStyle.hover.background = Resources.Load("brakes-on") as Texture2D;
        steeringTexture = Resources.Load<Texture2D>("steering 1");
        ParkingToggleBtn = Resources.Load("parking") as Texture;
        ReverseToggleBtn = Resources.Load("reverse") as Texture;            
        BrakeButtonNormalText = Resources.Load("brakes-off") as Texture;
        BrakeButtonActiveText = Resources.Load("brakes-on") as Texture;
        TitleTexture = Resources.Load("level-cmplted-frame") as Texture2D;
        levelfailedtxture = Resources.Load("failed-frame") as Texture2D;
        buttontexture = Resources.Load("button") as Texture;
        CameraButtonStyle.normal.background = Resources.Load("camera-off") as Texture2D;
        CameraButtonStyle.hover.background = Resources.Load("camera-on") as Texture2D;
        CameraButtonStyle.active.background = Resources.Load("camera-on") as Texture2D;
        diconnectbodysounds = Resources.Load("Glass_Break-sample-958181291") as AudioClip;
        enginstartsound = Resources.Load("startsound") as AudioClip;
        Idlesound = Resources.Load("EngineIdle") as AudioClip;
        LevelPausedTexture = Resources.Load("pause-menu-frame") as Texture2D;
        RestartButtonStyle.normal.background = Resources.Load("restart-btn-off") as Texture2D;
        RestartButtonStyle.hover.background = Resources.Load("restart-btn-on") as Texture2D;
        RestartButtonStyle.active.background = Resources.Load("restart-btn-on") as Texture2D;
        LevelsButtonStyle.normal.background = Resources.Load("main-menu-btn-off") as Texture2D;
        LevelsButtonStyle.hover.background = Resources.Load("main-menu-btn-on") as Texture2D;
        LevelsButtonStyle.active.background = Resources.Load("main-menu-btn-on") as Texture2D;
        NextButtonStyle.normal.background = Resources.Load("next-btn-off") as Texture2D;
        NextButtonStyle.hover.background = Resources.Load("next-btn-on") as Texture2D;
        NextButtonStyle.active.background = Resources.Load("next-btn-on") as Texture2D;
        PausedButtonStyle.normal.background = Resources.Load("pause-off") as Texture2D;
        PausedButtonStyle.hover.background = Resources.Load("pause-on") as Texture2D;
        PausedButtonStyle.active.background = Resources.Load("pause-on") as Texture2D;
        ResumeButtonStyle.normal.background = Resources.Load("resume-btn-off") as Texture2D;
        ResumeButtonStyle.hover.background = Resources.Load("resume-btn-on") as Texture2D;
        ResumeButtonStyle.active.background = Resources.Load("resume-btn-on") as Texture2D;
        // checkCarParkAtPosition reads this object every Update, so the scene must contain it.
        mParkArea = GameObject.Find("parkarea");
        steeringArea = new Rect(0, 0, w, h);
        // Rectangles are fractions of the screen size; on a 1280x720 screen the forward button
        // sits at (1088, 468) and is 128 by 216 pixels.
        btnForwardRect = new Rect(w * 0.85f, h * 0.65f, w * 0.1f, h * 0.3f);
        btnBackwardRect = new Rect(0.67f * w, 0.88f * h, 0.1f * w, 0.1f * h);
        // Its height is also taken from the width, so the parking toggle stays square.
        tglbtnParkingRect = new Rect(0.82f * w, 0.32f * h, 0.18f * w, 0.18f * w);
        btnBrakeRect = new Rect((w * 0.62f), (h * 0.82f), (w * 0.2f), (h * 0.12f));
        // These dialog rectangles use fixed pixel sizes and offsets from the screen center rather
        // than fractions.
        GroupRect = new Rect((Screen.width / 2) - 200, (Screen.height / 2) - 200, 350, 350);
        DialogBoxRect = new Rect((Screen.width / 2) - 380, (Screen.height / 2) - 250, 300, 300);
        CameraRect = new Rect(0.88f * w, 0.01f * h, 0.1f * w, 0.1f * h);
        pauseRect = new Rect(0.01f * w, 0.01f * h, 0.09f * w, 0.15f * h);
        CameraViewChanged = false;
        cameraCurrentView = eCameraAngles.Normal;
        labels.normal.textColor = Color.yellow;
        labels.fontSize = 30;
        labels.font = Resources.Load("28 Days Later_0") as Font;
       
    }
    public virtual void setLevelTimer()
    {
        // Levels below 5 get 180 s, 5 to 9 get 200 s, 10 to 12 get 220 s, 13 to 19 get 300 s and
        // level 20 gets 150 s; any other level leaves timer as it was. Level 7 started at
        // Time.time 12.4 gets a timer of 212.
        if (SmoothFollow.level < 5)
            timer = (int)(Time.time + 180);
        else if (SmoothFollow.level >= 5 && SmoothFollow.level < 10)
            timer = (int)(Time.time + 200);
        else if (SmoothFollow.level >= 10 && SmoothFollow.level <= 12)
            timer = (int)(Time.time + 220);
        else if (SmoothFollow.level > 12 && SmoothFollow.level <= 19)
            timer = (int)(Time.time + 300);
        else if (SmoothFollow.level == 20)
            timer = (int)(Time.time + 150);
    }
    public virtual void Update()
    {
        // Space sets a brake torque of 100, and 0 otherwise; brakeValue below can only raise it.
        if (Input.GetKey("space"))
        {
            FrontLeftWheel.brakeTorque = 100;
            FrontRightWheel.brakeTorque = 100;
        }
        else
        {
            FrontLeftWheel.brakeTorque = 0;
            FrontRightWheel.brakeTorque = 0;
        }
        // Drag grows with speed: at 25 units per second it is 0.1.
        rigidbody.drag = rigidbody.velocity.magnitude / 250;			
        // Uses the mean rpm of both front wheels and the gear from the previous frame, before
        // ShiftGears runs; the torque below then uses whatever gear ShiftGears picked.
        EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
        ShiftGears();
        // Pitch is 1 plus the share of MaxEngineRPM: 150 rpm against 300 gives 1.5, and anything
        // at or beyond 300 is held at 2.
        audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
        if (!(audio.pitch <= 2f))
        {
            audio.pitch = 2f;
        }
        // This runs before the motor torque is set because it negates the static throttleValue in
        // place for the listed tags. The torque below uses that flipped sign.
        setMotorTorqueSign();
        // Torque falls as the gear ratio rises. For example, 50 / 2 * 1 gives 25 on each front
        // wheel, and a throttleValue of 0 leaves the wheels unpowered.
        FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear] * throttleValue);
        FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear] * throttleValue);
        // The larger of the space-key brake and brakeValue wins, so either one can stop the car.
        FrontLeftWheel.brakeTorque = Mathf.Max(FrontLeftWheel.brakeTorque, brakeValue);
        FrontRightWheel.brakeTorque = Mathf.Max(FrontRightWheel.brakeTorque, brakeValue);
        // An xAxis of 0.5 turns both front wheels 5 degrees.
        FrontLeftWheel.steerAngle = 10 * xAxis;
        FrontRightWheel.steerAngle = 10 * xAxis;            
		// Trackers are cleaned before this frame's touches are applied; the loop below ends every
		// tracker whose isDirty is false after that.
		foreach( TouchTracker tracker in trackers )
		{
			tracker.Clean();
		}
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            // The Hashtable gives null both for an unknown fingerId and for one whose tracking
            // ended, so either case starts a new tracker.
            TouchTracker tracker = (TouchTracker)trackerLookup[Input.touches[i].fingerId];
            if (tracker != null)
                tracker.Update(Input.touches[i]);
            else
                tracker = BeginTracking(Input.touches[i]);
        }
        // Trackers to end are gathered first because removing items from trackers inside its own
        // foreach would throw.
        ArrayList trackersToEnd = new ArrayList();
        foreach( TouchTracker tracker in trackers )
        {
            if (!tracker.isDirty)
            {
				trackersToEnd.Add( tracker );
            }
        }
        foreach( TouchTracker tracker in trackersToEnd )
		{
            EndTracking(tracker);
        }  
        // Escape toggles pause, which also covers the Android back key; it resumes as the Resume
        // button does.
        if(Input.GetKeyDown(KeyCode.Escape))
            if(isPaused)
            {
                gmstate = egamestate.play;
                isPaused = false;
                Time.timeScale = 1;
            }
            else isPaused = true;
        // Runs every frame, even while a dialog is up or time is frozen.
        checkCarParkAtPosition();
    }
    public virtual void setMotorTorqueSign()
    {
        string vName = gameObject.tag;
        // Only the four listed tags have their throttle flipped; the match is exact and
        // case-sensitive.
        if (vName == "Aventador" || vName == "Ferrociari" || vName == "Houdu GT" || vName == "RoadStreamer")
        {
            throttleValue = -throttleValue;
        }
    }
    public virtual void checkCarParkAtPosition()
    {
        // The car counts as parked when its x lies between 1.5 below and 0.5 above the park area's
        // x, and its z within 0.8 either side. With the area at (10, 0, 4), a car at (9.2, 0, 4.5)
        // passes. Rotation and speed are not tested, and nothing here clears levelCompleted again.
        if (!(transform.position.x > mParkArea.transform.position.x + 0.5f ))
            if (!(transform.position.x < mParkArea.transform.position.x - 1.5f ))
                if (!(transform.position.z > mParkArea.transform.position.z + 0.8f ))
                    if (!(transform.position.z < mParkArea.transform.position.z - 0.8f))
                    {
                        print("Level Completed ");
                        levelCompleted = true;
                    }
        print(transform.position.x + "   :   " + mParkArea.transform.position.x);
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        // Entering any trigger collider counts as a crash; the glass sound plays once, on top of
        // whatever the source is already playing.
        isCrashed = true;
        audio.volume = 1f;
        audio.loop = false;
        audio.PlayOneShot(diconnectbodysounds);
    }
	public virtual TouchTracker BeginTracking( Touch touch )
	{
		TouchTracker tracker = new TouchTracker( touch );
        trackers.Add( tracker );
        // A new tracker replaces any entry already stored for the same fingerId.
        trackerLookup[touch.fingerId] = tracker;
        return tracker;
    }
    public virtual void EndTracking( TouchTracker tracker )
	{
		tracker.End();
        trackers.Remove( tracker );
        // The key stays with a null value, which Update treats the same as a missing key.
        trackerLookup[tracker.fingerId] = null;
    }
    public virtual void OnGUI()
    {
       // Unity can call OnGUI several times a frame, once per GUI event, so everything showgui
       // does repeats within a frame; the ad flags keep each interstitial to one showing.
       showgui();
       // Etimer holds the same difference that showgui stores in score on success.
       Etimer = (int)(timeDuration - startTime);
    }
    public virtual void showgui()
    {
        // The HUD is drawn only in play state; once a dialog sets nonplay, it stays hidden until a
        // reload, Resume or Escape.
        if (gmstate == egamestate.play)
        {
            ParkTimer();
            playstate();
            GUI.Label(new Rect((Screen.width * 0.01f), (Screen.height * 0.14f), (Screen.width * 0.2f), (Screen.height * 0.12f)), "Level: " + SmoothFollow.level, labels);
        }
        if(!levelCompleted && !isCrashed && !isPaused)
        {
             // While nothing has ended, at 40.3 s since load this becomes 41.
             startTime = (int)(Time.timeSinceLevelLoad + 1);
            audio.mute = false;
        }
        if (levelCompleted && !isCrashed)
        {
            if (!level_completed_add_shown)
            {
                Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
                Chartboost.CBBinding.showInterstitial("Default");
                level_completed_add_shown = true;
            }
            // Finishing at 40.3 s gives 160 - 41 = 119.
            score = (int)(timeDuration - startTime);
            // The picker draws the level's stars from this score.
            PlayerPrefs.SetInt("Level" + SmoothFollow.level, score);
            // Saved progress per car only rises, and opens the next level. A missing key reads as
            // 1, so the first completed level is always written.
            if(PlayerPrefs.GetInt(GameManager.SelectedCarTag,1) <= SmoothFollow.level)
            {
                PlayerPrefs.SetInt(GameManager.SelectedCarTag, SmoothFollow.level + 1);
                PlayerPrefs.Save();
            }
            // Turning TouchSteering off stops steering input once the level has an outcome.
            GetComponent<TouchSteering>().enabled = false;
            gmstate = egamestate.nonplay;
            ShowDialog(eDialogs.Success);                
            audio.mute = true;
        }
        if (!levelCompleted && isCrashed)
        {
            if (!is_death_add_shown)
            {
                Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
                Chartboost.CBBinding.showInterstitial("Default");
                is_death_add_shown = true;
            }
                print("crashed");
            gmstate = egamestate.nonplay;
            GetComponent<TouchSteering>().enabled = false;
            ShowDialog(eDialogs.Crashed);
            audio.mute = true;
        }
        // The time-over dialog shows only when neither a crash nor a completion has already taken
        // over.
        if (timeOver && !isCrashed && !levelCompleted)
        {
            if (!is_death_add_shown)
            {
                HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
                HZInterstitialAd.show(string.Empty);
                is_death_add_shown = true;
            }
            gmstate = egamestate.nonplay;
            GetComponent<TouchSteering>().enabled = false;
            print("time over");
            ShowDialog(eDialogs.TimeOver);                
            audio.mute = true;
        }
        // Pause has the lowest priority and shows only while no other outcome holds.
        if (isPaused && !timeOver && !levelCompleted && !isCrashed)
        {   
            if (!is_pause_add_shown)
            {
                HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
                HZInterstitialAd.show(string.Empty);
                is_pause_add_shown = true;
            }
            gmstate = egamestate.nonplay;
            ShowDialog(eDialogs.Paused);
            print("paused");
            audio.mute = true;
        }
    }
    public virtual void steeringHandler()
    {
        // Both branches set gear 0, so the toggle only changes which texture is drawn.
        if (isParkingGear)
        {
            CurrentGear = 0;
            GUI.DrawTexture(tglbtnParkingRect, ParkingToggleBtn);
        }
        else
        {
            CurrentGear = 0;
            GUI.DrawTexture(tglbtnParkingRect, ReverseToggleBtn);
        }
        // The GUI matrix is saved and restored so that only the wheel texture is rotated.
        Matrix4x4 matrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(rotAngle, pivot);
        GUI.DrawTexture(rect, steeringTexture);
        GUI.matrix = matrix;
    }
    public virtual void playstate()
    {
        // Forward, brake and parking are drawn as plain textures from the static flags, and no
        // input is read for them here; camera and pause are real buttons.
        if (ForwardButtonPressed)
            GUI.DrawTexture(btnForwardRect, ForwardButtonActiveText);
        else
            GUI.DrawTexture(btnForwardRect, ForwardButtonNormalText);            
        if (isParkingGear)
            GUI.DrawTexture(tglbtnParkingRect, ParkingToggleBtn);
        else
            GUI.DrawTexture(tglbtnParkingRect, ReverseToggleBtn);
        if (BrakeButtonPressed)
            GUI.DrawTexture(btnBrakeRect, BrakeButtonActiveText);
        else
            GUI.DrawTexture(btnBrakeRect, BrakeButtonNormalText);
        if (GUI.Button(CameraRect, string.Empty, CameraButtonStyle))
            setCameraView();
        if(GUI.Button(pauseRect,string.Empty,PausedButtonStyle))
            isPaused = true;
        // The skin is set after this method's own buttons, so it affects only GUI calls that come
        // after it in the same pass.
        GUI.skin = mainskin;
    }
    public virtual void ParkTimer()
    {
        // Remaining whole seconds; 125 shows as 2:05. The division by 60 is integer division, so a
        // remainder of -3 gives Minutes 0 and Seconds -3.
        int timerDuration = (int)(timer - Time.time);
        float Minutes = Mathf.Floor(timerDuration / 60);
        int Seconds = Mathf.RoundToInt(timerDuration % 60);
        if (Seconds < 10)
            GUI.Box(new Rect(w * 0.89f, h * 0.12f, w * 0.14f, h * 0.1f), Minutes + ":" + "0" + Mathf.RoundToInt(Seconds).ToString(), labels);
        else
            GUI.Box(new Rect(w * 0.89f, h * 0.12f, w * 0.14f, h * 0.1f), Minutes + ":" + Seconds, labels);
        // Time runs out when the seconds reach zero or below with no whole minute left, so 0:00
        // ends the level but 1:00 does not.
        if (Seconds <= 0 && !(Minutes > 0))
            timeOver = true;
        
    }
    public virtual void ShowDialog(eDialogs dialog)
    {
        // Called on every OnGUI pass while an outcome holds, so the buttons respond on each pass
        // and Time.timeScale is set again from the flag each time.
        if (dialog == eDialogs.Success)
        {
            GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.7f), TitleTexture);
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.37f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, LevelsButtonStyle))
                Application.LoadLevel("LevelsMenu");
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.53f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, RestartButtonStyle))
            {
                levelCompleted = false;
                Application.LoadLevel(Application.loadedLevelName);
            }
            // Next shows only while the car's saved progress, which defaults to 0, is at most
            // GameManager.Total_Games_Levels; otherwise the congratulation label is drawn in its
            // place.
            if(PlayerPrefs.GetInt(GameManager.SelectedCarTag, 0) <= GameManager.Total_Games_Levels)
            {
                if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.69f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, NextButtonStyle))
                {
                    levelCompleted = false;
                    // SmoothFollow.level is static, so the increment survives the reload of the
                    // same scene, where setLevelTimer reads it.
                    SmoothFollow.level++;
                    Application.LoadLevel(Application.loadedLevelName);
                }
            }
            else
                GUI.Label(new Rect(Screen.width * 0.39f, Screen.height * 0.69f, Screen.width * 0.23f, Screen.height * 0.13f), "Congratulation! All Levels Completed", labels);

            // Time stays frozen while the dialog is up; if Restart or Next cleared the flag in
            // this same pass, time is set back to 1 before the load finishes.
            if (levelCompleted)
                Time.timeScale = 0;
            else Time.timeScale = 1;

        }
        else if (dialog == eDialogs.Crashed)
        {
            GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.2f,Screen.width * 0.5f,Screen.height * 0.7f), levelfailedtxture);
            if(GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.44f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, RestartButtonStyle))
            {
                isCrashed = false;
                Application.LoadLevel(Application.loadedLevelName);
            }
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.62f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, LevelsButtonStyle))
                Application.LoadLevel("LevelsMenu");
            // This branch only freezes time; after a reload, Start sets timeScale back to 1.
            if (isCrashed)
                Time.timeScale = 0;
            
        }
        else if (dialog == eDialogs.TimeOver)
        {
            GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.7f), levelfailedtxture);
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.45f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, RestartButtonStyle))
            {
                timeOver = false;
                Application.LoadLevel(Application.loadedLevelName);
            }
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.63f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, LevelsButtonStyle))
                Application.LoadLevel("LevelsMenu");
            // Restart clears timeOver first, so the check below restores normal time in that same
            // pass.
            if (timeOver)
                Time.timeScale = 0;
            else
                Time.timeScale = 1;
        }
        else if( dialog == eDialogs.Paused)
        {
            GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.7f), LevelPausedTexture);
            // Resume clears isPaused, so the check below sets time back to 1 in the same pass.
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.37f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, ResumeButtonStyle))
            {
                gmstate = egamestate.play;
                isPaused = false;
            }
            // Restart and Levels leave time frozen here; the loaded scene's Start sets timeScale
            // back to 1.
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.53f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, RestartButtonStyle))
                Application.LoadLevel(Application.loadedLevelName);
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.69f, Screen.width * 0.23f, Screen.height * 0.13f), string.Empty, LevelsButtonStyle))
                Application.LoadLevel("LevelsMenu");
            if (isPaused)
                Time.timeScale = 0;
            else Time.timeScale = 1;
            
        }
    }
    /// <summary>
    /// Draws a smaller success panel inside GroupRect. Positions inside a GUI group are relative to
    /// the group's top-left corner, so these screen-centered offsets are measured from GroupRect's
    /// position.
    /// </summary>
    public virtual void dialog()
    {
        if (levelCompleted)
        {
        GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect((Screen.width / 2) - 380, (Screen.height / 2) - 230, 280, 300), TitleTexture);
            if (GUI.Button(new Rect((Screen.width / 2) - 300, (Screen.height / 2) - 150, 100, 30), string.Empty, RestartButtonStyle))
                Application.LoadLevel(Application.loadedLevelName);
        GUI.EndGroup();
        }
    }
    /// <summary>
    /// Each press moves one step around the cycle Normal, topview, steeringview, SmoothFollow and
    /// back to Normal. The SmoothFollow script is always turned off first, and only the
    /// SmoothFollow step turns it on again.
    /// </summary>
    public virtual void setCameraView()
    {
        transform.FindChild("Camera").GetComponent<SmoothFollow>().enabled = false;
        if (cameraCurrentView == eCameraAngles.Normal)
        {
            CameraViewChanged = true;
            cameraTouch = true;
            // The top view starts from the car's own pose, then tilts and turns the camera and
            // moves it 10 units behind and 12 above along the car's axes.
            transform.FindChild("Camera").transform.position = transform.position;
            transform.FindChild("Camera").transform.rotation = Quaternion.identity;
            transform.FindChild("Camera").transform.rotation = transform.rotation;
            transform.FindChild("Camera").transform.Rotate(new Vector3(26.1409f, 369.7499f, 2.52682f));
            transform.FindChild("Camera").transform.position = transform.FindChild("Camera").transform.position + transform.forward * -10 + transform.up * 12;
            cameraCurrentView = eCameraAngles.topview;
        }
        else if (cameraCurrentView == eCameraAngles.topview)
        {
            cameraTouch = false;
            // Rotate and Translate work in local space by default, so this view and the next move
            // from the camera's current pose and depend on the step before having run.
            transform.FindChild("Camera").transform.Rotate(new Vector3(-21.80141f, 0, 0));
            transform.FindChild("Camera").transform.Translate(new Vector3(0, 14, 8));
            transform.FindChild("Camera").transform.Rotate(new Vector3(70, 0, 0));
            cameraCurrentView = eCameraAngles.steeringview;
        }
        else if (cameraCurrentView == eCameraAngles.steeringview)
        {
            cameraTouch = false;
            transform.FindChild("Camera").transform.Translate(new Vector3(-5.8f, 20, 20.08f));
            transform.FindChild("Camera").transform.Rotate(new Vector3(75.7f, 177.5075f, -4.945145E-06f));
            cameraCurrentView = eCameraAngles.Normal;
            CameraViewChanged = false;
            // The next press goes to the SmoothFollow step.
            cameraCurrentView = eCameraAngles.SmoothFollow;
        }
        else if (cameraCurrentView == eCameraAngles.SmoothFollow)
        {
            cameraTouch = false;
            transform.FindChild("Camera").GetComponent<SmoothFollow>().enabled = true;
            cameraCurrentView = eCameraAngles.Normal;
        }
    }
    /// <summary>
    /// At or above MaxEngineRPM it picks the lowest index whose ratio times the front-left wheel
    /// rpm falls below the maximum. At or below MinEngineRPM it picks the highest index whose
    /// product exceeds the minimum. If no ratio qualifies, the gear stays as it is.
    /// </summary>
    public virtual void ShiftGears()
    {
        int AppropriateGear;
        if (!(EngineRPM < MaxEngineRPM))
        {                
            AppropriateGear = CurrentGear;
            // With ratios {4, 2, 1}, a wheel rpm of 100 and a maximum of 300, index 0 gives 400
            // and is skipped, so the search settles on index 1 at 200.
            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (!(FrontLeftWheel.rpm * GearRatio[i] >= MaxEngineRPM))
                {
                    AppropriateGear = i;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
        if (!(EngineRPM > MinEngineRPM))
        {                
            AppropriateGear = CurrentGear;
            // With the same ratios, a wheel rpm of 30 and a minimum of 100, index 2 gives 30 and
            // index 1 gives 60, so the search ends on index 0 at 120.
            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (!(FrontLeftWheel.rpm * GearRatio[j] <= MinEngineRPM))
                {
                    AppropriateGear = j;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
    }
}
