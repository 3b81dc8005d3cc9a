// The older level select (scene "levels"), and the track point recorder and editor helpers, added to a
// level by the start option "editor".
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

static partial class Scenes
{
	static void Levels()
	{
		MainCamera();
		Go("ComienzoDeNiveles").AddComponent<ComienzoDeNiveles>().numeroLevel1 = 2;
		var ui = Ui("LevelSelect", null, typeof(LevelSelect), typeof(sliderfix), typeof(IAPScript)).transform;
		var f = Functions(ui.gameObject);
		Btn("Career", ui, f.Career, "Career");
		Btn("TimeTrial", ui, f.TimeTrial, "Time trial");
		Btn("SingleRace", ui, f.singleRace, "Single race");
		Btn("MoreGames", ui, () => f.moreGames(""), "More games");
		// Starts empty so the first button, W1L1, needs nothing; after each button it holds that
		// button's level name, so every later button requires the one before it, e.g. W2L1
		// requires Level_1_5.
		string required = "";
		for (int w = 1; w <= 6; w++)
			for (int n = 1; n <= 5; n++)
			{
				var b = Btn("W" + w + "L" + n, ui, null, w + "-" + n);
				var lb = b.gameObject.AddComponent<LevelButton>();
				// Counts 1 to 30 across the worlds: world 2, level 3 gives 5 * 1 + 3 = 8.
				lb.numeroDeNivel = 5 * (w - 1) + n;
				lb.OpenLevel = "Level_" + w + "_" + n;
				lb.RequiredLevel = required;
				required = lb.OpenLevel;
				b.onClick.AddListener(lb.openLevel);
			}
		var code = Ui("UnlockAll", ui, typeof(InputField)).AddComponent<unlockall>();
		// The end-edit listener is what the player's "type" command fires after it sets the
		// field's text.
		code.GetComponent<InputField>().onEndEdit.AddListener(code.unlock);
		var back = Img("LoadingBack", ui);
		// Alpha 0 makes the backdrop invisible, and Show marks it "(transparent)".
		back.color = new Color(1, 1, 1, 0);
		Img("loadingbar", back.transform);
	}

	/// <summary>The older UI's functions, with the more-games addresses.</summary>
	static funcionesUI Functions(GameObject go)
	{
		var f = go.AddComponent<funcionesUI>();
		f.moregamesIOS = "https://example.com/more/ios";
		f.moregamesAndroid = "https://example.com/more/android";
		f.moregamesWEB = "https://example.com/more/web";
		return f;
	}

	static void EditorTools(int world, int number, GameManager gm)
	{
		Directory.CreateDirectory("Assets/Resources");
		// Must run after the level's cars exist: Find returns null when there is no Car0, and
		// AddComponent on null then throws. Level calls this after building its six cars.
		var car = GameObject.Find("Car0").AddComponent<pointcreate>();
		car.player = car.transform;
		car.createpoints = true;

		// A solid 100 by 10 by 100 box centred 5 below the origin, so its top face lies at y = 0.
		Box(Go("Terrain"), new Vector3(100, 10, 100), false, new Vector3(0, -5, 0));
		var point = Go("SplinePoint", null, typeof(Editor_SetSplineY));
		point.transform.position = new Vector3(0, 20, 0);

		var rails = Go("RailPlacer").AddComponent<RailPlacer>();
		rails.MakeStatic = true;
		// Rails is filled by reflection with a list of three empty children of the placer.
		Set(rails, "Rails", Enumerable.Range(0, 3).Select(i => Go("Rail" + i, rails.transform).transform).ToList());

		var walker = Go("Character", null, typeof(CharacterController), typeof(movimiento), typeof(GetTouchesFromDevice));
		walker.transform.position = new Vector3(0, 1, -20);
		var coin = Go("Coin", null, typeof(moneda));
		coin.transform.position = new Vector3(0, 1, -15);
		Box(coin, Vector3.one, true);
	}
}
