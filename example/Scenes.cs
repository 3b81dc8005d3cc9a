// The host's part of the scenes: the build list, and for each scene the objects its scripts reach, with
// their fields and button handlers filled as the scene files would. Art is blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host;

static partial class Scenes
{
	/// <summary>The start's option: "race" starts levels in race mode (a finish point) instead of circuit
	/// mode; "master" ticks the menu's MasterBuild; "reset" ticks the store's resetData; "tools" and
	/// "editor" add the track-building tools (and "tools" the older in-game controls) to a level.</summary>
	public static string Option;

	/// <summary>
	/// Build indices: boot 0, menu 1, the thirty levels 2 to 31, store 32; "loading" and "levels"
	/// are added with -1 rather than a build index.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene(0, "boot", Boot);
		Engine.AddScene(1, "menu", Menu);
		for (int w = 1; w <= 6; w++)
			for (int n = 1; n <= 5; n++)
			{
				// A for loop's variable is one variable for all iterations, so each lambda needs
				// its own copies; world 3, level 2 then registers index 1 + 10 + 2 = 13 as
				// Level_3_2.
				int world = w, level = n;
				Engine.AddScene(1 + 5 * (w - 1) + n, "Level_" + w + "_" + n, () => Level(world, level));
			}
		Engine.AddScene(32, "store", Store);
		Engine.AddScene(-1, "loading", Loading);
		Engine.AddScene(-1, "levels", Levels);

