// The host's helpers for building scenes: objects, UI elements and blank placeholder art, as a scene
// file would give them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Host
{
	/// <summary>
	/// Sprites made by Sp, keyed by name; the dictionary is static, so one name gives the same
	/// sprite object in every scene built during the run.
	/// </summary>
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public static GameObject Go(string name, Transform parent = null, params Type[] types)
	{
		var go = new GameObject(name, types);
		// Passing false keeps the new object's local position, rotation and scale as created,
		// instead of altering them to hold its world placement under the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject Ui(string name, Transform parent, params Type[] types)
	{
		// RectTransform goes first so the object is created as a UI element; the caller's types
		// follow in their given order.
		var all = new List<Type> { typeof(RectTransform) };
		all.AddRange(types);
		return Go(name, parent, all.ToArray());
	}

	public static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Img(string name, Transform parent, Sprite sprite = null)
	{
		var i = Ui(name, parent, typeof(Image)).GetComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	public static Button Btn(string name, Transform parent, UnityAction click, string label = null)
	{
		var b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		if (click != null) b.onClick.AddListener(click);
		// The label is a child named "Text", so Show prints it as its own line under the button.
		if (label != null) Label("Text", b.transform, label);
		return b;
	}

	public static Sprite Sp(string name)
	{
		if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = new Sprite { name = name };
		return s;
	}

	/// <summary>
	/// Unlike Sp there is no cache: each call gives a new 4x4 texture that carries only the name.
	/// </summary>
	public static Texture2D Tx(string name) => new Texture2D(4, 4) { name = name };
	public static Material Mat(string name) => new Material((Shader)null) { name = name };

	public static T Renderer<T>(string name, Transform parent) where T : Renderer
	{
		var r = Go(name, parent, typeof(T)).GetComponent<T>();
		// Mat runs once per call, so every renderer made here gets its own material object, named
		// after the renderer.
		r.sharedMaterial = Mat(name);
		return r;
	}

	/// <summary>Fills a private serialized field, as the scene file does.</summary>
	public static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger, Vector3 center = default)
	{
		var c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		c.center = center;
		return c;
	}
}
