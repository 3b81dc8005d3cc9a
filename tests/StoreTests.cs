/*
 * Exercises the store scene (32) for karts and drivers: browsing wraps around, coin purchases,
 * selection, the exclusive-set items and the drivers listed only once bought. Kart and Driver read
 * the texture names on the Store's renderers. Prices and states come from the KartPrice and
 * DriverPrice texts, and Pref gives -999 for keys never written.
 */
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests
{
	static string Kart => Camera.main.GetComponent<Store>().rATV.sharedMaterial.mainTexture.name;
	static string Driver => Camera.main.GetComponent<Store>().rPlayer.sharedMaterial.mainTexture.name;

	[Fact]
	public void KartsWrapAroundWithTheirState()
	{
		Start("32", new[] { "Atv_Bought_1=1" });
		Do("wait 0.1");
		// Kart 0 is selected by default, and the preset Atv_Bought_1 makes the next kart show as
		// purchased with SelectKart.
		Assert.Equal("Selected", Text("KartPrice"));
		Do("click NextKart");
		Assert.Equal("Kart_1", Kart);
		Assert.Equal("Kart 2 Purchased", Text("KartPrice"));
		Assert.True(Shown("SelectKart") && !Shown("BuyKart"));
		Do("click NextKart");
		// The third kart is not owned and costs 1000, so BuyKart replaces SelectKart.
		Assert.Equal("Cost 1000 coins", Text("KartPrice"));
		Assert.True(Shown("BuyKart") && !Shown("SelectKart"));
		// Three steps back from kart index 2 wrap through 1 and 0 to 9, and ten steps forward come
		// back to 9.
		Do("click PreviousKart", "click PreviousKart", "click PreviousKart");
		Assert.Equal("Kart_9", Kart);
		for (int i = 0; i < 10; i++) Do("click NextKart");
		Assert.Equal("Kart_9", Kart);
	}

	[Fact]
	public void KartsAreBoughtWithCoinsOrSelected()
	{
		Start("32", new[] { "Current_Money=1500" });
		// Buying the second kart takes 1500 - 1000 = 500 coins, marks it bought and selects it.
		Do("wait 0.1", "click NextKart", "click BuyKart");
		Assert.Equal(500, Pref("Current_Money"));
		Assert.Equal(1, Pref("Atv_Bought_1"));
		Assert.Equal(1, Pref("Selected_ATV_Skin"));
		Assert.Equal("Selected", Text("KartPrice"));
		Do("wait 0.1");
		Assert.Equal("You Have : 500 coins", Text("StoreMoney"));
		// The next kart costs 1000 against 500 held, so a prompt shows and nothing is bought or
		// spent.
		Do("click NextKart", "click BuyKart");
		Assert.True(Shown("Prompt"));
		Assert.Equal(-999, Pref("Atv_Bought_2"));
		Assert.Equal(500, Pref("Current_Money"));
		Do("click PreviousKart", "click PreviousKart", "click SelectKart");
		Assert.Equal(0, Pref("Selected_ATV_Skin"));
	}

	[Fact]
	public void KartTenAndDriverThirteenComeWithTheExclusiveSet()
	{
		Start("32", new[] { "Current_Money=5000" });
		// The tenth kart cannot be bought with coins, even with 5000; only the exclusive set
		// offers it.
		Do("wait 0.1", "click PreviousKart");
		Assert.Equal("Available in Exclusive pack", Text("KartPrice"));
		Assert.True(Shown("ExclusiveKart") && !Shown("BuyKart") && !Shown("SelectKart"));
		for (int i = 0; i < 12; i++) Do("click NextDriver");
		Assert.Equal("Available in Exclusive pack", Text("DriverPrice"));
		// SelectOrPurchaseATV on that kart starts the exclusive purchase, which fails unpaid and
		// selects nothing.
		Do("send Camera SelectOrPurchaseATV", "wait 0.1");
		Assert.True(Logged("Purchase of getexclusiveset failed"));
		Assert.Equal(-999, Pref("Selected_ATV_Skin"));
		// With the Excluisve pref set, the tenth kart is owned and selecting it stores index 9.
		Start("32", new[] { "Excluisve=1" });
		Do("wait 0.1", "click PreviousKart");
		Assert.Equal("Kart 10 Purchased", Text("KartPrice"));
		Do("click SelectKart");
		Assert.Equal(9, Pref("Selected_ATV_Skin"));
	}

	[Fact]
	public void DriversTwentyAndTwentyOneShowOnlyWhenBought()
	{
		Start("32");
		// Without purchase prefs, the list wraps from driver 0 back to Driver_19.
		Do("wait 0.1", "click PreviousDriver");
		Assert.Equal("Driver_19", Driver);
		for (int i = 0; i < 1; i++) Do("click NextDriver");
		Assert.Equal("Driver_0", Driver);
		// Memorial_IAP adds Driver_20 and Purchased_SoccerDriver adds Driver_21 to the end of the
		// list.
		Start("32", new[] { "Memorial_IAP=1" });
		Do("wait 0.1", "click PreviousDriver");
		Assert.Equal("Driver_20", Driver);
		Assert.Equal("Driver USA Purchased", Text("DriverPrice"));
		Start("32", new[] { "Purchased_SoccerDriver=1" });
		Do("wait 0.1", "click PreviousDriver");
		Assert.Equal("Driver_21", Driver);
		Assert.Equal("Soccer Driver Purchased", Text("DriverPrice"));
	}

	[Fact]
	public void DriversAreBoughtWithCoins()
	{
		Start("32", new[] { "Current_Money=600" });
		Do("wait 0.1", "click NextDriver");
		Assert.Equal("Cost 500 coins", Text("DriverPrice"));
		// Buying driver 1 takes 600 - 500 = 100 coins and selects it; the next driver cannot be
		// afforded, so only the prompt shows.
		Do("click BuyDriver");
		Assert.Equal(100, Pref("Current_Money"));
		Assert.Equal(1, Pref("Player_Bought_1"));
		Assert.Equal(1, Pref("Selected_Player_Skin"));
		Do("click NextDriver", "click BuyDriver");
		Assert.True(Shown("Prompt"));
		Assert.Equal(-999, Pref("Player_Bought_2"));
	}

	[Fact]
	public void CoinsAreAdded()
	{
		Start("32", new[] { "Current_Money=10" });
		// Add250 raises 10 to 260, shown in both money texts.
		Do("wait 0.1", "click Add250", "wait 0.1");
		Assert.Equal(260, Pref("Current_Money"));
		Assert.Equal("You Have : 260 coins", Text("StoreMoney"));
		Assert.Equal("260 Coins", Text("Coins"));
	}

	[Fact]
	public void DefaultSkinsAreOwnedAndResetClearsPurchases()
	{
		Start("32");
		Do("wait 0.1");
		// The first kart and driver are always marked bought on start.
		Assert.Equal(1, Pref("Atv_Bought_0"));
		Assert.Equal(1, Pref("Player_Bought_0"));
		// The "reset" word passed to Boot sets purchases, money and the selected kart back to 0.
		Start("32 reset", new[] { "Atv_Bought_3=1", "Player_Bought_2=1", "Current_Money=900", "Selected_ATV_Skin=3" });
		Do("wait 0.1");
		Assert.Equal(0, Pref("Atv_Bought_3"));
		Assert.Equal(0, Pref("Player_Bought_2"));
		Assert.Equal(0, Pref("Current_Money"));
		Assert.Equal(0, Pref("Selected_ATV_Skin"));
	}
}
