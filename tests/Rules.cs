using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the driving jobs rest on, in the GamePlay scene as the engine stand-in runs it.
/// The tests of this class run one after another, since the engine's state is static.
/// </summary>
public class Rules
{
	static Rules()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Scenes.Register();
	}

	readonly PlayerCar_Script car;

	public Rules()
	{
		Input.touches = new Touch[0];
		PlayerCar_Script.isParkingGear = true;
		SmoothFollow.level = 1;
		Engine.LoadLevel(3);
		Engine.Frame();
		car = GameObject.Find("Car").GetComponent<PlayerCar_Script>();
	}

	static Touch Finger(int id, float x, float y, TouchPhase phase) =>
		new Touch { fingerId = id, position = new Vector2(x, Screen.height - y), phase = phase };

	static void Frames(int count, params Touch[] touches)
	{
		Input.touches = touches;
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	[Fact]
	public void LevelTimerFollowsTheLevelBands()
	{
		foreach (var (level, seconds) in new[] { (1, 180), (4, 180), (5, 200), (9, 200), (10, 220), (12, 220), (13, 300), (19, 300), (20, 150) })
		{
			SmoothFollow.level = level;
			car.setLevelTimer();
			Assert.Equal((int)(Time.time + seconds), car.timer);
		}
	}

	[Fact]
	public void GearsShiftUpOnOverspeedAndDownOnUnderspeed()
	{
		// The wheel's OnGUI holds gear 0 for the drawing; without it the shift stays visible.
		car.GetComponent<TouchSteering>().enabled = false;
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 200;
		Frames(1);
		// 200 x 2 reaches 300, and 1.2 is the first ratio that keeps it below.
		Assert.Equal(2, car.CurrentGear);
		Assert.Equal(2f, car.audio.pitch);
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 60;
		Frames(1);
		// 60 x 1.2 is at most 100, and only ratio 2 lifts it above.
		Assert.Equal(0, car.CurrentGear);
		Assert.Equal(1.24f, car.audio.pitch, 0.001f);
	}

	[Fact]
	public void NamedCarTagsFlipTheMotorTorqueSign()
	{
		foreach (var (tag, sign) in new[] { ("Aventador", -1), ("Ferrociari", -1), ("Houdu GT", -1), ("RoadStreamer", -1), ("Lingo", 1) })
		{
			car.gameObject.tag = tag;
			PlayerCar_Script.throttleValue = 0.9f;
			car.setMotorTorqueSign();
			Assert.Equal(sign * 0.9f, PlayerCar_Script.throttleValue);
		}
	}

	[Fact]
	public void ParkZoneCountsItsEdgesAsInside()
	{
		Vector3 park = GameObject.Find("parkarea").transform.position;
		foreach (var (x, z, inside) in new[] { (0.5f, 0.8f, true), (-1.5f, -0.8f, true), (0.6f, 0f, false), (-1.6f, 0f, false), (0f, 0.9f, false), (0f, -0.9f, false) })
		{
			car.levelCompleted = false;
			car.transform.position = park + new Vector3(x, 0, z);
			car.checkCarParkAtPosition();
			Assert.Equal(inside, car.levelCompleted);
		}
	}

	[Fact]
	public void PedalFollowsTheGearAndEachFingerEndsOnlyItsOwn()
	{
		TouchTracker pedal = new TouchTracker(Finger(0, 1150, 570, TouchPhase.Began));
		Assert.True(PlayerCar_Script.ForwardButtonPressed);
		Assert.Equal(-0.9f, PlayerCar_Script.throttleValue);
		TouchTracker gear = new TouchTracker(Finger(1, 1160, 340, TouchPhase.Began));
		Assert.False(PlayerCar_Script.isParkingGear);
		pedal.Update(Finger(0, 1150, 570, TouchPhase.Stationary));
		Assert.True(pedal.moveBackward);
		Assert.Equal(0.9f, PlayerCar_Script.throttleValue);
		TouchTracker brake = new TouchTracker(Finger(2, 900, 630, TouchPhase.Began));
		Assert.Equal(80, PlayerCar_Script.brakeValue);
		gear.End();
		pedal.End();
		Assert.False(PlayerCar_Script.ForwardButtonPressed);
		Assert.Equal(0, PlayerCar_Script.throttleValue);
		Assert.Equal(80, PlayerCar_Script.brakeValue);
		brake.End();
		Assert.Equal(0, PlayerCar_Script.brakeValue);
	}

	[Fact]
	public void ClampAngleWrapsOneTurnThenClamps()
	{
		Assert.Equal(-10, CameraControl.ClampAngle(-370, -20, 20));
		Assert.Equal(10, CameraControl.ClampAngle(370, -20, 20));
		Assert.Equal(10, CameraControl.ClampAngle(5, 10, 80));
		Assert.Equal(80, CameraControl.ClampAngle(95, 10, 80));
	}

	[Fact]
	public void WheelStopsAtItsLimitAndReturnsAfterTheLift()
	{
		// Quarter turns clockwise around the centre (108.8, 611.2), starting at the top.
		float[][] points = { new[] { 108.8f, 520 }, new[] { 200, 611.2f }, new[] { 108.8f, 702.4f }, new[] { 17.6f, 611.2f } };
		Frames(1, Finger(0, 108.8f, 520, TouchPhase.Began));
		for (int i = 1; i <= 6; i++)
			Frames(1, Finger(0, points[i % 4][0], points[i % 4][1], TouchPhase.Moved));
		Assert.Equal(500, car.wheelAngle);
		Frames(1, Finger(0, 108.8f, 702.4f, TouchPhase.Ended));
		Assert.Equal(10, car.FrontLeftWheel.steerAngle);
		// 300 degrees a second, from 500 less the lift frame's 10.
		Frames(29);
		Assert.Equal(200, car.wheelAngle, 0.01f);
		Frames(20);
		Assert.Equal(0, car.wheelAngle);
		Assert.Equal(0, PlayerCar_Script.xAxis);
	}
}
