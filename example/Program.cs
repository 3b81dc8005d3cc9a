// The start: registers the build list, loads scene 0 (or the scene given) and plays the player's part,
// one command a line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// Guards Register, so booting again in the same process does not add the scenes and resources
	/// a second time.
	/// </summary>
	static bool registered;
	/// <summary>
	/// How many entries of Engine.opened Show has printed so far; Boot sets it back to 0.
	/// </summary>
	static int shownUrls;

	/// <summary>Starts the game afresh in SCENE (index or name), with the scenes' OPTION (race, master).</summary>
	public static void Boot(string scene = "0", string option = null)
	{
		if (!registered) Scenes.Register();
		registered = true;
		Scenes.Option = option;
		shownUrls = 0;
		// Only the boot scene builds the Loading_Manager, so a start by any other index or name
		// passes Lasting to build it first; "0" and "boot" both name scene 0.
		Engine.Start(scene, scene == "0" || scene == "boot" ? null : Scenes.Lasting);
	}

	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// Both the default for new threads and the current thread get the invariant culture, so
		// numbers are read and written with a dot, including float.Parse calls that give no
		// culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Boot(args.Length > 0 ? args[0] : "0", args.Length > 1 ? args[1] : null);
		string line;
		// Stops at quit, at the end of input, or when Exec returns false for "quit".
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			if (!Exec(line)) break;
		Application.Quit();
	}

	static void Run(float seconds)
	{
		// 60 frames per game second, at least one: 0.5 gives 30 frames, while 0 and 0.005 both
		// give 1.
		int frames = Math.Max(1, (int)Math.Round(seconds * 60));
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
	}

	/// <summary>Runs one command; false at quit.</summary>
	public static bool Exec(string line)
	{
		var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// Parses word i with a dot as the decimal mark; a missing word or a non-number throws.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Run(F(1)); break;
			// Enum.Parse throws on a name that is no KeyCode member; Run(0) runs exactly one frame
			// after the key is given.
			case "key": Input.Key(Enum.Parse<KeyCode>(w[1])); Run(0); break;
			case "touch":
				Input.Press(new Vector2(F(1), F(2)));
				// "touch X Y [SECONDS]": the press lasts that many seconds of frames, or one frame
				// when no time is given, and is then released.
				Run(w.Length > 3 ? F(3) : 0);
				Input.Release();
				break;
			case "click": Click(w[1]); break;
			case "type":
				if (Control<InputField>(w[1]) is InputField field)
				{
					// The words after the field name, joined by single spaces, so runs of spaces
					// in the input collapse to one.
					field.text = string.Join(" ", w.Skip(2));
					InFrame(() => field.onEndEdit.Invoke(field.text));
				}
				break;
			case "send":
				// An active object of that name is preferred; an inactive one is used only when no
				// active one exists.
				var target = Engine.Objects.FirstOrDefault(g => g.name == w[1] && g.activeInHierarchy) ?? Engine.Objects.FirstOrDefault(g => g.name == w[1]);
				if (target == null) Engine.Print("send: no object named " + w[1]);
				else target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
				break;
			case "show": Show(); break;
			case "prefs": foreach (var p in PlayerPrefs.Lines) Engine.Print(p); break;
			default: Engine.Print("unknown command: " + w[0]); break;
		}
		return true;
	}

	/// <summary>The active, interactable control of type T named NAME, or null (told).</summary>
	static T Control<T>(string name) where T : Selectable
	{
		// Takes the first visible object of that name that has a T; hidden objects with the same
		// name are passed over.
		var control = Engine.Objects.Where(g => g.name == name && Visible(g)).Select(g => g.GetComponent<T>()).FirstOrDefault(b => b != null);
		if (control == null || !control.IsInteractable())
		{
			Engine.Print(name + " is not an active, interactable " + typeof(T).Name);
			return null;
		}
		return control;
	}

	/// <summary>Runs one frame, with ACTION as the host's event system after the scripts' Update.</summary>
	static void InFrame(Action action)
	{
		// The hook clears itself before running ACTION, so the action is taken once even if more
		// frames follow.
		Input.AfterUpdate = () => { Input.AfterUpdate = null; action(); };
		Run(0);
	}

	static void Click(string name)
	{
		var button = Control<Button>(name);
		if (button == null) return;
		// The clicked button becomes the current selection and stays so after the click;
		// pointerOverUI is true only around the click's frame.
		EventSystem.current.currentSelectedGameObject = button.gameObject;
		EventSystem.current.pointerOverUI = true;
		// The press lands at the button's position for the frame in which onClick runs after
		// Update.
		Input.Press(button.transform.position);
		InFrame(button.onClick.Invoke);
		Input.Release();
		EventSystem.current.pointerOverUI = false;
	}

	/// <summary>Active, and under no switched-off canvas.</summary>
	static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		// Walks from the object up to the root; a disabled Canvas on the object or on any ancestor
		// hides it.
		for (var t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
		return true;
	}

	static void Show()
	{
		var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		Engine.Print($"== scene {scene.buildIndex} {scene.name}, game time {Time.time:0.00} s{(Screen.sleepTimeout == SleepTimeout.NeverSleep ? ", screen never sleeps" : "")} ==");
		foreach (var root in Engine.Objects.Where(g => g.transform.parent == null).ToList()) Show(root, 0);
		foreach (var url in Engine.opened.Skip(shownUrls)) Engine.Print("opened " + url);
		// Remembers the count, so the next Show prints only URLs opened after this one.
		shownUrls = Engine.opened.Count;
	}

	static void Show(GameObject go, int depth)
	{
		var lines = new List<string>();
		Describe(go, depth, lines);
		foreach (var line in lines) Engine.Print(line);
	}

	/// <summary>
	/// Each property as "name value": a texture by its name, or WIDTHxHEIGHT when unnamed; a float
	/// with up to three decimals (1.23456 gives 1.235, 2 gives 2); anything else by its ToString.
	/// </summary>
	static string Properties(Material m) => string.Join(", ", m.properties.Select(p => p.Key + " "
		+ (p.Value is Texture tx ? tx.name != "" ? tx.name : $"{tx.width}x{tx.height}" : p.Value is float f ? f.ToString("0.###") : p.Value)));

	static void Describe(GameObject go, int depth, List<string> lines)
	{
		// An invisible object is skipped with its whole subtree; none of its children are visited.
		if (!Visible(go)) return;
		var parts = new List<string>();
		if (go.GetComponent<Text>() is Text text) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
		if (go.GetComponent<GUIText>() is GUIText gt && gt.text != "") parts.Add("\"" + gt.text.Replace("\n", "\\n") + "\"");
		// An image is listed only with a sprite or with a fill under 1, so a plain blank panel
		// adds nothing.
		if (go.GetComponent<Image>() is Image image && (image.sprite || image.fillAmount < 1))
			parts.Add("image " + (image.sprite ? image.sprite.name : "-") + (image.fillAmount < 1 ? $" fill {image.fillAmount:0.00}" : ""));
		if (go.GetComponent<RawImage>() is RawImage raw) parts.Add("texture " + (raw.texture ? raw.texture.name : "-"));
		if (go.GetComponent<Graphic>() is Graphic graphic && graphic.color.a < 0.01f) parts.Add("(transparent)");
		if (go.GetComponent<AudioSource>() is AudioSource sound && sound.isPlaying && sound.clip)
			parts.Add("sound " + sound.clip.name + (sound.pitch != 1 ? $" pitch {sound.pitch:0.00}" : "") + (sound.mute ? " muted" : ""));
		if (go.GetComponent<Button>() is Button b) parts.Add(b.IsInteractable() ? "[button]" : "[button, not interactable]");
		if (go.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha < 1) parts.Add($"alpha {g.alpha:0.0#}");
		if (go.GetComponent<Text>() is Text font && font.font) parts.Add($"font {font.font.name} {font.fontSize}");
		var mesh = go.GetComponent<MeshFilter>()?.sharedMesh ?? go.GetComponent<SkinnedMeshRenderer>()?.sharedMesh;
		if (mesh) parts.Add($"mesh {mesh.vertexCount} verts, bounds {mesh.bounds.center} size {mesh.bounds.size}"
			+ (mesh.colors is Color[] cs && cs.Length > 0 ? $", colour {new Color(cs.Average(c => c.r), cs.Average(c => c.g), cs.Average(c => c.b), cs.Average(c => c.a))}" : ""));
		if (go.GetComponent<MeshCollider>() is MeshCollider mc) parts.Add("mesh collider" + (mc.convex ? " convex" : "") + (mc.isTrigger ? " trigger" : ""));
		if (go.GetComponent<Renderer>() is Renderer r && r.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.Off) parts.Add("no shadows");
		if (go.GetComponent<Renderer>()?.sharedMaterial is Material mt && mt && mt.mainTexture) parts.Add("texture " + mt.mainTexture.name);
		if (go.GetComponent<Renderer>()?.sharedMaterial is Material m && m && m.properties.Count > 0) parts.Add(Properties(m));
		if (go.GetComponent<Camera>() is Camera cam && go.GetComponent<ImageEffectBase>() && Graphics.material)
			parts.Add($"cubemap renders {cam.cubemapRenders}, blits {Graphics.blits}, last {Properties(Graphics.material)},");
		if (go.GetComponent<ParticleSystem>() is ParticleSystem ps) parts.Add(ps.isPlaying ? "particles" : "particles stopped");
		if (go.GetComponent<Slider>() is Slider slider) parts.Add($"[slider 0-{slider.maxValue:0.##} at {slider.value:0.##}]");
		if (go.GetComponent<Animation>() is Animation anim) parts.AddRange(anim.states.Select(a => $"animation \"{a.Key}\" x{a.Value.speed}"));
		var off = go.GetComponents<MonoBehaviour>().Where(c => !c.enabled).Select(c => c.GetType().Name).ToArray();
		if (off.Length > 0) parts.Add("off: " + string.Join(", ", off));
		var t = go.transform;
		// Position, rotation and scale are printed only when something else is already listed, and
		// only when they differ from zero, zero and one.
		if (parts.Count > 0 && t.localPosition != Vector3.zero) parts.Add("at " + t.localPosition);
		if (parts.Count > 0 && t.localEulerAngles != Vector3.zero) parts.Add("rot " + t.localEulerAngles);
		if (parts.Count > 0 && t.localScale != Vector3.one) parts.Add($"scale ({t.localScale.x:0.00}, {t.localScale.y:0.00}, {t.localScale.z:0.00})");
		var children = new List<string>();
		// Children are described first into their own list, so a parent with nothing to report
		// still gets a name line when any descendant printed one; that line comes before the
		// children, indented two spaces per level.
		for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, depth + 1, children);
		if (parts.Count > 0 || children.Count > 0)
			lines.Add(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
		lines.AddRange(children);
	}
}
