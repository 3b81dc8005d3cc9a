/*
 * Drives the game through the Play harness and checks the built track, level points, mesh and
 * matrix helpers, vertex colouring, camera effects, quality switching, UI animation, particles,
 * pooling and device layout. Start loads a scene with arguments, Do runs scripted steps in
 * simulated time, and Find, Shown and Text inspect the result. Most tests start the same "2 tools"
 * scene, so each assertion depends on how much time the preceding Do steps let the game run. Some
 * tests change static state such as PlayerCar.puntos, createlevel.realWorldName or the current
 * culture before calling into the game.
 */
using System.Globalization;
using System.Linq;
using GARRITIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class TrackTests
{
	/// <summary>
	/// Builds one digit per name, in argument order: 1 where Play.Shown reports the object shown,
	/// else 0. For example, with only B visible, Shown("A", "B") gives "01".
	/// </summary>
	static string Shown(params string[] names) => string.Concat(names.Select(n => Play.Shown(n) ? "1" : "0"));

	[Fact]
	public void TheImageMadeTrackIsBentShadedAndResetsCars()
	{
		Start("2 tools");
		Do("wait 0.1");
		// Only colliders whose parent is World itself count as pieces. Their x positions 0, 120
		// and 360 fix the order, so pieces[0] is the first piece.
		var pieces = Find("World").GetComponentsInChildren<MeshCollider>().Where(c => c.transform.parent.name == "World").ToArray();
		Assert.Equal(new[] { 0f, 120, 360 }, pieces.Select(p => p.transform.localPosition.x));
		var road = pieces[0].GetComponent<MeshFilter>().sharedMesh;
		// At least one vertex lies more than 1 unit away from height ±8, so the road mesh is not
		// flat.
		Assert.Contains(road.vertices, v => Mathf.Abs(Mathf.Abs(v.y) - 8) > 1);
		// Right after loading every vertex colour is still white; shading appears only after the
		// later wait.
		Assert.All(road.colors, c => Assert.Equal(Color.white, c));
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, pieces[0].GetComponent<Renderer>().shadowCastingMode);
		Assert.Equal("False True True", $"{pieces[0].isTrigger} {pieces[1].convex} {pieces[1].isTrigger}");
		// A mesh of many vertices is coloured a thousand vertices a frame.
		var big = new GameObject("Big", typeof(MeshFilter), typeof(MeshRenderer));
		// With 1500 vertices the colouring takes two batches, 1000 and then 500. Afterwards the
		// colour array has one entry per vertex.
		big.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[1500], normals = new Vector3[1500] };
		big.AddComponent<distort2>();
		Do("wait 1");
		Assert.Contains(road.colors, c => c.r < 1);
		Assert.Equal(1500, big.GetComponent<MeshFilter>().sharedMesh.colors.Length);
		// After 8 seconds, Car2 is moved into the trigger piece. One short wait later it must lie
		// within 6 units of its current path point.
		Do("key Space", "wait 8");
		var car = Find("Car2").GetComponent<PlayerCar>();
		car.transform.position = pieces[1].bounds.center;
		Do("wait 0.05");
		Assert.True(Vector3.Distance(car.transform.position, PlayerCar.puntos[car.point]) < 6);
		// Pieces text ending in a newline.
		var level = Find("World").GetComponent<createlevel>();
		// The trailing newline leaves an empty last line, which must not add a child when the
		// pieces are rebuilt.
		level.piezasDelNivel += "\n";
		level.createpiezas();
		Assert.Equal(6, level.transform.childCount);
	}

	[Fact]
	public void LevelPointsFallBackToAStraightLine()
	{
		// Clearing puntos makes getlevelpoints load again. With no resource for Level_9_9 it falls
		// back to 299 points, the last at x 14950 (299 × 50).
		PlayerCar.puntos = null;
		createlevel.realWorldName = "Level_9_9";
		createlevel.getlevelpoints();
		Assert.Equal(299, PlayerCar.puntos.Count);
		Assert.Equal(new Vector3(14950, 0, 0), PlayerCar.puntos.Last());
		// A recorded file's decimal dots read the same where the decimal separator is a comma.
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// The resource name is the level name plus _Puntos, and its last line holds the expected
		// final point.
		Engine.AddResource("Level_9_8_Puntos", new TextAsset { text = "0,0,0\n12.5,0.25,-3.75\n" });
		PlayerCar.puntos = null;
		createlevel.realWorldName = "Level_9_8";
		createlevel.getlevelpoints();
		// The culture is put back right after loading, before any assertion can throw.
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(new Vector3(12.5f, 0.25f, -3.75f), PlayerCar.puntos.Last());
	}

	[Fact]
	public void SubMeshCopyRenumbersItsVertices()
	{
		// Vertex i sits at (i, i², 0), so the x of a copied vertex tells which original it came
		// from.
		var mesh = new Mesh { vertices = Enumerable.Range(0, 10).Select(i => new Vector3(i, i * i, 0)).ToArray(), uv = new Vector2[10], colors = new Color[10], subMeshCount = 2 };
		mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
		mesh.SetTriangles(new[] { 9, 4, 7 }, 1);
		// Copying submesh 1 (triangle 9, 4, 7) keeps only the used vertices, in ascending original
		// order 4, 7, 9. The triangle is renumbered to their new indices 2, 0, 1.
		var copy = MeshCreationHelper.CreateMesh(mesh, 1);
		Assert.Equal(new[] { 4f, 7, 9 }, copy.vertices.Select(v => v.x));
		Assert.Equal(new[] { 2, 0, 1 }, copy.triangles);
		// Normals are produced for the three copied vertices even though the source sets none.
		Assert.Equal(3, copy.normals.Length);
	}

	[Fact]
	public void MatrixScaleAndDeterminant()
	{
		// The upper 3×3 part gives -2 × (3·3 − 4·(−4)) = -50. The columns (-2,0,0), (0,3,-4) and
		// (0,4,3) have lengths 2, 5 and 5, so the scale drops the sign of the mirrored axis.
		var mirrored = new Matrix4x4 { m00 = -2, m11 = 3, m12 = 4, m21 = -4, m22 = 3 };
		Assert.Equal(-50, mirrored.GetDeterminant());
		Assert.Equal(new Vector3(2, 5, 5), mirrored.GetScale());
		// Scale is read per column: (0,1,0), (-2,0,0) and (0,0,3) give 1, 2 and 3, even with the
		// off-diagonal entries.
		Assert.Equal(new Vector3(1, 2, 3), new Matrix4x4 { m10 = 1, m01 = -2, m22 = 3 }.GetScale());
	}

	[Fact]
	public void MeshesAreColouredBelowTheirScript()
	{
		Start("2 tools");
		Do("wait 0.1");
		// Joins the colours of the Crowd mesh and the Fan skinned mesh: eight entries, all equal.
		var crowd = Find("Crowd").GetComponent<MeshFilter>().sharedMesh.colors.Concat(Find("Fan").GetComponent<SkinnedMeshRenderer>().sharedMesh.colors).ToArray();
		Assert.Equal(8, crowd.Length);
		Assert.All(crowd, c => Assert.Equal(crowd[0], c));
		// The flag's first vertex gets red 200/255 with full green, blue and alpha.
		Assert.Equal(new Color(200 / 255f, 1, 1, 1), Find("Flag").GetComponent<MeshFilter>().sharedMesh.colors[0]);
	}

	/// <summary>
	/// Reads the first component of the camera's HI, MID and LOW effect lists and writes 1 for each
	/// one that is enabled, giving three digits in HI, MID, LOW order.
	/// </summary>
	static string Groups()
	{
		var c = Camera.main.GetComponent<camara>();
		return string.Concat(new[] { c.efectosHI, c.efectosMID, c.efectosLOW }.Select(g => g[0].enabled ? "1" : "0"));
	}

	[Fact]
	public void CameraReflectsAndBlitsItsEdgeEffect()
	{
		Start("2 tools");
		Do("wait 1");
		// Counters are sampled after a one-second warm-up. The next second must add exactly 30
		// cubemap renders and 120 blits.
		int renders = Camera.main.cubemapRenders, blits = Graphics.blits;
		Do("wait 1");
		Assert.Equal(30, Camera.main.cubemapRenders - renders);
		Assert.Equal(120, Graphics.blits - blits);
		Assert.Equal(0.01f, (float)Graphics.material.properties["_Treshold"], 4);
		// The sign's material receives a cubemap RenderTexture as _Cube.
		Assert.True(Find("Sign").GetComponent<Renderer>().sharedMaterial.properties["_Cube"] is RenderTexture { isCubemap: true });
	}

	[Fact]
	public void QualityLevelSwitchesTheEffectGroups()
	{
		Start("2 tools");
		// Level 0 turns all groups off, 1 only LOW, 3 and 4 MID and LOW, and 5 all three. Stepping
		// from 5 down to 4 checks that HI switches off again.
		foreach (var (level, on) in new[] { (3, "011"), (0, "000"), (1, "001"), (5, "111"), (4, "011") })
		{
			Do("send GameManager setquality " + level, "wait 0.05");
			Assert.Equal(on, Groups());
		}
		// On Android, quality 0 enables HI alone, unlike the desktop result of 000.
		Start("2 tools", null, "GAME_PLATFORM=Android");
		Do("wait 0.05", "send GameManager setquality 0", "wait 0.05");
		Assert.Equal("100", Groups());
	}

	[Fact]
	public void UiPulsesShinesSpinsAndCounts()
	{
		Start("2 tools");
		Do("wait 0.4");
		var video = Find("Video_Coins").transform;
		var shine = video.GetComponent<ShineScript>().ImShine;
		float x = shine.position.x;
		// Video_Coins pulses: its scale is above 1.15 at 0.4 s and below 1.05 at 0.9 s, while the
		// shine image moves right.
		Assert.True(video.localScale.x > 1.15f);
		Assert.NotNull(video.GetComponent<Check_RewardedVideo>());
		Do("wait 0.5");
		Assert.True(video.localScale.x < 1.05f);
		Assert.True(shine.position.x > x);
		Assert.Equal(82.5f, Find("Coin").transform.eulerAngles.y, 1);
		// The skybox keeps its (90, 0, 0) rotation after the camera turns 45 degrees.
		Camera.main.transform.Rotate(0, 45, 0);
		Do("wait 0.05");
		Assert.Equal(new Vector3(90, 0, 0), Find("Skybox").transform.eulerAngles);
		Assert.Equal(2, Find("Crowd").GetComponent<Animation>()["Default Take"].speed);
		// The FPS label shows frame time with one decimal place, followed by the frame rate.
		Assert.Matches(@"^16\.\d ms \(60 fps\)$", Text("FPS"));
		// Clearing Should_Show hides the button on a later frame.
		Find("Video_Ad").GetComponent<Video_Ad_Button_Blink>().Should_Show = false;
		Do("wait 0.05");
		Assert.False(Play.Shown("Video_Ad"));
	}

	[Fact]
	public void ParticlesEndOrRestartAndThePoolReusesSparks()
	{
		Start("2 tools");
		Do("wait 1");
		// Explosion is still shown after one second, and the Effects object is gone after two.
		Assert.True(Play.Shown("Explosion"));
		Do("wait 1");
		Assert.Null(Find("Effects"));
		var sparkles = Find("Sparkles");
		// Re-enabling Sparkles does not start playback at once; it starts on the next frame.
		sparkles.SetActive(false);
		sparkles.SetActive(true);
		Assert.False(sparkles.GetComponent<ParticleSystem>().isPlaying);
		Engine.Frame();
		Assert.True(sparkles.GetComponent<ParticleSystem>().isPlaying);
		Do("send Sparkles Unlock");
		Assert.False(sparkles.GetComponent<CFX_InspectorHelp>().Locked);

		var pool = Pooler.instance;
		// The spawned object, reached through LastPooledObj, takes the given position, rotation
		// and scale.
		pool.SpawnObject("Spark", new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), Vector3.one * 2);
		var spark = pool.LastPooledObj.transform;
		Assert.True(spark.position == new Vector3(1, 2, 3) && spark.eulerAngles == new Vector3(0, 90, 0) && spark.localScale == Vector3.one * 2);
		// While the first spark is active, a second spawn hands out a different object.
		pool.SpawnObject("Spark");
		Assert.NotEqual(spark, pool.LastPooledObj.transform);
		// After VanishObjects the first spark is free again and is the one reused.
		pool.VanishObjects("Spark");
		pool.SpawnObject("Spark", Vector3.zero);
		Assert.Equal(spark, pool.LastPooledObj.transform);
		Do("wait 2");
		Assert.False(spark.gameObject.activeSelf);
		// After Clear the next spawn adds another clone, so three Spark(Clone) objects exist in
		// all.
		pool.Clear();
		pool.SpawnObject("Spark");
		Assert.Equal(3, Engine.Objects.Count(g => g.name == "Spark(Clone)"));
		// Spawning a name the pool does not know logs an error.
		Do("send Pooler SpawnObject Nothing");
		Assert.True(Logged("Error: No Object With That Name Has Been Added To The Pooler"));
	}

	[Fact]
	public void DeviceSettingsPickWhatShowsAndStays()
	{
		Start("2 tools");
		// On the default platform the phone layout and keys hint show, and every in-game Text uses
		// KartFont at size 17.
		Do("wait 5");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal("0101", Shown("TabletLayout", "PhoneLayout", "TouchHint", "KeysHint"));
		Assert.All(Find("InGameInterFace").GetComponentsInChildren<Text>(), t => Assert.Equal("KartFont 17", t.font.name + " " + t.fontSize));
		Assert.Equal("Loop_1", Find("Music_World_1(Clone)").GetComponent<AudioSource>().clip.name);
		// After a restart there are two FPS texts, both at size 17.
		Do("send GameManager restart", "wait 0.1");
		Assert.Equal(new[] { 17, 17 }, Engine.Objects.Where(g => g.name == "FPS").Select(g => g.GetComponent<Text>().fontSize));
		// Android with a 2048x1536@264 screen picks the tablet layout and touch hint instead.
		Start("2 tools", null, "GAME_PLATFORM=Android", "GAME_SCREEN=2048x1536@264");
		Do("wait 0.1");
		Assert.Equal("1010", Shown("TabletLayout", "PhoneLayout", "TouchHint", "KeysHint"));
	}
}
