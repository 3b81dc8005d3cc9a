// Test helpers: start the game afresh in a scene with its own PlayerPrefs file and settings, drive it
// with the player's commands, and read what it shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static readonly string Root = FindRoot();
	public static string Web => Path.Combine(Root, "stubs", "web");

	static string FindRoot()
	{
		var dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>Starts SCENE with stored prefs ("key=value", ints unless the value has a dot) and
	/// settings ("NAME=value"); the web folder is an empty one unless GAME_WEB is given.</summary>
	public static void Start(string scene, string[] prefs = null, params string[] settings)
	{
		var dir = Path.Combine(Path.GetTempPath(), "kart-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		var file = Path.Combine(dir, "prefs.txt");
		File.WriteAllLines(file, (prefs ?? new string[0]).Select(p =>
		{
			var kv = p.Split('=', 2);
			return (kv[1].Contains('.') ? "float" : "int") + "\t" + kv[0] + "\t" + kv[1];
		}));
		foreach (var name in new[] { "GAME_PREFS", "GAME_WEB", "GAME_PLATFORM", "GAME_SCREEN", "GAME_ADS_FAIL", "GAME_NOTIFICATION" })
			Environment.SetEnvironmentVariable(name, null);
		Environment.SetEnvironmentVariable("GAME_PREFS", file);
		Environment.SetEnvironmentVariable("GAME_WEB", dir);
		foreach (var s in settings)
		{
			var kv = s.Split('=', 2);
			Environment.SetEnvironmentVariable(kv[0], kv[1]);
		}
		Engine.echo = false;
		UnityEngine.Purchasing.UnityPurchasing.paid = false;
		FreshStatics();
		string[] words = scene.Split(' ');
		Player.Boot(words[0], words.Length > 1 ? words[1] : null);
	}

	/// <summary>As a new process would: the game's static fields go back to their first values.</summary>
	static void FreshStatics()
	{
		foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			type.TypeInitializer?.Invoke(null, null);
		}
	}

	/// <summary>Runs frames until CONDITION holds, for at most SECONDS.</summary>
	public static bool Until(Func<bool> condition, float seconds = 30)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
		return condition();
	}

	/// <summary>The player's way into a level: the map, the level's button, then the store's Race.</summary>
	public static void RaceByTheStore(string level = "W1L1") => Do("wait 0.1", "click Play", "click " + level, "wait 6", "click RaceButton");

	public static void Do(params string[] commands)
	{
		foreach (var c in commands) Player.Exec(c);
	}

	public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);
	public static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
	public static string Text(string name) => Find(name).GetComponent<Text>().text;
	public static bool Interactable(string name) => Find(name).GetComponent<Button>().IsInteractable();
	public static int Pref(string key) => PlayerPrefs.GetInt(key, -999);
	public static bool Logged(string part) => Engine.output.Any(l => l.Contains(part));
}
