// The image-made track, mesh helpers, camera effects, small components and the older in-game controls,
// added to a level by the start option "tools".
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host;

static partial class Scenes
{
	static void Tools(int world, int number, GameManager gm)
	{
		// The image-made track, away from the race's loop: a level image with a gentle gradient (red
		// bends, green lifts), a road piece modelled z-up (as imported) whose sign is its second
		// sub-mesh, and a trigger piece named Cube.
		var image = new Texture2D(2048, 4) { name = "LevelImage" };
		for (int x = 0; x < 2048; x++)
			for (int y = 0; y < 4; y++) image.SetPixel(x, y, new Color(0.45f + 0.1f * x / 2048, 0.4f + 0.2f * x / 2048, 0.5f));
		var chrome = Mat("Chrome");
		var model = Model(Row(0, 30, 5, 0, 8).Concat(Row(50, 20, 2, 6, 10)).ToArray(), Strip(0, 4), Strip(10, 1));
		var road = Engine.Prefab("Road", p =>
		{
			p.transform.localRotation = Quaternion.Euler(-90, 0, 0);
			Piece(p, MeshCreationHelper.CreateMesh(model, 0), Mat("Road"));
			Piece(Go("Sign", p.transform), MeshCreationHelper.CreateMesh(model, 1), chrome);
			p.AddComponent<distort>();
		});
		var cube = Engine.Prefab("Cube", p =>
		{
			var box = Row(0, 60, 3, 0, 8).Concat(Row(0, 60, 3, 4, 8)).Select(v => new Vector3(v.x, v.z, v.y));
			Piece(p, Model(box.ToArray(), Strip(0, 2).Concat(Strip(6, 2)).Reverse().ToArray()), Mat("Water"));
			p.AddComponent<distort2>();
		});
		var level = Go("World").AddComponent<createlevel>();
		level.transform.position = new Vector3(300, 0, 0);
		level.levelImagen = image;
		level.piezas = new[] { road, cube };
		level.piezasDelNivel = "1\n2\n0\n1";
		level.shadowColor = new Color(0.4f, 0.4f, 0.5f, 1);
		level.shadowColorTransparencia = new Color(0.7f, 0.7f, 0.8f, 1);

		// Meshes coloured, turned, held and animated.
		var quad = Model(Row(-1, 2, 2, 0, 1).ToArray(), Strip(0, 1));
		var crowd = Piece(Go("Crowd", null, typeof(Animation)), quad, null);
		crowd.GetComponent<Animation>().states["Default Take"] = new AnimationState();
		crowd.AddComponent<AnimacionSpeed>();
		Go("Fan", crowd.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMesh = quad;
		crowd.AddComponent<colorRandom>();
		Piece(Go("Flag"), quad, null).AddComponent<colorSet>().color = 200;
		Piece(Go("Coin"), quad, null).AddComponent<Obj_Rotate>().speed = 90;

		// The camera: reflections into the sign's material, and an edge effect in each quality group.
		var cam = GameObject.Find("Camera");
		Piece(Go("Skybox", cam.transform), quad, null).AddComponent<skyboxCUBO>();
		var fx = new[] { 0.3f, 0.2f, 0.1f }.Select(t =>
		{
			var e = cam.AddComponent<EdgeDetectEffect>();
			e.threshold = t;
			e.shader = new Shader { name = "EdgeDetect" };
			return (MonoBehaviour)e;
		}).ToArray();
		var reflect = cam.AddComponent<camara>();
		reflect.reflexion = true;
		reflect.materialesConReflexion = new[] { chrome };
		reflect.efectosHI = new[] { fx[0] };
		reflect.efectosMID = new[] { fx[1] };
		reflect.efectosLOW = new[] { fx[2] };

		// Particles that end themselves, and ones restarted a frame after they are enabled.
		var effects = Go("Effects").AddComponent<CFX_AutodestructWhenNoChildren>().transform;
		Go("Explosion", effects, typeof(ParticleSystem)).AddComponent<CFX_AutoDestructShuriken>();
		var sparkles = Go("Sparkles", null, typeof(ParticleSystem));
		Go("Glow", sparkles.transform, typeof(ParticleSystem));
		foreach (var ps in sparkles.GetComponentsInChildren<ParticleSystem>()) ps.duration = 3600;
		sparkles.AddComponent<CFX_ShurikenThreadFix>();
		var help = sparkles.AddComponent<CFX_InspectorHelp>();
		help.Locked = true;
		help.Title = "Sparkles";

		// The older in-game UI: a pause panel with mute, quality, restart and more games, and a throttle
		// slider (reverse, neutral, forward).
		var older = Ui("OlderUI", null).transform;
		Functions(older.gameObject);
		var panel = Hidden(Ui("OldPausePanel", older));
		Btn("OldPause", older, () => gm.pause(panel), "Pause");
		Btn("OldResume", panel.transform, () => gm.pause(panel), "Resume");
		Btn("Mute", panel.transform, gm.muteF, "Mute");
		Btn("OldRestart", panel.transform, gm.restart, "Restart");
		Btn("OldMoreGames", panel.transform, gm.moregames, "More games");
		Slide("Quality", panel.transform, 540, 5, 3, gm.setquality);
		Slide("Throttle", older, 1000, 2, 1, gm.setVerticalSlider);

		// The UI: a blinking, shining reward button, an ad button, the frame rate, device-only hints.
		var ui = Ui("ToolsUI", null).transform;
		var video = Btn("Video_Coins", ui, null, "+25").gameObject;
		var blink = video.AddComponent<Button_Blink>();
		blink.Max_Scale = 1.2f;
		blink.Interval = 0.5f;
		blink.Speed = 5;
		var shine = video.AddComponent<ShineScript>();
		(shine.PosLeft = (RectTransform)Ui("PosLeft", video.transform).transform).localPosition = new Vector3(-100, 0, 0);
		(shine.PosRight = (RectTransform)Ui("PosRight", video.transform).transform).localPosition = new Vector3(100, 0, 0);
		shine.ImShine = (RectTransform)Img("Shine", video.transform, Sp("Shine")).transform;
		shine.Speed = 50;
		var ad = Btn("Video_Ad", ui, null, "Watch").gameObject.AddComponent<Video_Ad_Button_Blink>();
		ad.Button_Ad = ad.transform;
		var fps = Label("FPS", null).gameObject;
		fps.AddComponent<FPSScript>();
		fps.AddComponent<DontDestroy_OnLOad>();
		Label("TabletLayout", ui, "Tablet layout").gameObject.AddComponent<tabletonly>();
		Label("PhoneLayout", ui, "Phone layout").gameObject.AddComponent<tabletonly>().forTablet = false;
		Label("TouchHint", ui, "Touch to steer").gameObject.AddComponent<mobileonly>();
		Label("KeysHint", ui, "Arrows to steer").gameObject.AddComponent<mobileonly>().mobile = false;
		var device = Go("Device");
		device.AddComponent<Never_Sleep>();
		device.AddComponent<Assign_Font>().F = KartFont;
	}

	/// <summary>The one font asset, kept across scene loads as the host keeps one sprite per name.</summary>
	static readonly Font KartFont = new Font { name = "KartFont" };

	/// <summary>A model as imported: positions, blank uvs, white colours and normals, one sub-mesh
	/// per index list.</summary>
	static Mesh Model(Vector3[] v, params int[][] parts)
	{
		var m = new Mesh { vertices = v, uv = new Vector2[v.Length], colors = Enumerable.Repeat(Color.white, v.Length).ToArray(), subMeshCount = parts.Length };
		for (int i = 0; i < parts.Length; i++) m.SetTriangles(parts[i], i);
		m.RecalculateNormals();
		m.RecalculateBounds();
		return m;
	}

	/// <summary>N pairs of points along x from X0, DX apart, ±W across (y) at height H (z).</summary>
	static System.Collections.Generic.IEnumerable<Vector3> Row(float x0, float dx, int n, float h, float w) =>
		Enumerable.Range(0, 2 * n).Select(i => new Vector3(x0 + dx * (i / 2), i % 2 == 0 ? -w : w, h));

	/// <summary>The triangles of QUADS quads between the pairs of a row from index FIRST.</summary>
	static int[] Strip(int first, int quads) => Enumerable.Range(0, quads).Select(k => first + 2 * k)
		.SelectMany(a => new[] { a, a + 2, a + 1, a + 1, a + 2, a + 3 }).ToArray();

	/// <summary>A slider of whole numbers from 0 to MAX, at VALUE, 300 pixels wide in the middle of the
	/// screen at height Y.</summary>
	static void Slide(string name, Transform parent, float y, float max, float value, UnityEngine.Events.UnityAction<float> changed)
	{
		var slider = Ui(name, parent, typeof(Slider)).GetComponent<Slider>();
		var rect = (RectTransform)slider.transform;
		rect.anchoredPosition = new Vector2(960, y);
		rect.sizeDelta = new Vector2(300, 80);
		slider.maxValue = max;
		slider.value = value;
		slider.wholeNumbers = true;
		slider.onValueChanged.AddListener(changed);
	}

	static GameObject Piece(GameObject go, Mesh mesh, Material material)
	{
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		if (material != null) go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}
}
