// Stand-in for the engine's player loop (UnityEngine): it keeps the live objects, calls their messages by
// name in the engine's order, runs simulated time, coroutines and Invoke, loads the scenes of the build
// list that the host registers, and steps the plain physics. Nothing here draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public sealed class Scene
		{
			public int index;
			public string name;
			public Action build;
		}

		internal sealed class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public Pending(MonoBehaviour owner, string method, float time) { this.owner = owner; this.method = method; this.time = time; }
		}

		/// <summary>
		/// Every frame advances real time by exactly this amount here, whereas Unity measures how
		/// long each frame actually took.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		/// <summary>Work that outside services (the ad stand-in) finish on the next frame.</summary>
		internal static readonly List<Action> later = new List<Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		static readonly List<Scene> scenes = new List<Scene>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>While true, new objects are assets (prefabs): not in the scene and sent no messages.</summary>
		public static bool prefabMode;
		static bool loading;
		internal static Scene current, pendingLoad;
		internal static float time, realtime, deltaTime, fixedAccum;
		internal static float timeScale = 1;
		internal static bool inFixed;
		internal static int frameCount;
		public static bool quit;

		/// <summary>Everything printed (logs, opened addresses) in order; tests read it.</summary>
		/// <summary>The live objects, inactive ones too, in the order they were made.</summary>
		public static GameObject[] Objects => objects.ToArray();
		public static readonly List<string> output = new List<string>();
		public static readonly List<string> opened = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static bool echo = true;

		public static void Print(string line)
		{
			output.Add(line);
			if (echo) Console.WriteLine(line);
		}

		// ---------------------------------------------------------------- build list and prefabs

		public static void AddScene(int index, string name, Action build) =>
			scenes.Add(new Scene { index = index, name = name, build = build });
		public static void AddResource(string path, Object asset) => resources[path] = asset;
		internal static IEnumerable<Scene> BuildList => scenes.Where(s => s.index >= 0);
		internal static Scene Find(int index) => scenes.FirstOrDefault(s => s.index == index);
		internal static Scene Find(string name) =>
			int.TryParse(name, out int i) ? Find(i) : scenes.FirstOrDefault(s => s.name == name);

		/// <summary>An asset object: built now, never in a scene, cloned by Instantiate.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			bool was = prefabMode;
			prefabMode = true;
			var go = new GameObject(name);
			build?.Invoke(go);
			prefabMode = was;
			return go;
		}

		/// <summary>Starts the player afresh (objects, time, input, stored prefs) in the named scene, after
		/// LASTING (the objects an earlier scene would have left kept), when given.</summary>
		public static void Start(string scene, Action lasting = null)
		{
			foreach (var go in objects.ToArray()) MarkDestroyed(go);
			objects.Clear();
			pendingDestroy.Clear(); invokes.Clear(); later.Clear(); coroutines.Clear(); asyncOps.Clear();
			output.Clear(); opened.Clear(); errors.Clear();
			time = realtime = fixedAccum = 0;
			deltaTime = FrameTime;
			timeScale = 1;
			frameCount = 0;
			quit = false;
			pendingLoad = null;
			Random.rng = new System.Random(1);
			Input.Clear();
			Physics.Clear();
			PlayerPrefs.Load();
			QualitySettings.level = 3;
			AudioListener.volume = 1;
			Screen.sleepTimeout = -2;
			UnityEngine.EventSystems.EventSystem.Reset();
			var entry = Find(scene ?? "0");
			if (entry == null) throw new ArgumentException("no scene " + scene + " in the build list");
			if (lasting != null)
			{
				LoadNow(new Scene { index = -1, build = lasting });
				foreach (var go in objects) go.keep = true;
			}
			LoadNow(entry);
			Frame();
		}

		// ---------------------------------------------------------------- objects

		internal static void Register(GameObject go)
		{
			go.live = true;
			objects.Add(go);
		}

		static void ForTree(GameObject go, Action<GameObject> f)
		{
			f(go);
			foreach (var c in go.transform.children.ToArray()) ForTree(c.gameObject, f);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.live && !loading && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!(c is Behaviour b) || b.enabled)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy || go.destroyed) return;
			foreach (var c in go.components.ToArray())
				if (!c.destroyed && go.activeInHierarchy) Wake(c);
			foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if ((!(c is Behaviour b) || b.enabled) && c.awoken) Send(c, "OnDisable");
			coroutines.RemoveAll(co => co.owner.gameObject == go);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!go.live || loading) return;
			if (active) Activate(go); else Deactivate(go);
		}

		internal static void Reparented(GameObject go, bool wasActive)
		{
			var p = go.transform.parent;
			if (p != null && p.gameObject.live != go.live)
			{
				if (p.gameObject.live)
				{
					ForTree(go, Register);
					if (!loading) Activate(go);
				}
				else ForTree(go, g => { g.live = false; objects.Remove(g); });
				return;
			}
			if (go.live && !loading && wasActive != go.activeInHierarchy) ActiveChanged(go, !wasActive);
		}

		static void MarkDestroyed(GameObject go)
		{
			ForTree(go, g =>
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
				objects.Remove(g);
			});
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy && go.live) Deactivate(go);
				ForTree(go, g => { foreach (var c in g.components.ToArray()) if (c.awoken) Send(c, "OnDestroy"); });
				go.transform.parent?.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is silently ignored here; Unity also refuses, but it logs
				// an error that a GameObject's Transform cannot be destroyed.
				if (c is Transform) return;
				if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
				if (c.awoken) Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// ---------------------------------------------------------------- Instantiate

		internal static GameObject Clone(GameObject src, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			bool was = prefabMode;
			prefabMode = true;
			var root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			prefabMode = was;
			if (parent != null) root.transform.SetParent(parent, false);
			else if (!prefabMode)
			{
				ForTree(root, Register);
				if (!loading) Activate(root);
			}
			return root;
		}

		internal static Component CloneComponent(Component c, Transform parent)
		{
			int i = c.gameObject.components.IndexOf(c);
			return Clone(c.gameObject, parent).components[i];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			var t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (t is RectTransform rt && src.transform is RectTransform srt) { rt.anchoredPosition = srt.anchoredPosition; rt.sizeDelta = srt.sizeDelta; }
			map[src.transform] = t;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				bool engine = type.Assembly == typeof(Engine).Assembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Events.UnityEvent e: return e.Copy(x => MapValue(x, map));
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(MapValue(a.GetValue(i), map), i);
					return arr;
				case IList l when v.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) list.Add(MapValue(e, map));
					return list;
				// A dictionary field reaches the clone as a shallow copy, and the default case
				// gives the clone the very same object for any other class value. Unity's
				// Instantiate copies only what it can serialize, so it leaves dictionaries out and
				// makes separate copies of serializable classes instead of sharing them.
				case IDictionary _: return Activator.CreateInstance(v.GetType(), v);
				default: return v;
			}
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methodCache.TryGetValue((type, name), out var found))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && !m.IsGenericMethod && !list.Any(x => x.GetBaseDefinition() == m)));
				methodCache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		internal static bool Has(Component c, string name) => Methods(c.GetType(), name).Length > 0;

		/// <summary>Calls a message by name, whatever its access; one that returns IEnumerator runs as a coroutine.</summary>
		internal static object Send(Component c, string name, params object[] args)
		{
			var methods = Methods(c.GetType(), name);
			if (methods.Length == 0) return null;
			var m = methods.FirstOrDefault(x => x.GetParameters().Length == args.Length)
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return null;
			var ps = m.GetParameters();
			try
			{
				object[] call = ps.Length == 0 ? null : args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
				var result = m.Invoke(c, call);
				if (result is IEnumerator e && c is MonoBehaviour mb) return StartCoroutine(mb, e);
				return result;
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			catch (Exception ex) { LogException(ex); }
			return null;
		}

		internal static object Call(MonoBehaviour c, string name)
		{
			var m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			try { return m?.Invoke(c, null); }
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			return null;
		}

		static object Convert(object a, Type t)
		{
			if (a == null || t.IsInstanceOfType(a)) return a;
			if (a is string s)
			{
				if (t.IsEnum) return Enum.Parse(t, s);
				if (t == typeof(GameObject)) return objects.FirstOrDefault(g => g.name == s);
				return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(a, t);
		}

		public static void LogException(Exception ex)
		{
			errors.Add(ex.ToString());
			Print(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.ready = Ready(y);
				return;
			}
			co.done = true;
		}

		static Func<bool> Ready(object y)
		{
			switch (y)
			{
				case WaitForSeconds w: { float t = time + w.seconds; return () => time >= t - 1e-5f; }
				case WaitForSecondsRealtime w: { float t = realtime + w.seconds; return () => realtime >= t - 1e-5f; }
				case WWW w: return () => w.isDone;
				case AsyncOperation a: return () => a.isDone;
				case Coroutine c: return () => c.done;
				default: { int f = frameCount + 1; return () => frameCount >= f; }
			}
		}

		// ---------------------------------------------------------------- the frame

		static IEnumerable<Behaviour> Running()
		{
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is Behaviour b && !b.destroyed && b.enabled && b.started && go.activeInHierarchy) yield return b;
		}

		static void SendAll(string message, params object[] args)
		{
			foreach (var b in Running())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && Has(b, message)) Send(b, message, args);
		}

		/// <summary>One frame of 1/60 s unscaled time, in the engine's order.</summary>
		public static void Frame()
		{
			if (quit) return;
			frameCount++;
			deltaTime = FrameTime * timeScale;
			realtime += FrameTime;
			time += deltaTime;

			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is Behaviour b && !b.started && b.awoken && b.enabled && !b.destroyed && go.activeInHierarchy)
					{
						b.started = true;
						Send(b, "Start");
					}

			fixedAccum += deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccum -= Time.fixedDeltaTime;
				inFixed = true;
				SendAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				inFixed = false;
			}

			SendAll("Update");
			Input.AfterUpdate?.Invoke();

			foreach (var p in invokes.Where(p => time >= p.time - 1e-5f).OrderBy(p => p.time).ToArray())
			{
				invokes.Remove(p);
				if (!p.owner.destroyed) Send(p.owner, p.method);
			}
			foreach (var a in later.ToArray()) { later.Remove(a); a(); }
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.ready == null || co.ready()) Step(co);
			}
			coroutines.RemoveAll(co => co.done);

			SendAll("LateUpdate");
			// OnGUI is sent once per frame here. Unity sends it at least twice a frame, once for
			// layout and once for repaint, and once more for each input event.
			SendAll("OnGUI");
			foreach (var cam in Object.FindObjectsOfType<Camera>())
				foreach (var c in cam.gameObject.components.OfType<MonoBehaviour>().ToArray())
					if (c.enabled && c.started && Has(c, "OnRenderImage")) Send(c, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 24), new RenderTexture(Screen.width, Screen.height, 24));

			foreach (var op in asyncOps.ToArray()) op.Advance();

			foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();

			if (pendingLoad != null)
			{
				var s = pendingLoad;
				pendingLoad = null;
				LoadNow(s);
			}
		}

		static void LoadNow(Scene s)
		{
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
			pendingDestroy.RemoveAll(o => o.destroyed);
			int before = objects.Count;
			current = s;
			loading = true;
			try { s.build(); }
			finally { loading = false; }
			foreach (var go in objects.Skip(before).Where(g => g.transform.parent == null).ToArray()) Activate(go);
			foreach (var op in asyncOps.Where(o => o.scene == s).ToArray()) op.Done();
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is Behaviour b && b.awoken && b.enabled && go.activeInHierarchy && Has(b, "OnLevelWasLoaded")) Send(b, "OnLevelWasLoaded", s.index);
		}

		internal static void Load(Scene s)
		{
			if (s == null) { Debug.LogError("Scene couldn't be loaded: not in the build list"); return; }
			if (pendingLoad == null) pendingLoad = s;
		}

		internal static void Quit()
		{
			if (quit) return;
			// Quitting here only sends OnApplicationQuit, saves the prefs and stops further
			// frames. Unity also tears down the loaded objects, which sends them OnDisable and
			// OnDestroy.
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour && Has(c, "OnApplicationQuit")) Send(c, "OnApplicationQuit");
			PlayerPrefs.Save();
			quit = true;
		}
	}
}
