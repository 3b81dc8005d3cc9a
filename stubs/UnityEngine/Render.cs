// Stand-in for the engine's rendering, sound, animation, particles and immediate GUI (UnityEngine), plain:
// each keeps the state the scripts set and draws or plays nothing. Meshes recalculate their bounds and
// normals for real, and textures keep real pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Font : Object { }
	public class Shader : Object { }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		static int Wrap(int v, int n) => ((v % n) + n) % n;
		public Color GetPixel(int x, int y) => pixels[Wrap(y, height) * width + Wrap(x, width)];
		public void SetPixel(int x, int y, Color c) => pixels[Wrap(y, height) * width + Wrap(x, width)] = c;
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
		}
	}

	public class RenderTexture : Texture
	{
		public bool isCubemap;
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}
		public void SetFloat(string property, float value) => properties[property] = value;
		public void SetTexture(string property, Texture value) => properties[property] = value;
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		Color[] cols = new Color[0];
		public Bounds bounds;

		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public int vertexCount => verts.Length;
		public Color[] colors { get => (Color[])cols.Clone(); set => cols = (Color[])value.Clone(); }
		public Color32[] colors32 { get => cols.Select(c => (Color32)c).ToArray(); set => cols = value.Select(c => (Color)c).ToArray(); }
		public int subMeshCount { get => subMeshes.Count; set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); subMeshes.RemoveRange(value, subMeshes.Count - value); } }
		public int[] triangles { get => subMeshes.SelectMany(t => t).ToArray(); set => subMeshes = new List<int[]> { (int[])value.Clone() }; }
		public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();
		public void SetTriangles(int[] triangles, int submesh) => subMeshes[submesh] = (int[])triangles.Clone();

		public void RecalculateBounds() => bounds = Bounds.FromPoints(verts);
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			var t = triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				var face = Vector3.Cross(verts[t[i + 1]] - verts[t[i]], verts[t[i + 2]] - verts[t[i]]);
				n[t[i]] += face; n[t[i + 1]] += face; n[t[i + 2]] += face;
			}
			normals = n.Select(Vector3.Normalize).ToArray();
		}

		protected override Object CloneAsset()
		{
			var m = (Mesh)MemberwiseClone();
			m.subMeshes = subMeshes.Select(s => (int[])s.Clone()).ToList();
			m.normals = (Vector3[])normals.Clone();
			m.uv = (Vector2[])uv.Clone();
			return m;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool own;
		/// <summary>As in the engine, the first use gives this filter its own copy.</summary>
		public Mesh mesh
		{
			get
			{
				if (!own && sharedMesh != null) { sharedMesh = Instantiate(sharedMesh); own = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
	}


	public class Renderer : Component
	{
		public Material sharedMaterial;
		public Material[] sharedMaterials => new[] { sharedMaterial };
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		bool own;
		/// <summary>As in the engine, the first use gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get
			{
				if (!own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); own = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Camera : Behaviour
	{
		public int cubemapRenders;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		public bool RenderToCubemap(RenderTexture cubemap) => RenderToCubemap(cubemap, 63);
		public bool RenderToCubemap(RenderTexture cubemap, int faceMask)
		{
			cubemapRenders++;
			return true;
		}
	}

	public static class Graphics
	{
		public static int blits;
		/// <summary>The material of the last blit.</summary>
		public static Material material;
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			blits++;
			material = mat;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float pitch = 1;
		public float spatialBlend;
		bool playing;
		float playedAt;
		/// <summary>Playing until Stop, or until its clip's length has passed.</summary>
		public bool isPlaying => playing && (clip == null || clip.length <= 0 || Time.time < playedAt + clip.length);
		public void Play() { playing = true; playedAt = Time.time; }
		public void Stop() => playing = false;
	}

	/// <summary>A clip as its asset holds it: its length and the event at its end.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public string endEvent;
	}

	/// <summary>A trigger plays the clip the scene gives it; once the clip's length has passed, its end event
	/// is sent to the scripts of this object.</summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public List<string> triggers = new List<string>();
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float endsAt;
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetTrigger(string name)
		{
			triggers.Add(name);
			if (clips.TryGetValue(name, out var clip)) (playing, endsAt) = (clip, Time.time + clip.length);
		}
		void Update()
		{
			if (playing == null || Time.time < endsAt) return;
			var ended = playing;
			playing = null;
			gameObject.SendMessage(ended.endEvent);
		}
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
	}

	/// <summary>Plays on enable (or Play) for `duration` seconds of game time; alive while playing.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public float emissionRate, startSpeed;
		public Color startColor = Color.white;
		float playedAt = float.NegativeInfinity;
		bool playing;
		void OnEnable() => Play(true);
		public bool isPlaying => playing && Time.time < playedAt + duration;
		public void Play(bool withChildren) { playing = true; playedAt = Time.time; }
		public void Stop(bool withChildren) => playing = false;
		public void Clear(bool withChildren) { }
		public bool IsAlive(bool withChildren) => isPlaying || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.isPlaying);
	}

	public class GUIStyle
	{
		public static GUIStyle none => new GUIStyle();
	}

	public static class GUI
	{
		/// <summary>True when the finger went down inside the rectangle this frame (GUI rows count from the top).</summary>
		public static bool Button(Rect position, Texture image, GUIStyle style) =>
			Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;

		/// <summary>The pixels it covers, hanging from its viewport position: a row of fontSize a line and half
		/// of it a character (rich-text tags take no room).</summary>
		internal Rect ScreenBox()
		{
			var lines = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", "").Split('\n');
			var p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height - lines.Length * fontSize, lines.Max(l => l.Length) * fontSize / 2f, lines.Length * fontSize);
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
	}

	public class GUILayer : Behaviour { }
	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1;
		public float GetAlpha() => alpha;
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
