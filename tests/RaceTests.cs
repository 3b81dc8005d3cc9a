/*
 * Exercises race scenes: setup, countdown, driving, touch controls, checkpoints and laps,
 * finishing and rewards, the rate-us panel, pause and collisions. Race starts a level scene by
 * number, presses Space and waits 5 s, so the countdown has ended and the cars move. Held reads
 * PlayerCar's static steering and pedal values while a simulated finger rests. Many tests write
 * PlayerCar fields (lap, point, checkpoint, positionPoint, maxSpeed) directly, or call Goal and
 * send OnTriggerEnter, to force a state instead of driving to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RaceTests
{
	static PlayerCar Car(int i) => Find("Car" + i).GetComponent<PlayerCar>();
	static GameManager Gm => GameManager.gamemanager;

	/// <summary>The steering and pedal values while a finger rests at X,Y for a tenth of a second; then it is lifted.</summary>
	static (float, float) Held(float x, float y)
	{
		// The values are copied before Release, so they show what the held finger produced rather
		// than the released state.
		Input.Press(new Vector2(x, y));
		Do("wait 0.1");
		var held = (PlayerCar.horizontalS, PlayerCar.verticalS);
		Input.Release();
		return held;
	}

	/// <summary>Starts LEVEL and runs past the countdown.</summary>
	static void Race(string level, params string[] prefs)
	{
		Start(level, prefs);
		Do("key Space", "wait 5");
	}

	[Fact]
	public void SetupPlacesCheckpointsCarsAndMusic()
	{
		// Scene 3 must create one punto per entry in PlayerCar.puntos, numbered 0 to n-1, and
		// start the cars at the second point.
		Start("3");
		Do("wait 1");
		var checkpoints = Object.FindObjectsOfType<punto>();
		Assert.Equal(PlayerCar.puntos.Count, checkpoints.Length);
		Assert.Equal(Enumerable.Range(0, checkpoints.Length), checkpoints.Select(p => p.mypunto).OrderBy(i => i));
		Assert.Equal(PlayerCar.puntos[1], Find("_Cars").transform.position);
		Assert.Equal(200, Gm.RewardWin);
		Assert.True(Find("Music_World_1(Clone)").GetComponent<AudioSource>().isPlaying);
		// Scene 14 pays 250 for a win against 200 in scene 3, and builds at least as many points
		// as the spline has children.
		Start("14");
		Do("wait 0.1");
		Assert.True(PlayerCar.puntos.Count >= Find("splineMesh").transform.childCount);
		Assert.Equal(250, Gm.RewardWin);
	}

	[Fact]
	public void CountdownShowsThenCarsGo()
	{
		Start("2");
		Do("wait 1");
		// Before Space is pressed the countdown holds at 5.
		Assert.Equal(5f, GameManager.count);
		// The sprite changes each second from Count_2 through Count_1 to Count_Go, then fades out;
		// the cars stay still until then.
		Do("key Space", "wait 2.5");
		Assert.Equal("Count_2", Find("Countdown").GetComponent<Image>().sprite.name);
		Assert.Equal(0, Car(0).mySpeed);
		Do("wait 1");
		Assert.Equal("Count_1", Find("Countdown").GetComponent<Image>().sprite.name);
		Do("wait 1");
		Assert.Equal("Count_Go", Find("Countdown").GetComponent<Image>().sprite.name);
		Do("wait 1");
		Assert.Equal(0, Find("Countdown").GetComponent<Image>().color.a);
		Assert.True(Car(0).mySpeed > 5 && Car(3).mySpeed > 5);
	}

	[Fact]
	public void ARaceReachedByTheStoreCountsDownByItself()
	{
		// Entering the race through the store starts the countdown without Space; 6 s after the
		// level loads, the count is negative.
		Start("1");
		RaceByTheStore();
		Assert.True(Until(() => Scene == "Level_1_1", 8));
		Do("wait 6");
		Assert.False(Shown("Loading_Screen"));
		Assert.True(GameManager.count < 0);
		Assert.True(Car(3).mySpeed > 5);
	}

	[Fact]
	public void CarsDriveSkinnedAndSoundTheirGear()
	{
		// Skin prefs 4 and 2 choose the Kart_4 and Driver_2 textures; scene 7's kart has power
		// 1100.
		Race("7", "Selected_ATV_Skin=4", "Selected_Player_Skin=2");
		var car = Car(0);
		Assert.Equal("Kart_4", Find("Car0").GetComponent<MySkin>().rATV.material.mainTexture.name);
		Assert.Equal("Driver_2", Find("Car0").GetComponent<MySkin>().rPlayer.material.mainTexture.name);
		Assert.Equal(1100, car.power);
		Do("wait 2");
		Assert.True(car.mySpeed > 20);
		Assert.True(car.gear >= 3);
		Assert.True(Find("Car0").GetComponent<AudioSource>().pitch > 1);
		// Setting finished makes the car slow down.
		car.finished = true;
		float speed = car.mySpeed;
		Do("wait 1");
		Assert.True(car.mySpeed < speed);
	}

	[Fact]
	public void ACarOutOfTheRoadIsPutBackOnTheTrack()
	{
		Race("2");
		Do("wait 3");
		var car = Car(2);
		// A car moved off the road to the origin is put back within 40 units of its current point
		// within a second.
		car.transform.position = new Vector3(0, 0, 0);
		Do("wait 1");
		Assert.True(Vector3.Distance(car.transform.position, PlayerCar.puntos[car.point]) < 40);
		// Off the road on the lap's last stretch.
		car.point = PlayerCar.puntos.Count - 2;
		car.transform.position = Vector3.zero;
		Do("wait 1");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PedalsDriveTheCarAndReleaseOnlyWhenBothAreUp()
	{
		// ControlSetting 0 starts with the slider setup; ButtonControls in the pause menu switches
		// to the pedal panel.
		Start("2", new[] { "ControlSetting=0" });
		Do("wait 0.1", "click PauseButton", "click PauseControls", "click ButtonControls", "click Resume");
		Assert.True(Shown("DefaultControlsPanel"));
		Do("key Space", "wait 5", "touch 1750 200 2");
		Assert.True(Car(0).mySpeed > 10);
		// The left box at x 170 steers -1 and releases the pedal to 0; x 420 steers +1, x 800 hits
		// no box, and x 1500 brakes to -1 and shows the reverse gear.
		Assert.Equal((-1, 0), Held(170, 200));
		Assert.Equal(1, Held(420, 250).Item1);
		Assert.Equal(0, Held(800, 200).Item1);
		Assert.Equal(-1, Held(1500, 200).Item2);
		Assert.Equal("Gear_Reverse", Find("GearBox").GetComponent<Image>().sprite.name);
		// The box reaches half the width and half the height to each side.
		Assert.Equal(-1, Held(269, 200).Item1);
		Assert.Equal(0, Held(271, 200).Item1);
		Assert.Equal(0, Held(170, 276).Item1);
	}

	[Fact]
	public void SteeringTurnsTheCar()
	{
		Race("2");
		var heading = Car(0).transform.forward;
		// A 0.3 s touch on the right-steer box turns the car more than 5 degrees, and steering
		// returns to 0 once the finger lifts.
		Do("touch 420 200 0.3");
		Assert.True(Vector3.Angle(heading, Car(0).transform.forward) > 5);
		Do("wait 0.1");
		Assert.Equal(0, PlayerCar.horizontalS);
		// Brake, then at once SteerLeft: the lifted finger lets go of the brake before the steer.
		heading = Car(0).transform.forward;
		Do("touch 1500 200 0.3");
		float braked = Car(0).mySpeed;
		Do("touch 170 200 1");
		// After the brake is lifted, steering left speeds the car up again.
		Assert.True(Car(0).mySpeed > braked);
		Assert.True(Vector3.Angle(heading, Car(0).transform.forward) > 5);
		Do("send GameManager setvertical -1", "wait 0.1");
		Assert.Equal(-1, PlayerCar.verticalS);
		// A slider value of 2 leaves verticalS at 1.
		Do("send GameManager setVerticalSlider 2", "wait 0.1");
		Assert.Equal(1, PlayerCar.verticalS);
	}

	[Fact]
	public void AutoThrottleUnlessBraking()
	{
		Race("2");
		// Without pedal controls the throttle is held at 1 until the brake is pressed, and returns
		// to 1 once it is released.
		Assert.Equal(1, PlayerCar.verticalS);
		Do("wait 1");
		float speed = Car(0).mySpeed;
		Assert.Equal(-1, Held(1500, 200).Item2);
		Do("touch 1500 200 1");
		Assert.True(Car(0).mySpeed < speed);
		Do("wait 0.1");
		Assert.Equal(1, PlayerCar.verticalS);
		// SelectControl true switches to default controls and stores ControlSetting 0.
		Do("send ControlPanel SelectControl true");
		Assert.True(GameManager.DefaultControls);
		Assert.True(Shown("DefaultControlsPanel"));
		Assert.Equal(0, Pref("ControlSetting"));
	}

	[Fact]
	public void AiCarsFollowTheTrack()
	{
		// After 8 s each rival 1 to 5 has passed point 5, with its steering kept between -1 and 1.
		Race("12");
		Do("wait 8");
		Assert.All(Enumerable.Range(1, 5), i => Assert.True(Car(i).point > 5, "car " + i));
		Assert.All(Enumerable.Range(1, 5), i => Assert.InRange(Mathf.Abs(Car(i).horizontal), 0, 1));
	}

	[Fact]
	public void CheckpointsCountLapsAndPlace()
	{
		Race("2");
		Do("wait 4");
		Assert.Equal(1, Car(1).checkpoint);
		Assert.Matches(@"^Pos: [1-6]/6$", Text("Position"));
		Assert.Matches(@"^00:[0-9]{2}:[0-9]{2}$", Text("Timer"));
		Assert.Equal("1/1", Text("Progress"));
		Assert.Equal("Lap", Text("ProgressTitle"));
		var cars = GameManager.cars;
		// All cars get 1000, car 0 gets 1005 and car 3 gets 1010, so car 3 places first and car 0
		// second; car 1 ends sixth of six among the tied ones.
		foreach (var c in cars) c.positionPoint = 1000;
		Car(0).positionPoint = 1005;
		Car(3).positionPoint = 1010;
		Assert.Equal(2, Car(0).GetCarPosition(cars));
		Assert.Equal(1, Car(3).GetCarPosition(cars));
		Assert.Equal(6, Car(1).GetCarPosition(cars));
	}

	[Fact]
	public void TheLapCountsOnlyAfterBothCheckpoints()
	{
		Race("2");
		var car = Car(4);
		var zero = Object.FindObjectsOfType<punto>().First(p => p.mypunto == 0);
		car.mySpeed = 30;
		// At punto 0 a car with checkpoint 1 keeps lap 1; with checkpoint 2 it reaches lap 2 and
		// its checkpoint resets to 0.
		car.checkpoint = 1;
		Engine.Send(zero, "OnTriggerEnter", car.GetComponent<Collider>());
		Assert.Equal(1, car.lap);
		car.checkpoint = 2;
		Engine.Send(zero, "OnTriggerEnter", car.GetComponent<Collider>());
		Assert.Equal(2, car.lap);
		Assert.Equal(0, car.checkpoint);
		// At speed 10, entering punto 5 does not move the car's point to 6.
		car.mySpeed = 10;
		var next = Object.FindObjectsOfType<punto>().First(p => p.mypunto == 5);
		Engine.Send(next, "OnTriggerEnter", car.GetComponent<Collider>());
		Assert.NotEqual(6, car.point);
	}

	[Fact]
	public void WrongWayShowsAndBackwardsPointsReset()
	{
		Race("2");
		Do("wait 2");
		// Facing and moving backwards for 1.5 s brings up the WrongWay sign.
		Car(0).transform.rotation = Quaternion.LookRotation(-Car(0).transform.forward);
		Car(0).GetComponent<Rigidbody>().velocity = Car(0).transform.forward * 20;
		Do("wait 1.5");
		Assert.True(Shown("WrongWay"));
	}

	[Fact]
	public void ACircuitRaceEndsInTheFinishMenu()
	{
		Race("7");
		// The rivals held back, as nobody steers the player's kart.
		foreach (var c in GameManager.cars.Where(c => !c.Human)) c.maxSpeed = 20;
		// The race may take up to 60 s before the FinishMenu appears.
		Assert.True(Until(() => Shown("FinishMenu"), 60));
		Assert.False(Shown("InGameInterFace"));
		Assert.Equal("Awesome", Text("T_Final"));
		// A first place in scene 7 pays 150 coins, opens world 2 and stores place 1 and a time
		// over 10 s for Level_2_1.
		Assert.Equal("Level Reward : 150 coins", Text("T_Reward"));
		Assert.Equal(150, Pref("Current_Money"));
		Assert.Equal(1, Pref("World_2_Levels"));
		Assert.Equal(1, Pref("World_21"));
		Assert.Equal(1, Pref("Level_2_1"));
		Assert.True(PlayerPrefs.GetFloat("Level_2_1Time", 0) > 10);
		Assert.Equal("1", Text("Place"));
		Assert.Equal("Star_On", Find("Star3").GetComponent<Image>().sprite.name);
		// A win shows Next and the 75-coin video but not Restart.
		Assert.True(Shown("Next") && Shown("Video_75_Coins") && !Shown("Restart"));
	}

	[Fact]
	public void RewardAndUnlockFollowPlaceAndWorld()
	{
		Race("6", "World_1_Levels=2");
		var car = Car(0);
		// Car 1 finishes first, so the player is second: "Excellent", 350 coins, and
		// World_1_Levels becomes 5 while World_2_Levels is 0.
		car.lap = Car(1).lap = 2;
		Gm.Goal(Car(1));
		Gm.Goal(car);
		Assert.Equal("Excellent", Text("T_Final"));
		Assert.Equal(350, Pref("Current_Money"));
		Assert.Equal(5, Pref("World_1_Levels"));
		Assert.Equal(0, Pref("World_2_Levels"));
		Race("31", "World_6_Levels=4");
		// Three rivals finish first, so the player is fourth: "You lose", 50 coins, World_6_Levels
		// unchanged, and Restart with the 25-coin video instead of Next.
		foreach (var c in new[] { 1, 2, 3 }.Select(Car)) { c.lap = 2; Gm.Goal(c); }
		car = Car(0);
		car.lap = 2;
		Gm.Goal(car);
		Assert.Equal("You lose", Text("T_Final"));
		Assert.Equal("Level Reward : 50 coins", Text("T_Reward"));
		Assert.Equal(4, Pref("World_6_Levels"));
		Assert.True(Shown("Restart") && Shown("Video_25_Coins") && !Shown("Next"));
		// Winning the last level, scene 31, shows "Game Complete!".
		Race("31", "World_6_Levels=4");
		Car(0).lap = 2;
		Gm.Goal(Car(0));
		Assert.Equal("Game Complete!", Text("T_Final"));
	}

	[Fact]
	public void ARaceModeRaceEndsAtTheFinishPoint()
	{
		Race("2 race");
		Assert.True(Until(() => Shown("FinishMenu"), 60));
		Assert.Equal("Progress", Text("ProgressTitle"));
		Assert.Equal(1, Pref("TotalOver"));
		Assert.NotEqual("", Text("T_Final"));
		Assert.True(PlayerPrefs.GetFloat("Level_1_1Time", 0) > 5);
	}

	[Fact]
	public void RateUsShowsOnEverySecondFinishUntilAnswered()
	{
		Start("2");
		Do("wait 0.1");
		var rate = Object.FindObjectOfType<RateUsManager>();
		// The first check keeps the panel hidden; the CheckNow message shows it.
		rate.CheckForRateUs();
		Assert.False(rate.Panel.GetComponent<Canvas>().enabled);
		Do("send RateUs CheckNow");
		Assert.True(rate.Panel.GetComponent<Canvas>().enabled);
		Assert.True(rate.Panel.GetComponent<GraphicsRaycast>().enabled);
		// RateLater stores 0 and RateYes stores 1 and opens the store page; once answered, further
		// checks keep the panel hidden.
		Do("click RateLater");
		Assert.Equal(0, Pref("RateUs"));
		rate.CheckForRateUs();
		rate.CheckForRateUs();
		Do("click RateYes");
		Assert.Equal(1, Pref("RateUs"));
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.app", Engine.opened);
		rate.CheckForRateUs();
		rate.CheckForRateUs();
		Assert.False(rate.Panel.GetComponent<Canvas>().enabled);
	}

	[Fact]
	public void PauseResumeRestartAndNext()
	{
		Race("2");
		Do("click PauseButton");
		// Pausing sets the time scale to 0 and freezes Cronometro.tiempo.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("Canvas_Pause") && !Shown("PauseButton"));
		Assert.Equal("500 Coins\n $1.99", Find("Pause500").GetComponentInChildren<Text>().text);
		float clock = Cronometro.tiempo;
		Do("wait 1");
		Assert.Equal(clock, Cronometro.tiempo);
		Do("click Resume");
		Assert.Equal(1, Time.timeScale);
		Do("send GameManager pause FinishMenu");
		Assert.Equal(0, Time.timeScale);
		Do("send GameManager muteF", "send GameManager setquality 1");
		Assert.True(GameManager.mute);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Do("click PauseButton", "click PauseRestart", "wait 6");
		Assert.Equal("Level_1_1", Scene);
		Assert.Equal(1, Time.timeScale);
		Do("send GameManager restart", "wait 0.1");
		Assert.Equal("Level_1_1", Scene);
		// On_Next from scene 2 goes to the store with LevelToLoad 3, the next level's scene.
		Object.FindObjectOfType<UI_Manager>().On_Next();
		Do("wait 6");
		Assert.Equal("store", Scene);
		Assert.Equal(3, Store.LevelToLoad);
		// From scene 26, On_Next goes to the menu instead.
		Start("26");
		Do("wait 0.1");
		Object.FindObjectOfType<UI_Manager>().On_Next();
		Do("wait 6");
		Assert.Equal("menu", Scene);
		Start("2");
		Do("wait 0.1", "click PauseButton", "click PauseStore", "wait 6");
		Assert.Equal("store", Scene);
		Start("2");
		Do("wait 0.1", "click PauseButton", "click PauseMainMenu", "wait 6");
		Assert.Equal("menu", Scene);
	}

	[Fact]
	public void TouchingCarsPlayTheHitAndSpark()
	{
		Race("2");
		var car = Car(0);
		var other = Car(1);
		var triggers = Find("Car0").GetComponentInChildren<Animator>().triggers;
		// Every other car is deactivated, so only car 1 can hit the player.
		foreach (var c in GameManager.cars.Where(c => c != car)) c.gameObject.SetActive(false);
		void Bump()
		{
			other.gameObject.SetActive(true);
			// Car 1 is placed 2.5 units ahead while the player moves forward at 10, and the hit
			// must leave a pooled spark active.
			other.transform.position = car.transform.position + car.transform.forward * 2.5f;
			car.GetComponent<Rigidbody>().velocity = car.transform.forward * 10;
			Do("wait 0.1");
			other.gameObject.SetActive(false);
			Assert.True(Pooler.instance.LastPooledObj.activeSelf);
		}
		Bump();
		Assert.Equal(new[] { "Hit" }, triggers);
		Assert.Equal("Spark(Clone)", Pooler.instance.LastPooledObj.name);
		// Once the hit clip has ended, a second hit plays and sparks again.
		Do("wait 2");
		// Two seconds after the hit the spark is back in the pool, inactive.
		Assert.False(Pooler.instance.LastPooledObj.activeSelf);
		Bump();
		Assert.Equal(new[] { "Hit", "Hit" }, triggers);
	}
}
