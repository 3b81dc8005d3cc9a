/*
 * Boots scenes and checks that they run: scene 0 must pass from "boot" to "menu" within 8 s with
 * one Loading_Manager. Each of scenes 0 to 32, plus "loading" and "levels", must run 3 s without
 * logged errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
	[Fact]
	public void BootGoesOnToTheMainMenu()
	{
		Start("0");
		Assert.Equal("boot", Scene);
		Do("wait 8");
		Assert.Equal("menu", Scene);
		Assert.True(Shown("Panel_Main_Menu"));
		Assert.Single(Object.FindObjectsOfType<Loading_Manager>());
	}

	[Fact]
	public void EveryScenePlaysWithoutException()
	{
		foreach (var scene in Enumerable.Range(0, 33).Select(i => i.ToString()).Append("loading").Append("levels"))
		{
			Start(scene);
			Do("wait 3");
			Assert.True(Engine.errors.Count == 0, scene + ": " + string.Join("\n", Engine.errors));
		}
	}
}
