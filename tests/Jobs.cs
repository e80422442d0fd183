/*
 * Each test runs the built game as its own child process, types scripted commands into its
 * standard input and checks the lines it prints. Run gives every process a fresh temporary
 * PlayerPrefs file through an environment variable, so saved progress never carries from one test
 * to the next and a test can seed progress through the prefs argument. Lines, Values and Count cut
 * the printed text into whole lines, line tails after a prefix, or exact-line counts. Assertions
 * on output lines therefore depend on the print format of the engine services, such as
 * Material.ToString and the ad and sound lines.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md: each starts the game from example/ with its own PlayerPrefs
/// file, types commands as a player would and reads what the game prints.
/// </summary>
public class Jobs
{
	/// <summary>From the main menu into level 1.</summary>
	const string ToLevel1 = "click 1100 140; click 260 190; frames 1; ";

	/// <summary>Runs the game on commands separated by "; ", with a PlayerPrefs file holding prefs.</summary>
	static string Run(string commands, string prefs = "")
	{
		// The prefs text is written in the key=value line form that PlayerPrefs parses at
		// start-up; its Save also writes back to this file, which the "prefs" command reads from.
		string file = Path.GetTempFileName();
		File.WriteAllText(file, prefs);
		// The game is started through the dotnet host from the test output folder; only standard
		// input and output are redirected.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		// The child's PlayerPrefs reads this variable in its static initializer, so it must be set
		// before the process starts.
		start.Environment["PLAYERPREFS_FILE"] = file;
		using Process game = Process.Start(start);
		// Each "; "-separated command becomes one input line, which is why ToLevel1 ends in "; "
		// and is joined directly to the next command.
		game.StandardInput.WriteLine(commands.Replace("; ", "\n"));
		// Closing input gives the game end-of-file after the last command.
		game.StandardInput.Close();
		// Output is read to the end before waiting, so a full output pipe cannot stall the child
		// while the test waits for it to exit.
		string output = game.StandardOutput.ReadToEnd();
		game.WaitForExit();
		return output;
	}

	/// <summary>
	/// RemoveEmptyEntries drops the empty piece after the final newline, so "a\nb\n" gives two
	/// lines.
	/// </summary>
	static string[] Lines(string output) => output.Split('\n', StringSplitOptions.RemoveEmptyEntries);

	/// <summary>What follows the prefix on each line that starts with it, in order.</summary>
	static string[] Values(string output, string prefix) =>
		Lines(output).Where(line => line.StartsWith(prefix)).Select(line => line.Substring(prefix.Length)).ToArray();

	/// <summary>
	/// Counts only exact whole-line matches, unlike Assert.Contains, which also matches part of a
	/// line.
	/// </summary>
	static int Count(string output, string line) => Lines(output).Count(l => l == line);

	[Fact]
	public void MainMenuButtons()
	{
		string play = Run("click 1100 140; gui");
		Assert.Contains("texture loading 38.4 432 384 72", play);
		// The newline inside the expected text requires the click sound to be printed on the line
		// directly before the scene change.
		Assert.Contains("sound menu_click\nscene Car-Selection", play);
		string others = Run("click 1100 250; click 1100 360; click 1100 590; frames 1");
		Assert.Single(Values(others, "url market://details?id="));
		Assert.Single(Values(others, "url https://play.google.com/store/apps/developer?id="));
		// Application.Quit prints "quit" and the host ends after that frame, so nothing is printed
		// after it.
		Assert.EndsWith("quit\n", others);
		Assert.Equal(3, Count(others, "sound menu_click"));
	}

	[Fact]
	public void AboutPageReplacesTheMenuUntilBack()
	{
		string about = Run("click 1100 470; frames 1; gui");
		Assert.Contains("texture aboutus 0 240 1280 360", about);
		Assert.Contains("button back-normal 25.6 626.4 384 72", about);
		// The menu buttons are absent while the about page is drawn; the next assertion shows that
		// the back click brings them back.
		Assert.DoesNotContain("button play", about);
		Assert.Contains("button play", Run("click 1100 470; click 100 660; frames 1; gui"));
	}

	[Fact]
	public void SoundToggleMutesTheMusicInEveryScene()
	{
		string off = Run("click 170 630; gui; click 1100 140; frames 1; show Music");
		Assert.Contains("toggle off 102.4 561.6 153.6 144", off);
		Assert.Contains("texture sound-off", off);
		Assert.Equal(new[] { "menu_bg_sound" }, Values(off, "AudioSource.clip="));
		Assert.Equal(new[] { "0.2" }, Values(off, "AudioSource.volume="));
		Assert.Equal(new[] { "True" }, Values(off, "AudioSource.mute="));
		string on = Run("frames 1; show Music; " + ToLevel1 + "show Music; key Escape; click 640 540; frames 1; show Music");
		Assert.Equal(new[] { "bg-Music", "bg-Music", "levels-music" }, Values(on, "AudioSource.clip="));
		Assert.Equal(new[] { "0.4", "0.4", "1" }, Values(on, "AudioSource.volume="));
		Assert.Equal(new[] { "True", "True", "True" }, Values(on, "AudioSource.loop="));
		Assert.DoesNotContain("AudioSource.mute=True", on);
	}

	[Fact]
	public void DisplayAdOnFirstMenuStartAndOnFailure()
	{
		string output = Run("click 1100 140; click 200 40; frames 1; send Menu onModuleFailedEvent");
		Assert.Equal(2, Count(output, "scene MainMenu"));
		Assert.Equal(2, Count(output, "ad display load"));
	}

	[Fact]
	public void MenuItemsTurnRedAndActOnClick()
	{
		string play = Run("mouse Play enter; show Play; mouse Play exit; show Play; mouse Play down; frames 1");
		// Material.ToString prints the colour first and then any floats, so with no floats set the
		// line holds only the colour: red while hovered, white after the exit.
		Assert.Equal(new[] { "color=RGBA(1, 0, 0, 1)", "color=RGBA(1, 1, 1, 1)" }, Values(play, "Renderer.material="));
		Assert.Contains("scene Car-Selection", play);
		Assert.EndsWith("quit\n", Run("mouse Quit down; frames 1"));
	}

	[Fact]
	public void ShowcaseShowsOneModelAndTurns()
	{
		string output = Run("click 1100 140; key Space; show Car2; click 640 700; show Car3; show Car2; key Space; show Car1; "
			+ "key LeftArrow; show Showcase; hold RightArrow; frames 3; show Showcase; release RightArrow; frames 1; show Showcase");
		// Keeps the four-character object name and the text from the last space, so a show line
		// reduces to a form such as "Car2 active=True", whatever lies between.
		string[] shown = Lines(output).Where(line => line.StartsWith("Car")).Select(line => line.Substring(0, 4) + line.Substring(line.LastIndexOf(' '))).ToArray();
		Assert.Equal(new[] { "Car2 active=True", "Car3 active=True", "Car2 active=False", "Car1 active=True" }, shown);
		Assert.Equal(new[] { "-5", "-2", "4" }, Values(output, "showcaseControl.rotationSpeed="));
	}

	[Fact]
	public void LevelPickerOpensSavedLevelsAndLoadsOne()
	{
		string output = Run("click 1100 140; click 1140 640; frames 1; gui; click 190 640; click 760 190; frames 1; click 520 190; gui; frames 1; show Camera",
			"Aventador=2\n");
		// Page 2 locks all its 8 levels, page 1 all but levels 1 and 2; the locked level 3 neither
		// plays the click nor loads.
		Assert.Equal(8 + 10, Values(output, "button locked").Length);
		Assert.Equal(4, Count(output, "sound menu_click"));
		Assert.Contains("label \"2\" 483.6 187.2 81.6 57.6", output);
		Assert.Contains("texture loading 832 14.4 384 72", output);
		Assert.Equal(new[] { "2" }, Values(output, "SmoothFollow.level="));
		// A second run checks that the back button leads from the picker to the main menu, which
		// then counts as a second MainMenu load.
		Assert.Equal(2, Count(Run("click 1100 140; click 200 40; frames 1"), "scene MainMenu"));
	}

	[Fact]
	public void PickerLocksAboveProgressAndDrawsStarBands()
	{
		string output = Run("click 1100 140; frames 1; gui", "Aventador=4\nLevel1=9\nLevel2=10\nLevel3=30\nLevel4=50\n");
		// The first two letters of each star texture name give "on" or "of". The expected string
		// reads as three per level, for levels 1 to 4: scores 9, 10, 30 and 50 light 0, 1, 2 and 3
		// stars, so 10, 30 and 50 each count as reached.
		string[] stars = Values(output, "texture ").Where(draw => draw.Contains("-stars")).Select(draw => draw.Substring(0, 2)).ToArray();
		Assert.Equal("of of of on of of on on of on on on", string.Join(" ", stars));
		Assert.Equal(8, Values(output, "button locked").Length);
	}

	[Fact]
	public void LevelLoadsInTheBackgroundWithProgress()
	{
		string output = Run("click 1100 140; send Levels startLevel 3; frames 2; show ProgressBar; frames 1; show ProgressBar; frames 1");
		// SetFloat adds _Progress after the colour; Mathf.Text's parentheses are trimmed, leaving
		// the bare number.
		Assert.Equal(new[] { "color=RGBA(1, 1, 1, 1) _Progress=0.3", "color=RGBA(1, 1, 1, 1) _Progress=0.6" }, Values(output, "Renderer.material="));
		// The old scene stays until loading finishes, so the GamePlay scene appears only as the
		// last output.
		Assert.EndsWith("scene GamePlay\n", output);
	}

	[Fact]
	public void PedalsAndGearDriveTheFrontWheels()
	{
		string output = Run(ToLevel1 + "touch 0 1150 570; frames 2; show FrontRightWheel; gui; touch 1 1160 340; frames 3; show FrontLeftWheel; gui; "
			+ "lift 0; lift 1; touch 2 900 630; frames 3; show FrontLeftWheel; lift 2; frames 3; show FrontLeftWheel");
		// The pedal alone drives forward; with the gear finger also down the torque flips to
		// reverse; the brake finger sets no motor torque and 80 brake torque, which return to 0
		// after its lift.
		Assert.Equal(new[] { "22.5", "-22.5", "0", "0" }, Values(output, "WheelCollider.motorTorque="));
		Assert.Equal(new[] { "0", "0", "80", "0" }, Values(output, "WheelCollider.brakeTorque="));
		Assert.Contains("texture accel-on 1088 468 128 216", output);
		Assert.Contains("texture reverse 1049.6 230.4 230.4 230.4", output);
	}

	[Fact]
	public void SteeringWheelTurnsTheFrontWheelsAndReturns()
	{
		string output = Run(ToLevel1 + "touch 1 108.8 520; frames 1; touch 1 200 611.2; frames 2; show FrontLeftWheel; gui; lift 1; frames 60; show FrontRightWheel");
		// A quarter turn of the wheel is 90 of the 500 degrees that the Rules tests show give a
		// steer angle of 10, so 90 / 500 × 10 = 1.8. After the lift, 60 frames are enough for the
		// angle to return to 0.
		Assert.Equal(new[] { "1.8", "0" }, Values(output, "WheelCollider.steerAngle="));
		Assert.Contains("texture steering 1 0 502.4 217.6 217.6 turned 90", output);
	}

	[Fact]
	public void TimerCountsDownAndEndsTheLevel()
	{
		string output = Run(ToLevel1 + "gui; frames 5300; gui; frames 120; gui; click 640 500; frames 1");
		// Each box line starts with the quoted time text. Level 1 has 180 seconds; at the 30
		// frames a second that the Rules wheel test implies, 5300 frames use about 176.7 seconds,
		// leaving "0:03", and 120 more frames (4 seconds) end the level.
		Assert.Equal(new[] { "\"2:59\"", "\"0:03\"" }, Values(output, "box ").Select(box => box.Split(' ')[0]));
		Assert.Contains("label \"Level: 1\" 12.8 100.8 256 86.4", output);
		Assert.Contains("texture failed-frame 320 144 640 504", output);
		// One at time over, one at the start of LevelsMenu.
		Assert.Equal(2, Count(output, "ad heyzap interstitial"));
		Assert.Contains("scene LevelsMenu", output);
	}

	[Fact]
	public void ParkingCompletesTheLevelAndOpensTheNext()
	{
		string output = Run(ToLevel1 + "place Car 0 0 30; frames 3; gui; prefs; click 640 310; frames 1; gui");
		// One at Car-Selection's start, one at completion.
		Assert.Equal(2, Count(output, "ad chartboost interstitial Default"));
		Assert.Contains("texture level-cmplted-frame 320 144 640 504", output);
		Assert.Contains("button next-btn-off 499.2 496.8 294.4 93.6", output);
		// The "prefs" command prints the saved values in key order: progress now opens level 2,
		// and level 1 holds its score.
		Assert.Contains("Aventador=2\nLevel1=159\n", output);
		Assert.Contains("label \"2\" 483.6 187.2 81.6 57.6", output);
		Assert.Equal(3, Values(output, "texture on-stars").Length);
		string next = Run(ToLevel1 + "place Car 0 0 30; frames 1; click 640 425; frames 1; place Car 0 0 30; frames 1; click 640 540; frames 1; gui");
		Assert.Equal(3, Count(next, "scene GamePlay"));
		Assert.Contains("label \"Level: 2\"", next);
		// Progress 20 opens the last level from the picker's second page; completing it shows the
		// final message and no next button.
		string last = Run("click 1100 140; click 1140 640; frames 1; click 1030 340; frames 1; place Car 0 0 30; frames 1; gui", "Aventador=20\n");
		Assert.Contains("label \"Congratulation! All Levels Completed\"", last);
		Assert.DoesNotContain("button next-btn-off", last);
	}

	[Fact]
	public void CrashShowsItsDialog()
	{
		string output = Run(ToLevel1 + "hit Car; frames 1; gui; click 640 360; frames 1; hit Car; frames 1; click 640 490; frames 1");
		Assert.Equal(2, Count(output, "sound Glass_Break-sample-958181291"));
		// One ad at Car-Selection's start, and one for each of the two crashes.
		Assert.Equal(1 + 2, Count(output, "ad chartboost interstitial Default"));
		Assert.Contains("texture failed-frame 320 144 640 504", output);
		Assert.Equal(2, Count(output, "scene GamePlay"));
		Assert.Contains("scene LevelsMenu", output);
	}

	[Fact]
	public void PauseStopsTimeUntilResumed()
	{
		string output = Run(ToLevel1 + "frames 30; gui; key Escape; frames 60; gui; key Escape; gui; click 70 60; frames 1; click 640 310; frames 1; gui; "
			+ "click 70 60; click 640 425; frames 1; click 70 60; click 640 540; frames 1; click 200 40; click 1100 140; frames 30; show Showcase");
		// All three boxes show the same time, since the timer does not run while paused.
		Assert.Equal(new[] { "\"2:58\"", "\"2:58\"", "\"2:58\"" }, Values(output, "box ").Select(box => box.Split(' ')[0]));
		Assert.Contains("texture pause-menu-frame 320 144 640 504", output);
		// Once a level, and once at the start of LevelsMenu.
		Assert.Equal(3, Count(output, "ad heyzap interstitial"));
		Assert.Equal(2, Count(output, "scene GamePlay"));
		Assert.Contains("scene LevelsMenu", output);
		// Time runs again in the menus: the showcase turns.
		Assert.Contains("Showcase position=(0, 0, 0) rotation=(0, 4, 0)", output);
	}

	/// <summary>
	/// Parses the numbers between the opening parenthesis and the first ")" with the invariant
	/// culture, so "(10, 5, -10) rotation=..." gives 10, 5, -10 in any locale.
	/// </summary>
	static float[] Vector(string shown) =>
		shown.Substring(1, shown.IndexOf(')') - 1).Split(", ").Select(number => float.Parse(number, CultureInfo.InvariantCulture)).ToArray();

	[Fact]
	public void CameraButtonStepsThroughTheViewsThenFollows()
	{
		string output = Run(ToLevel1 + "click 1190 40; show Camera; click 1190 40; show Camera; click 1190 40; show Camera; click 1190 40; show Camera; "
			+ "place Car 10 0 0; frames 60; show Camera");
		// The follow script is off for the first three views and turns on at the fourth press.
		Assert.Equal(new[] { "False", "False", "False", "True", "True" }, Values(output, "SmoothFollow.enabled="));
		float[] position = Vector(Values(output, "Camera position=").Last());
		// After 60 frames the camera has settled near 5 units above and 10 behind the car at (10,
		// 0, 0), within 0.2 on each axis.
		Assert.Equal(10, position[0], 0.2f);
		Assert.Equal(5, position[1], 0.2f);
		Assert.Equal(-10, position[2], 0.2f);
	}

	[Fact]
	public void FingerOrbitsTheCameraInTheNormalViewOnly()
	{
		string output = Run(ToLevel1 + "touch 0 640 360; axis Mouse X 10; axis Mouse Y -50; frames 1; show Camera; axis Mouse Y 50; frames 1; show Camera; "
			+ "lift 0; axis Mouse X 0; frames 1; click 1190 40; click 1190 40; show Camera; touch 0 640 360; axis Mouse X 10; frames 2; show Camera");
		string[] shown = Values(output, "Camera position=");
		// Pitch is clamped between 10 and 80, so moves of -50 and then +50 reach each limit, while
		// yaw grows by 30 each frame.
		Assert.Contains("rotation=(80, 30, 0)", shown[0]);
		Assert.Contains("rotation=(10, 60, 0)", shown[1]);
		// After the view change the finger no longer moves the camera, so the two positions match.
		Assert.Equal(shown[2], shown[3]);
	}

	[Fact]
	public void AdmobInterstitialShowsOnceLoaded()
	{
		string output = Run("frames 3");
		// The request line lists the unit id after the method name, and once requested, Call<T>
		// reports the interstitial as loaded, so it is displayed exactly once within three frames.
		Assert.Contains("ad java playintads YOUR_ADMOB_INTERSTITIAL_UNIT_ID", output);
		Assert.Equal(1, Count(output, "ad java displayInterstitial"));
	}

	[Fact]
	public void ChartboostShowsAtStartAndOnEscape()
	{
		// One at Car-Selection's start, and one for each Escape press.
		Assert.Equal(3, Count(Run("click 1100 140; key Escape; key Escape"), "ad chartboost interstitial Default"));
	}

	[Fact]
	public void HeyzapStartsAndShowsAtStart()
	{
		string output = Run("click 1100 140; send Levels startLevel 2; frames 5");
		Assert.Equal(1, Count(output, "ad heyzap start"));
		Assert.Equal(1, Count(output, "ad heyzap interstitial"));
	}
}