		// The more-games canvas is registered as a resource rather than built into any scene.
		Engine.AddResource("Canvas_MoreGames", MoreGamesCanvas());
		for (int w = 1; w <= 6; w++)
		{
			// Copy for the closure below, so each music prefab names its own world's clips.
			int world = w;
			Engine.AddResource("Music_World_" + w, Engine.Prefab("Music_World_" + w, go =>
			{
				go.AddComponent<AudioSource>();
				var music = go.AddComponent<BGMusicPlayer>();
				music.Intro = new AudioClip { name = "Intro_" + world, length = 4 };
				// Each world gets a 4-second intro and a 30-second loop.
				music.Loop = new AudioClip { name = "Loop_" + world, length = 30 };
			}));
		}
	}

	// ------------------------------------------------------------------ shared pieces

	static Camera MainCamera()
	{
		var go = Go("Camera", null, typeof(Camera));
		go.tag = "MainCamera";
		var ct = go.AddComponent<Colors_Textures>();
		// Twenty-two driver and ten kart textures; Tx makes new ones on each call, so every
		// scene's camera has its own set.
		ct.Tex_Player = Enumerable.Range(0, 22).Select(i => (Texture)Tx("Driver_" + i)).ToList();
		ct.Col_ATV = Enumerable.Range(0, 10).Select(i => (Texture)Tx("Kart_" + i)).ToList();
		return go.GetComponent<Camera>();
	}

	/// <summary>The boot scene's one lasting object (DontDestroy_OnLOad): the Loading_Manager with its
	/// screens, and the ad and purchase services that point at it or keep one instance. No other scene
	/// builds it; a start in another scene makes it first, as the boot scene would have left it.</summary>
	public static void Lasting()
	{
		// The root is a UI element carrying the click sound and the lasting marker component; the
		// manager is added next, and its screens hang under the root.
		var go = Ui("Loading_Manager", null, typeof(AudioSource), typeof(DontDestroy_OnLOad));
		go.GetComponent<AudioSource>().clip = new AudioClip { name = "Click", length = 0.2f };
		var lm = go.AddComponent<Loading_Manager>();
		lm.Loading_Screen = Ui("Loading_Screen", go.transform);
		// FillBar, StatusText and RateGamePanel are set by reflection; the screens themselves are
		// plain fields.
		Set(lm, "FillBar", Img("FillBar", lm.Loading_Screen.transform));
		Set(lm, "StatusText", Label("Status", lm.Loading_Screen.transform));
		// The black screen starts hidden, while the loading and button screens start active.
		lm.Black_Screen = Hidden(Img("Black_Screen", go.transform).gameObject);
		lm.Button_Screen = Ui("Button_Screen", go.transform);
		// The rate panel starts hidden, and its two buttons call the manager directly.
		var rate = Hidden(Ui("RateGamePanel", go.transform));
		Btn("RateGame", rate.transform, lm.RateGame, "Rate");
		Btn("CloseRateGame", rate.transform, lm.CloseRateGame, "Close");
		Set(lm, "RateGamePanel", rate);

		// The ad, rewarded-ad and purchase components sit together on one child of the lasting
		// root, with logging switched on for the ad component.
		var services = Go("Services", go.transform);
		var ad = services.AddComponent<Ad>();
		ad.LM = lm;
		ad.T = Label("AdLog", services.transform);
		ad.EnableLogs = true;
		services.AddComponent<Ad_Rewarded>();
		services.AddComponent<Unity_IAP>();
	}

	static GameObject MoreGamesCanvas() => Engine.Prefab("Canvas_MoreGames", go =>
	{
		var canvas = go.AddComponent<Canvas>();
		var raycaster = go.AddComponent<GraphicRaycaster>();
		// Canvas and raycaster both start off, so Show lists nothing under it and Click finds none
		// of its buttons until the canvas is enabled.
		canvas.enabled = raycaster.enabled = false;
		var mgm = go.AddComponent<MoreGames_Manager>();
		mgm.Canvas_MoreGames = canvas;
		mgm.RaycastMG = raycaster;
		mgm.Img_Icons = new List<RawImage>();
		mgm.T_GameNames = new List<Text>();
		mgm.T_GameDesc = new List<Text>();
		mgm.GameStrip = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			// Copy of i for the closure: strip 2's "Get" button calls OnGameClick(2).
			int index = i;
			// Each strip starts hidden and owns one icon, name, description and button, so the
			// four lists stay index-aligned.
			var strip = Hidden(Ui("Game" + i, go.transform));
			mgm.GameStrip.Add(strip);
			mgm.Img_Icons.Add(Ui("Icon" + i, strip.transform, typeof(RawImage)).GetComponent<RawImage>());
			mgm.T_GameNames.Add(Label("Name" + i, strip.transform));
			mgm.T_GameDesc.Add(Label("Description" + i, strip.transform));
			Btn("PlayGame" + i, strip.transform, () => mgm.OnGameClick(index), "Get");
		}
		Btn("CloseMoreGames", go.transform, mgm.On_MoreGames_Close, "Close");
	});

	static void MoreGamesData()
	{
		// MaxCapacity 4, the same number as the canvas's strips.
		Go("MoreGames_Data").AddComponent<MoreGames_Data>().MaxCapacity = 4;
	}

	// ------------------------------------------------------------------ 0: boot

	static void Boot()
	{
		MainCamera().gameObject.AddComponent<GUILayer>().enabled = false;
		// The boot scene builds the lasting object itself; Player.Boot passes no Lasting for scene
		// 0, so it is made once.
		Lasting();
		var version = Go("VersionCheck").AddComponent<changeScene>();
		version.UpdateGamePanel = Ui("UpdateGamePanel", null);
		Label("UpdateText", version.UpdateGamePanel.transform, "A new version is available");
		Btn("GoToStore", version.UpdateGamePanel.transform, version.GoToStore, "Update");
		Btn("ClosePopup", version.UpdateGamePanel.transform, version.ClosePopup, "Later");
		var cookie = Go("CookieText", null, typeof(GUIText));
		// GUIText places by x and y as fractions of the screen, so this puts the text near the
		// top-left corner.
		cookie.transform.position = new Vector3(0.05f, 0.95f, 0);
		Go("CookieTitle", cookie.transform, typeof(GUIText));
		var popup = cookie.AddComponent<cookiePopup>();
		popup.OneTimeOnly = true;
		popup.buttonTexture = Tx("AcceptButton");
		popup.background = Go("CookieBackground", null, typeof(GUITexture)).GetComponent<GUITexture>();
		Go("AnalyticsScreen").AddComponent<AnalyticsScreen>();
	}

	// ------------------------------------------------------------------ 1: main menu

	static void Menu()
	{
		MainCamera();
		var mm = Go("MainMenu").AddComponent<MainMenu>();
		// The assignment stores the panel in MainMenu and yields it for its transform; the other
		// panels below use the same form.
		var main = (mm.Panel_Main_Menu = Ui("Panel_Main_Menu", null)).transform;
		Btn("Play", main, mm.On_Play, "Play");
		Btn("DirectPlay", main, mm.OnClick_DirectPlay, "Race");
		Btn("StoreButton", main, mm.On_Store, "Store");
		Btn("Twitter", main, mm.Twitter, "Twitter");
		Btn("Facebook", main, mm.Facebook, "Facebook");
		Btn("Instagram", main, mm.Instagram, "Instagram");
		Btn("Youtube", main, mm.Youtube, "Youtube");
		Btn("Exit", main, mm.On_Exit, "Exit");
		Btn("ResetData", main, mm.ResetData, "Reset");
		Btn("Coins500", main, mm.OnClick_500_Coins, "500 Coins");
		Btn("Coins1000", main, mm.OnClick_1000_Coins, "1000 Coins");
		mm.ButtonUnlockAll = Btn("SpecialDeal", main, mm.OnClick_SpecialDeal, "Unlock All").gameObject;
		var money = Label("Money", main);
		money.gameObject.AddComponent<ShowMoney>().T = money;

		var select = (mm.Panel_Level_Selection = Ui("Panel_Level_Selection", null)).transform;
		Btn("Back", select, mm.On_Back, "Back");
		Btn("NextButton", select, mm.NextButton, ">");
		Btn("PreviousButton", select, mm.PreviousButton, "<");
		mm.LevelSlider = Ui("LevelSlider", select);
		mm.LevelOn = Ui("LevelOn", select).transform;
		mm.Pos = new Transform[6];
		mm.YellowStar = Sp("YellowStar");
		mm.SilverStar = Sp("SilverStar");
		for (int w = 1; w <= 6; w++)
		{
			var holder = Ui("World" + w, mm.LevelSlider.transform).transform;
			// World holders sit 800 apart on x inside the slider, and the Pos marks at the
			// opposite offsets: world 3's holder at 1600, Pos3 at -1600.
			holder.localPosition = new Vector3(800 * (w - 1), 0, 0);
			// Level1Holder to Level6Holder are set by reflection.
			Set(mm, "Level" + w + "Holder", holder);
			var row = Ui("Levels", holder).transform;
			for (int n = 1; n <= 5; n++)
			{
				// Matches the level's build index from Register: world 1, level 1 gives 2, and
				// world 6, level 5 gives 31.
				int index = 1 + 5 * (w - 1) + n;
				var stars = Ui("Stars", Btn("W" + w + "L" + n, row, () => mm.OnClick_Levels(index), w + "-" + n).transform).transform;
				// Every level button starts with three silver stars.
				for (int s = 1; s <= 3; s++) Img("Star" + s, stars, mm.SilverStar);
			}
			// One dot per world under LevelOn, each with the DotOn sprite.
			Img("On", Ui("Dot" + w, mm.LevelOn).transform, Sp("DotOn"));
			(mm.Pos[w - 1] = Ui("Pos" + w, select).transform).localPosition = new Vector3(-800 * (w - 1), 0, 0);
		}
		mm.Level6Lock = Ui("Level6Lock", select);
		// The world-6 purchase button sits inside Level6Lock.
		Btn("PurchaseLevel6", mm.Level6Lock.transform, mm.PurchaseLevel6, "Unlock World 6");

		var controls = (mm.ControlsPanel = Ui("ControlsPanel", null)).transform;
		Btn("ButtonControls", controls, () => mm.SelectControl(true), "Buttons");
		Btn("SteerControls", controls, () => mm.SelectControl(false), "Auto throttle");

		var am = Go("Audio_Manager").AddComponent<Audio_Manager>();
		am.Audio_ON = Sp("Audio_ON");
		am.Audio_OFF = Sp("Audio_OFF");
		// The sound button has no label; its Image goes to the audio manager, along with the on
		// and off sprites.
		am.Image_Button = Btn("Sound", main, am.Switch_Audio_Status).GetComponent<Image>();
		var erase = Go("EraseData").AddComponent<EraseData>();
		Btn("Erase", main, erase.erasedata, "Erase data");
		// MasterBuild is ticked only by the start option "master".
		Go("MasterBuild").AddComponent<MasterBuild>().isMasterBuild = Option == "master";
		Go("AnalyticsScreen").AddComponent<AnalyticsScreen>();

		var daily = Go("DailyRewardManager").AddComponent<DailyRewardManager>();
		var dailyButton = Btn("DailyReward", main, daily.ShowPopup, "Daily reward");
		daily.CG = dailyButton.gameObject.AddComponent<CanvasGroup>();
		daily.Timer = Ui("Timer", dailyButton.transform);
		daily.T1 = Label("TimeLeft", daily.Timer.transform);
		// The popup starts hidden, and each of its five day buttons is given the manager.
		var popup = (daily.DailyRewardPoup = Hidden(Ui("DailyRewardPopup", null))).transform;
		daily.RewardButtons = new List<DailyRewardButton>();
		for (int d = 1; d <= 5; d++)
		{
			var day = Ui("Day" + d, popup, typeof(CanvasGroup)).AddComponent<DailyRewardButton>();
			day.CG = day.GetComponent<CanvasGroup>();
			day.DRM = daily;
			// Only the fifth day is flagged.
			day.is5thDay = d == 5;
			day.T_Day = Label("DayText" + d, day.transform);
			day.TReward = Label("DayReward" + d, day.transform);
			day.TCollected = Label("DayState" + d, day.transform);
			daily.RewardButtons.Add(day);
		}
		Btn("CollectReward", popup, () => daily.CollectDailyReward(false), "Collect");
		// The double-reward button also gets the shine.
		Shine(Btn("Video_DoubleReward", popup, daily.OnClick_DoubleRewards, "Double it"));

		var offer = Ui("Canvas_C", null).AddComponent<LimitedOfferTimer>();
		// Canvas_C is the offer object itself.
		offer.Canvas_C = offer.gameObject;
		offer.OfferNumber = 1;
		offer.T1 = Label("OfferTimeLeft", offer.transform);
		Go("LocalNotificationManager").AddComponent<LocalNotificationManager>();

		var promo = Ui("CrossPromo", null, typeof(CanvasGroup));
		Ui("PromoImage", promo.transform, typeof(RawImage));
		// CrossPromo is added to the promo object inside the call, before the button's handler is
		// taken from it.
		Btn("PromoButton", promo.transform, promo.AddComponent<CrossPromo>().goPromoGame, "Play it");
	}

	// ------------------------------------------------------------------ 2-31: levels

	static void Level(int world, int number)
	{
		MainCamera();
		var sun = Go("Sun").transform;
		sun.rotation = Quaternion.Euler(50, -30, 0);
		MoreGamesData();
		Go("AnalyticsScreen").AddComponent<AnalyticsScreen>();

		var gmObject = Go("GameManager");
		var gm = gmObject.AddComponent<GameManager>();
		var um = gmObject.AddComponent<UI_Manager>();
		gm.LevelNumber = number;
		// World 1 to 6 becomes environment value 0 to 5.
		gm.envType = (GameManager.EnvironmentType)(world - 1);
		// Race mode only with the start option "race"; otherwise circuit.
		gm.ModoDeJuego = Option == "race" ? GameManager.levelMode.race : GameManager.levelMode.circuit;
		gm.laps = 1;
		gm.startPoint = 1;
		gm.finishPoint = 10;
		gm.sun = sun;
		// A prefab of a 40 by 10 by 40 trigger with punto, given to the manager.
		gm.puntoT = Engine.Prefab("puntoT", p =>
		{
			Box(p, new Vector3(40, 10, 40), true);
			p.AddComponent<punto>();
		}).transform;
		gm.meta = Go("meta");
		// The finish object starts 1000 units below the origin, far from the track.
		gm.meta.transform.position = new Vector3(0, -1000, 0);
		// A trigger 80 wide and 6 deep, centred 8 ahead of the object's origin along its forward
		// axis.
		Box(gm.meta, new Vector3(80, 10, 6), true, new Vector3(0, 0, 8));
		gm.meta.AddComponent<Goal>();

		// The track: points from the level's file (worlds 1-2) or the spline's children (3-6), and a
		// road segment under each stretch, its top where the karts sit.
		var points = new List<Vector3>();
		// Worlds 1 and 2 read points from a text resource, one "x,y,z" per line; any line without
		// exactly three comma fields, such as a blank last line, is skipped.
		if (world <= 2)
			foreach (var line in ((TextAsset)Resources.Load("Level_" + world + "_" + number + "_Puntos")).text.Split('\n'))
			{
				var c = line.Split(',');
				// float.Parse here gives no culture and so uses the current one.
				if (c.Length == 3) points.Add(new Vector3(float.Parse(c[0]), float.Parse(c[1]), float.Parse(c[2])));
			}
		else
		{
			var spline = Go("splineMesh").transform;
			// The radius grows 10 per level and points sit about 24 apart: level 1 gives radius
			// 150 and ceil(942.5 / 24) = 40 points, level 5 gives radius 190 and 50 points.
			float radius = 140 + 10 * number;
			int count = Mathf.CeilToInt(2 * Mathf.PI * radius / 24);
			for (int k = 0; k < count; k++)
			{
				float a = k * 2 * Mathf.PI / count;
				points.Add(new Vector3(radius * Mathf.Cos(a), 0, radius * Mathf.Sin(a)));
				// Each point is also a child of splineMesh at the same position.
				Go("Point" + k, spline).transform.position = points[k];
			}
		}
		for (int i = 0; i < points.Count; i++)
		{
			// The modulo joins the last point back to the first, so the road is a closed loop with
			// one segment per point.
			Vector3 from = points[i], to = points[(i + 1) % points.Count];
			var road = Go("Road");
			road.tag = "Road";
			road.transform.position = (from + to) * 0.5f;
			// LookAt turns the segment's z axis toward the next point, so the box's length runs
			// along the stretch.
			road.transform.LookAt(to);
			// 30 wide and 4 high, and 3 longer than the stretch at each end so neighbours overlap;
			// the -2 centre makes the box run from 4 below the segment's centre up to level with
			// it.
			Box(road, new Vector3(30, 4, Vector3.Distance(from, to) + 6), true, new Vector3(0, -2, 0));
		}

		var cars = Go("_Cars").transform;
		for (int i = 0; i < 6; i++) Car(i, cars, gm);

		var ui = (gm.InGameInterFace = Ui("InGameInterFace", null)).transform;
		// The countdown image starts on the 3 sprite.
		var countdown = Img("Countdown", ui, Sp("Count_3")).gameObject.AddComponent<cuenta>();
		countdown.n_3 = Sp("Count_3");
		countdown.n_2 = Sp("Count_2");
		countdown.n_1 = Sp("Count_1");
		countdown.go = Sp("Count_Go");
		Label("Timer", ui).gameObject.AddComponent<Cronometro>();
		Label("Position", ui).gameObject.AddComponent<Posicion>();
		var progress = Label("Progress", ui).gameObject.AddComponent<porciento>();
		progress.textoTitulo = Label("ProgressTitle", ui);
		gm.WrongWayText = Label("WrongWay", ui, "Wrong Way").gameObject;
		um.PauseButton = Btn("PauseButton", ui, um.On_Pause, "Pause").gameObject;

		var pad = (gm.DefaultControlsPanel = Ui("DefaultControlsPanel", ui)).transform;
		// Pedal centres on the 1920x1080 layout: forward at 1750 and back at 1500, left at 170 and
		// right at 420, all at height 200.
		var forward = Pedal("Forward", pad, 1750, 200);
		var back = Pedal("Back", pad, 1500, 200);
		var left = Pedal("Left", pad, 170, 200);
		var right = Pedal("Right", pad, 420, 200);
		// Each pedal is paired with its opposite through Dependant.
		forward.Dependant = back; back.Dependant = forward;
		left.Dependant = right; right.Dependant = left;
		// The gearbox image and its three sprites are set by reflection; the image starts on
		// Neutral.
		var gear = pad.gameObject.AddComponent<BrokenControllsSpriteUpdate>();
		Set(gear, "Drive", Sp("Gear_Drive"));
		Set(gear, "Neutral", Sp("Gear_Neutral"));
		Set(gear, "Reverse", Sp("Gear_Reverse"));
		Set(gear, "GearBox", Img("GearBox", pad, Sp("Gear_Neutral")));
		// The auto-throttle scheme's steering and brake, in the pedals' places, held by touch.
		Hold("SteerLeft", ui, 170, () => gm.sethorizontal(-1), () => gm.sethorizontal(0));
		// The steer and brake pads share the x of Left, Right and Back; each sets its axis on
		// press and puts it back to 0 on release.
		Hold("SteerRight", ui, 420, () => gm.sethorizontal(1), () => gm.sethorizontal(0));
		Hold("Brake", ui, 1500, () => gm.setvertical(-1), () => gm.setvertical(0));

		var popup = Ui("ControlPanel", null).AddComponent<ControlPopUp>();
		Btn("ButtonControls", popup.transform, () => popup.SelectControl(true), "Buttons");
		Btn("SteerControls", popup.transform, () => popup.SelectControl(false), "Auto throttle");

		var pause = Ui("Canvas_Pause", null).AddComponent<MenuPause>();
		// UI_Manager holds the pause canvas; its main-menu button calls UI_Manager, and the others
		// call MenuPause.
		um.Canvas_Pause = pause.gameObject;
		Btn("Resume", pause.transform, pause.On_Resume, "Resume");
		Btn("PauseStore", pause.transform, pause.On_Store, "Store");
		Btn("PauseControls", pause.transform, pause.On_Controls, "Controls");
		Btn("PauseRestart", pause.transform, pause.On_Restart, "Restart");
		Btn("PauseMainMenu", pause.transform, um.On_Main_Menu, "Menu");
		Btn("Pause500", pause.transform, pause.OnClick_500_Coins, "500");
		Btn("Pause1000", pause.transform, pause.OnClick_1000_Coins, "1000");
		pause.ButtonUnlockAll = Btn("PauseUnlockAll", pause.transform, pause.OnClick_SpecialDeal, "Unlock").gameObject;

		var finish = Ui("FinishMenu", null).AddComponent<FinalMenuScript>();
		var ft = finish.transform;
		finish.T_Final = Label("T_Final", ft);
		finish.T_Reward = Label("T_Reward", ft);
		finish.T_Total = Label("T_Total", ft);
		finish.ButtonNext = Btn("Next", ft, finish.OnClick_Next, "Next").gameObject;
		finish.ButtonRestart = Btn("Restart", ft, finish.OnClick_Restart, "Restart").gameObject;
		// Shine returns the button's object, which the finish menu keeps.
		finish.Button25 = Shine(Btn("Video_25_Coins", ft, finish.OnClick_25_Coins, "+25"));
		finish.Button75 = Shine(Btn("Video_75_Coins", ft, finish.OnClick_75_Coins, "+75"));
		Btn("FinishStore", ft, finish.OnClick_Store, "Store");
		Btn("FinishMainMenu", ft, um.On_Main_Menu, "Menu");
		var offers = Ui("Offers", ft).transform;
		Btn("Offer500", offers, finish.OnClick_500_Coins, "500");
		Btn("Offer1000", offers, finish.OnClick_1000_Coins, "1000");
		finish.ButtonUnlockAll = Btn("OfferUnlockAll", offers, finish.OnClick_SpecialDeal, "Unlock").gameObject;
		var stars = Ui("Stars", ft).AddComponent<UpdateStars>();
		stars.ActiveSprite = Sp("Star_On");
		stars.InactiveSprite = Sp("Star_Off");
		Label("Place", stars.transform);
		var starImages = Ui("StarImages", stars.transform).transform;
		// The three stars start with the inactive sprite.
		for (int s = 1; s <= 3; s++) Img("Star" + s, starImages, stars.InactiveSprite);

		var rate = Go("RateUs").AddComponent<RateUsManager>();
		rate.gameObject.AddComponent<RateUs_Check>();
		rate.Panel = Ui("RateUsPanel", null, typeof(Canvas), typeof(GraphicRaycaster));
		// The panel's canvas and its GraphicsRaycast start off, so it is hidden and cannot be
		// clicked until they are switched on.
		rate.Panel.GetComponent<Canvas>().enabled = false;
		rate.Panel.AddComponent<GraphicsRaycast>().enabled = false;
		Btn("RateYes", rate.Panel.transform, rate.OnRateUs_Yes, "Yes");
		Btn("RateNo", rate.Panel.transform, rate.OnRateUs_No, "No");
		Btn("RateLater", rate.Panel.transform, rate.OnRateUs_Later, "Later");

		// These run after the cars exist, because the editor tools look up Car0.
		if (Option == "tools") Tools(world, number, gm);
		if (Option == "editor") EditorTools(world, number, gm);

		var pooler = Go("Pooler").AddComponent<Pooler>();
		// The pool's one prefab is a spark whose auto-destruct only deactivates it.
		Set(pooler, "ObjectsToPool", new[] { Engine.Prefab("Spark", spark =>
		{
			spark.AddComponent<ParticleSystem>();
			spark.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		}) });
	}

	/// <summary>The shine sweeping over a video button, between two marks inside it.</summary>
	static GameObject Shine(Button button)
	{
		var shine = button.gameObject.AddComponent<ShineScript>();
		// Two marks bound the sweep: ShineLeft stays at local x 0, and ShineRight is moved to 100.
		shine.PosLeft = (RectTransform)Ui("ShineLeft", button.transform).transform;
		shine.PosRight = (RectTransform)Ui("ShineRight", button.transform).transform;
		shine.PosRight.localPosition = new Vector3(100, 0, 0);
		shine.ImShine = (RectTransform)Img("Shine", button.transform, Sp("Shine")).transform;
		return button.gameObject;
	}

	/// <summary>A pedal's box at X,Y on the 1920x1080 layout, with SPRITE.</summary>
	static GameObject Pad(string name, Transform parent, float x, float y, Sprite sprite = null)
	{
		var go = Img(name, parent, sprite).gameObject;
		var rect = (RectTransform)go.transform;
		rect.anchoredPosition = new Vector2(x, y);
		// Every pad is 200 by 150 at the given anchored position; the anchors stay as created.
		rect.sizeDelta = new Vector2(200, 150);
		return go;
	}

	static ButtonScript Pedal(string tag, Transform parent, float x, float y)
	{
		var go = Pad(tag + "Pedal", parent, x, y);
		// The tag is the pedal's name: Forward, Back, Left or Right.
		go.tag = tag;
		var bs = go.AddComponent<ButtonScript>();
		// The same reference resolution as the pad coordinates.
		bs.ReferenceResolution = new Vector2(1920, 1080);
		return bs;
	}

	/// <summary>A control held by touch, as the scene's event trigger gives it: DOWN as a finger goes down
	/// on it, UP as the finger is lifted.</summary>
	static void Hold(string name, Transform parent, float x, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
	{
		var trigger = Pad(name, parent, x, 200, Sp(name)).AddComponent<EventTrigger>();
		// Two entries, press then release, each a new entry with one listener.
		foreach (var (id, call) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
		{
			var entry = new EventTrigger.Entry { eventID = id };
			entry.callback.AddListener(call);
			trigger.triggers.Add(entry);
		}
	}

	static void Car(int i, Transform cars, GameManager gm)
	{
		var car = Go("Car" + i, cars);
		car.tag = "Player";
		// Two abreast and 5 apart in rows: car 0 at (-3, 0, 0), car 1 at (3, 0, 0), car 2 at (-3,
		// 0, -5), car 5 at (3, 0, -10).
		car.transform.localPosition = new Vector3(i % 2 == 0 ? -3 : 3, 0, -5 * (i / 2));
		car.AddComponent<Rigidbody>().angularDrag = 20;
		// A solid 2 by 1 by 3 box raised 0.5, so its bottom is at the car's origin.
		Box(car, new Vector3(2, 1, 3), false, new Vector3(0, 0.5f, 0));
		car.AddComponent<AudioSource>().clip = new AudioClip { name = "Engine" };
		var skin = car.AddComponent<MySkin>();
		skin.rATV = Renderer<MeshRenderer>("Body", car.transform);
		var wheels = new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }.Select(n =>
		{
			var r = Renderer<MeshRenderer>(n, car.transform);
			var g = r.gameObject.AddComponent<Gomas>();
			// True for WheelFL and WheelFR only, since the rear names hold no F.
			g.frente = n.Contains("F");
			return r;
		}).ToArray();
		skin.FLWheel = wheels[0]; skin.BRWheel = wheels[1]; skin.RLWheel = wheels[2]; skin.BLWheel = wheels[3];
		var driver = Go("Driver", car.transform, typeof(Animator), typeof(AudioSource));
		driver.AddComponent<PlayerAnimController>();
		// Four clips keyed by name, each 1 second long with the end event FinishedAnim.
		driver.GetComponent<Animator>().clips = new[] { "Hit", "HitLeft", "HitRight", "Landed" }
			.ToDictionary(t => t, t => new AnimationClip { name = t, length = 1, endEvent = "FinishedAnim" });
		skin.rPlayer = Renderer<SkinnedMeshRenderer>("DriverBody", driver.transform);
		var pc = car.AddComponent<PlayerCar>();
		// Only Car0 is the human's; all six get the same manager.
		pc.Human = i == 0;
		pc.GM = gm;
		pc.frontLeftWheel = wheels[0].transform;
		pc.frontRightWheel = wheels[1].transform;
		pc.rearLeftWheel = wheels[2].transform;
		pc.rearRightWheel = wheels[3].transform;
	}

	// ------------------------------------------------------------------ 32: store

	static void Store()
	{
		var cam = MainCamera();
		// global:: picks the Store type, because inside Scenes the name Store alone is this
		// method.
		var store = cam.gameObject.AddComponent<global::Store>();
		MoreGamesData();
		Go("AnalyticsScreen").AddComponent<AnalyticsScreen>();
		var ui = Ui("StoreUI", null).transform;
		store.rATV = Renderer<MeshRenderer>("KartPreview", null);
		store.rPlayer = Renderer<SkinnedMeshRenderer>("DriverPreview", null);
		store.PriceATV = 1000;
		store.PricePlayer = 500;
		// The store's resetData is ticked only by the start option "reset".
		store.resetData = Option == "reset";
		Btn("NextKart", ui, store.OnNext_ATV, ">");
		Btn("PreviousKart", ui, store.OnPrevious_ATV, "<");
		Btn("NextDriver", ui, store.OnNext_Player, ">");
		Btn("PreviousDriver", ui, store.OnPrevious_Player, "<");
		store.ButtonBuyATV = Btn("BuyKart", ui, store.SelectOrPurchaseATV, "Buy").gameObject;
		// Buy and Select for a kart share one handler, as do the driver pair below.
		store.ButtonSelectATV = Btn("SelectKart", ui, store.SelectOrPurchaseATV, "Select").gameObject;
		store.ButtonBuyPlayer = Btn("BuyDriver", ui, store.SelectOrPurchasePlayer, "Buy").gameObject;
		store.ButtonSelectPlayer = Btn("SelectDriver", ui, store.SelectOrPurchasePlayer, "Select").gameObject;
		store.ExclusiveATV = Btn("ExclusiveKart", ui, store.GetExclusive, "Exclusive pack").gameObject;
		// Both exclusive buttons call the same handler.
		store.ExclusivePlayer = Btn("ExclusiveDriver", ui, store.GetExclusive, "Exclusive pack").gameObject;
		store.T_PriceATV = Label("KartPrice", ui);
		store.T_PricePlayer = Label("DriverPrice", ui);
		store.T_Money = Label("StoreMoney", ui);
		store.Prompt = Ui("Prompt", ui);
		Label("PromptText", store.Prompt.transform, "Not enough coins");
		store.SuperPackButton = Btn("SuperPack", ui, store.GetSuperPack, "Super pack").gameObject;
		store.NoAdsButton = Btn("NoAds", ui, store.NoAds, "No ads").gameObject;
		store.ButtonUnlockAll = Btn("UnlockAll", ui, store.IAP_UnlockAll, "Unlock all").gameObject;
		Btn("Get500Coins", ui, store.Get500Coins, "500 coins");
		Btn("Get1000Coins", ui, store.Get1000Coins, "1000 coins");
		Btn("Add250", ui, store.Add_250_Extra_Coins, "+250");
		store.ButtonPlay = Btn("PlayButton", ui, store.On_MainMenu, "Play").gameObject;
		store.ButtonRace = Btn("RaceButton", ui, store.GoToLevel, "Race").gameObject;
		Btn("MoreGames", ui, store.MoreGamesClick, "More games");
		var coins = Label("Coins", ui);
		coins.gameObject.AddComponent<ShowMoney>().T = coins;

		var video = Go("Video_Ad_Store").AddComponent<Video_Ad_Store>();
		var videoButton = Btn("VideoForCoins", ui, video.Show_Ad_For_Money, "Watch for 25 coins");
		video.CG = videoButton.gameObject.AddComponent<CanvasGroup>();
		// The reward panel starts active and holds the OK button.
		video.panel_reward_ok = Ui("RewardPanel", ui);
		Btn("RewardOK", video.panel_reward_ok.transform, video.On_Reward_OK, "OK");
	}

	// ------------------------------------------------------------------ loading (older level select)

	static void Loading()
	{
		MainCamera();
		// The loading scene's script gets the bar image's object.
		Go("Loading").AddComponent<loading>().barraloading = Img("barraloading", Ui("LoadingBar", null).transform).gameObject;
	}
}
