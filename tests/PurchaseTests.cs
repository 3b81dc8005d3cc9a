/*
 * Checks in-app purchases in the store (scene 32), the menu (1) and a race (2) by switching
 * UnityPurchasing.paid, which Start resets to false. Unpaid buys must log a PaymentDeclined
 * failure for each product id and leave every reward pref at zero or unset. Paid buys must write
 * their prefs, hide the bought offers and change the coin totals.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PurchaseTests
{
	[Fact]
	public void UnpaidPurchasesGrantNothing()
	{
		Start("32");
		// PreviousKart moves to the tenth kart, where the ExclusiveKart button is shown.
		Do("wait 0.1", "click PreviousKart");
		foreach (var button in new[] { "SuperPack", "ExclusiveKart", "Get500Coins", "Get1000Coins", "NoAds", "UnlockAll" })
			Do("click " + button, "wait 0.1");
		foreach (var id in new[] { "getsuperpack", "getexclusiveset", "buy500coins", "buy1000coins", "removeads", "unlockall" })
			Assert.True(Logged("Purchase of " + id + " failed: PaymentDeclined"), id);
		Start("1");
		Do("wait 0.1", "click Coins500", "click SpecialDeal", "click Play", "click PurchaseLevel6", "wait 0.1");
		Start("2");
		Do("wait 0.1", "send FinishMenu OnClick_1000_Coins", "click PauseButton", "click PauseUnlockAll", "wait 0.1");
		Assert.True(Logged("Purchase of buy1000coins failed") && Logged("Purchase of unlockall failed"));
		// Pref returns -999 for a key never written, so "<= 0" accepts both unset and zero.
		foreach (var key in new[] { "Current_Money", "SuperPack", "Excluisve", "UnlockAll", "Level6Purchase", "Purchase_No_Ads" })
			Assert.True(Pref(key) <= 0, key);
	}

	[Fact]
	public void PaidPurchasesAreGrantedInTheStore()
	{
		Start("32");
		// Paid is set after Start, since Start clears it.
		UnityPurchasing.paid = true;
		Do("wait 0.1", "click NoAds", "wait 0.1");
		Assert.Equal(1, Pref("Purchase_No_Ads"));
		Assert.False(Shown("NoAds"));
		Assert.Equal(-999, Pref("Level6Purchase"));
		Do("click Get500Coins", "wait 0.1", "click Get1000Coins", "wait 0.1");
		// 500 + 1000 coins give 1500, held both by the Store component and in the pref.
		Assert.Equal(1500, Camera.main.GetComponent<Store>().Money);
		Assert.Equal(1500, Pref("Current_Money"));
		Do("click SuperPack", "wait 0.1");
		// SuperPack adds 1000 coins (1500 to 2500), and the no-ads flag stays at 1.
		Assert.Equal(2500, Pref("Current_Money"));
		Assert.Equal(1, Pref("SuperPack"));
		Assert.Equal(1, Pref("Purchase_No_Ads"));
		Assert.False(Shown("SuperPack"));
		Do("click PreviousKart", "click ExclusiveKart", "wait 0.1");
		Assert.Equal(1, Pref("Excluisve"));
		Assert.Equal("Kart 10 Purchased", Text("KartPrice"));
		// Twelve NextDriver clicks from the first driver reach driver 13, which the exclusive set
		// grants.
		for (int i = 0; i < 12; i++) Do("click NextDriver");
		Assert.Equal("Driver 13 Purchased", Text("DriverPrice"));
		Do("click UnlockAll", "wait 0.1");
		Assert.Equal(1, Pref("UnlockAll"));
		Assert.False(Shown("UnlockAll"));
		// UnlockAll also marks kart index 8 and driver index 19 as bought.
		Assert.Equal(1, Pref("Atv_Bought_8"));
		Assert.Equal(1, Pref("Player_Bought_19"));
		Do("click PlayButton", "wait 6");
		Assert.False(Interactable("SpecialDeal"));
		Do("click W1L1", "wait 6");
		Assert.Equal("Level_1_1", Scene);
		// After the no-ads purchase, loading a level shows no interstitial.
		Assert.False(Logged("Show Interstitial() called"));
	}

	[Fact]
	public void PaidWorldSixAndCoinsElsewhere()
	{
		Start("1");
		UnityPurchasing.paid = true;
		Do("wait 0.1", "click Play", "click PurchaseLevel6", "wait 0.1");
		Assert.Equal(1, Pref("Level6Purchase"));
		// Buying world six leaves World_6_Levels at 0, yet W6L1 opens and its lock hides.
		Assert.Equal(0, Pref("World_6_Levels"));
		Assert.True(Interactable("W6L1"));
		Assert.False(Shown("Level6Lock"));
		Start("2");
		UnityPurchasing.paid = true;
		Do("wait 0.1", "click PauseButton", "click Pause500", "wait 0.1");
		Assert.Equal(500, Pref("Current_Money"));
	}
}
