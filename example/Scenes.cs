/*
 * Builds the game's four scenes. Register fills Engine.Scenes with name and builder pairs in
 * build-index order, and Engine.LoadLevel later runs one builder, whose new GameObjects join the
 * freshly loaded object list. Each builder makes its objects, adds components and only then sets
 * their public fields. So a component's Awake, which runs inside AddComponent, still sees its
 * defaults, while its Start, on the first frame, sees the set values.
 */
using UnityEngine;

/// <summary>
/// The scene table by build index: what the engine's scene files would hold, with the values an
/// editor would set. Art that the scripts don't load by name is a blank placeholder.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Clearing first keeps the indexes starting at 0 if Register runs again; MainMenu must
		// stay first because Program loads level 0.
		Engine.Scenes.Clear();
		Engine.Scenes.Add(("MainMenu", MainMenu));
		Engine.Scenes.Add(("Car-Selection", CarSelection));
		Engine.Scenes.Add(("LevelsMenu", LevelsMenu));
		Engine.Scenes.Add(("GamePlay", GamePlay));
	}

	/// <summary>
	/// Only the name is set, and the GUI records a drawn texture or button image by that name.
	/// </summary>
	static T Blank<T>(string name) where T : Object, new() => new T { name = name };

	static void MainMenu()
	{
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<AudioSource>();
		MainMenuNew mainMenu = menu.AddComponent<MainMenuNew>();
		mainMenu.backgroundScreen = Blank<Texture2D>("background");
		mainMenu.SoundOn = Blank<Texture2D>("sound-on");
		mainMenu.SoundOff = Blank<Texture2D>("sound-off");
		Music(null);
		MenuItem("Play", false);
		MenuItem("Quit", true);
		new GameObject("Ads").AddComponent<AdmobInterstitial>();
	}

	static void MenuItem(string name, bool isQuit)
	{
		GameObject item = new GameObject(name);
		item.AddComponent<Renderer>();
		item.AddComponent<MenuControl>().isQuit = isQuit;
	}

	static void Music(AudioClip clip)
	{
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>().clip = clip;
		music.AddComponent<BackGround_SoundScript>();
	}

	static void CarSelection()
	{
		Levels();
		showcaseControl showcase = new GameObject("Showcase").AddComponent<showcaseControl>();
		showcase.rotationSpeed = 4;
		showcase.meshrenders = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Only Car1 starts active. Parenting keeps each car's world pose, so all three sit at
			// the origin with the showcase.
			showcase.meshrenders[i] = new GameObject("Car" + (i + 1)) { active = i == 0 };
			showcase.meshrenders[i].transform.parent = showcase.transform;
		}
		Music(null);
		new GameObject("ChartBoost").AddComponent<ChartBoost>();
		new GameObject("ProgressBar").AddComponent<Renderer>();
	}

	static void Levels()
	{
		GameObject levels = new GameObject("Levels");
		levels.AddComponent<AudioSource>();
		LevelsMenuScript picker = levels.AddComponent<LevelsMenuScript>();
		picker.gui_Texture = levels.AddComponent<GUITexture>();
		picker.newSkin = Blank<GUISkin>("levels-skin");
	}

	static void LevelsMenu()
	{
		Levels();
		Music(Blank<AudioClip>("levels-music"));
		new GameObject("HeyZap").AddComponent<HeyZap>();
		new GameObject("ProgressBar").AddComponent<Renderer>();
	}

	static void GamePlay()
	{
		// The tag must equal GameManager.SelectedCarTag, the key that the car's progress is stored
		// under.
		GameObject car = new GameObject("Car") { tag = GameManager.SelectedCarTag };
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		PlayerCar_Script player = car.AddComponent<PlayerCar_Script>();
		player.GearRatio = new float[] { 2, 1.5f, 1.2f, 1 };
		player.mFont = Blank<Font>("hud-font");
		player.mainskin = Blank<GUISkin>("hud-skin");
		car.AddComponent<TouchSteering>();
		// Wheel sets the world position before parenting, and the parent setter keeps it. With the
		// car at the origin, the wheels end up 0.8 to the left and right and 1.3 ahead.
		player.FrontLeftWheel = Wheel(car, "FrontLeftWheel", -0.8f);
		player.FrontRightWheel = Wheel(car, "FrontRightWheel", 0.8f);

		GameObject camera = new GameObject("Camera");
		// This pose matches SmoothFollow's default distance of 10 and height of 5 behind a car at
		// the origin facing +z. On the first follow frame the angle lerps 0 to 0 and the height 5
		// to 5, so the camera stays at (0, 5, -10).
		camera.transform.position = new Vector3(0, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>().target = car.transform;
		camera.AddComponent<CameraControl>().target = car.transform;

		new GameObject("parkarea").transform.position = new Vector3(0, 0, 30);
		Music(null);
	}

	static WheelCollider Wheel(GameObject car, string name, float x)
	{
		GameObject wheel = new GameObject(name);
		wheel.transform.position = new Vector3(x, 0, 1.3f);
		wheel.transform.parent = car.transform;
		return wheel.AddComponent<WheelCollider>();
	}
}
