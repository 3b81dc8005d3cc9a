/*
 * Runs scenes with GAME_WEB pointing at a folder of web files: either Web itself or a per-test
 * copy edited through CopyOfWeb. This lets a test change or delete the files it serves without
 * touching the shared folder. The tests cover the version check, the country-based cookie popup,
 * the more-games list, cross promotion and the country table. Starting without GAME_WEB exercises
 * the paths where nothing can be read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class WebTests
{
	/// <summary>A copy of the web folder, changed by EDIT (given the copy's path).</summary>
	static string CopyOfWeb(Action<string> edit)
	{
		// Each copy gets its own GUID-named temp folder, so edits never leak between tests.
		// Relative paths keep the host/path layout.
		var dir = Path.Combine(Path.GetTempPath(), "kart-tests", Guid.NewGuid().ToString("N"));
		foreach (var file in Directory.GetFiles(Web, "*", SearchOption.AllDirectories))
		{
			var to = Path.Combine(dir, Path.GetRelativePath(Web, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		// The edit runs after every file is copied, so it can overwrite or delete any of them.
		edit(dir);
		return dir;
	}

	static string Cookie => Find("CookieText").GetComponent<GUIText>().text;

	[Fact]
	public void VersionCheckShowsTheUpdatePanelOnlyForANewerVersion()
	{
		// A served version of 2.0 and one of 1.0.1 both show the update panel; the unedited folder
		// shows none.
		Start("0", null, "GAME_WEB=" + CopyOfWeb(d => File.WriteAllText(Path.Combine(d, "updates.example/kart/version.txt"), "2.0")));
		Do("wait 1");
		Assert.True(Shown("UpdateGamePanel"));
		Do("click GoToStore");
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.kart", Engine.opened);
		// Closing the popup lets start-up reach the menu within six seconds.
		Do("click ClosePopup", "wait 6");
		Assert.Equal("menu", Scene);
		Start("0", null, "GAME_WEB=" + CopyOfWeb(d => File.WriteAllText(Path.Combine(d, "updates.example/kart/version.txt"), "1.0.1")));
		Do("wait 1");
		Assert.True(Shown("UpdateGamePanel"));
		Start("0", null, "GAME_WEB=" + Web);
		Do("wait 1");
		Assert.False(Shown("UpdateGamePanel"));
		Assert.True(Shown("Loading_Screen"));
		// Without GAME_WEB the version file cannot be read, and the error is logged.
		Start("0");
		Do("wait 0.1");
		Assert.True(Logged("Error With text file"));
	}

	[Fact]
	public void CookieTextForTheCountryThenAccept()
	{
		Start("0", null, "GAME_WEB=" + Web);
		Do("wait 1");
		var popup = Find("CookieText").GetComponent<cookiePopup>();
		// The popup resolves country DE at 52.52, 13.405 and picks the German text.
		Assert.Equal(("DE", 52.52f, 13.405f), (popup.countryCode, popup.lat, popup.lng));
		Assert.StartsWith("Wir verwenden Cookies", Cookie);
		Assert.Contains("<b><color=cyan>http://games.example/privacy/</color></b>", Cookie);
		// The text is wrapped into several lines, none longer than 110 characters.
		Assert.All(Cookie.Split('\n'), line => Assert.True(line.Length <= 80 + 30));
		Assert.True(Cookie.Split('\n').Length > 1);
		// The first touch opens the privacy link; the second opens nothing.
		Do("touch 960 400", "touch 100 1000");
		Assert.Equal(new[] { "http://games.example/privacy/" }, Engine.opened);
		// Touching near the top accepts. The pref becomes 1, no further URL opens and the menu
		// loads.
		Do("touch 960 100", "wait 0.1");
		Assert.Equal(1, Pref("cookieAccepted"));
		Assert.Single(Engine.opened);
		Assert.Equal("menu", Scene);
		// With cookieAccepted already stored, the popup is skipped.
		Start("0", new[] { "cookieAccepted=1" }, "GAME_WEB=" + Web);
		Do("wait 0.1");
		Assert.Equal("menu", Scene);
	}

	[Fact]
	public void MissingCookieTextsFallBackToTheContinentThenGoOn()
	{
		// Without the country file the continent text is used. Without both files, noCookie is
		// stored and start-up still reaches the menu.
		Start("0", null, "GAME_WEB=" + CopyOfWeb(d => File.Delete(Path.Combine(d, "games.example/CookieTest/DE.txt"))));
		Do("wait 1");
		Assert.Contains("(Europe)", Cookie);
		Start("0", null, "GAME_WEB=" + CopyOfWeb(d =>
		{
			File.Delete(Path.Combine(d, "games.example/CookieTest/DE.txt"));
			File.Delete(Path.Combine(d, "games.example/CookieTest/EU.txt"));
		}));
		Do("wait 1");
		Assert.Equal(1, Pref("noCookie"));
		Assert.Equal("menu", Scene);
	}

	[Fact]
	public void MoreGamesListsTheGamesInTheStore()
	{
		var web = CopyOfWeb(d => { });
		Start("32", null, "GAME_WEB=" + web);
		Do("wait 0.1");
		// The list file is located from the recorded request and rewritten before the wait.
		// Entries are split on | and each has four lines: name, icon URL, page URL and
		// description.
		var list = new Uri(WWW.requests.Last(u => u.Contains("MoreGamesFiles")));
		File.WriteAllText(Path.Combine(web, list.Host, list.AbsolutePath.TrimStart('/')),
			"Kart Cup\nhttp://games.example/MoreGamesFiles/icon1.png\nhttp://games.example/cup/\nRace the cup.|" +
			"Bike Trail\nhttp://games.example/MoreGamesFiles/icon2.png\nhttp://games.example/bike/\nRide the hills.");
		Do("wait 1", "click MoreGames");
		Assert.Equal("Kart Cup", Text("Name0"));
		Assert.Equal("Ride the hills.", Text("Description1"));
		Assert.Equal("icon2.png", Find("Icon1").GetComponent<RawImage>().texture.name);
		// With two entries, the third slot stays hidden.
		Assert.False(Shown("Game2"));
		Do("click PlayGame1");
		Assert.Contains("http://games.example/bike/", Engine.opened);
		// Escape disables the more-games canvas rather than removing it.
		Do("key Escape");
		Assert.False(Find("Canvas_MoreGames(Clone)").GetComponent<Canvas>().enabled);
	}

	[Fact]
	public void CrossPromoShowsItsThumbnailOrStaysHidden()
	{
		Start("1", null, "GAME_WEB=" + Web);
		Do("wait 0.5");
		// With web data the promo is fully visible. Its thumbnail is 8×8, with pixel (3, 3) at 40,
		// 80, 200.
		Assert.Equal(1, Find("CrossPromo").GetComponent<CanvasGroup>().alpha);
		var thumb = (Texture2D)Find("PromoImage").GetComponent<RawImage>().texture;
		Assert.Equal((8, 8), (thumb.width, thumb.height));
		Assert.Equal(new Color32(40, 80, 200, 255), (Color32)thumb.GetPixel(3, 3));
		Do("click PromoButton");
		Assert.Contains("http://promo.example/games/page/", Engine.opened);
		// Without GAME_WEB the promo stays at alpha 0.
		Start("1");
		Do("wait 0.5");
		Assert.Equal(0, Find("CrossPromo").GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void CountryTableLooksUpEachContinent()
	{
		var data = new CountryData();
		// One country per continent code. Unknown codes give empty strings from both lookups.
		foreach (var (code, continent) in new[] { ("EG", "AF"), ("AQ", "AN"), ("JP", "AS"), ("FR", "EU"), ("US", "NA"), ("AU", "OC"), ("BR", "SA") })
			Assert.Equal(continent, data.GetContinentName(code));
		Assert.Equal("France", data.GetCountryName("FR"));
		Assert.Equal("", data.GetCountryName("XX"));
		Assert.Equal("", data.GetContinentName("XX"));
	}
}
