/*
 * Drives the store screen for kart and driver skins. It browses the texture lists on the main
 * camera's Colors_Textures, shows the matching buy, select or exclusive controls, and spends or
 * grants coins. Ownership, selection and the coin balance live in PlayerPrefs keys, and the
 * in-memory Money and selected indices are updated alongside them on each change. Kart index 9 and
 * driver index 12 are gated by the exclusive pack rather than coins. Driver indices 20 and 21 are
 * skipped while browsing unless their own keys are set. In-app purchases are started through
 * Unity_IAP, and PurchaseCallBack applies their results.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
    private int SelectedATV;
    private int SelectedPlayer;

    public Renderer rPlayer;
    public Renderer rATV;

    private Colors_Textures CT;

    /// <summary>
    /// Previewed indices, starting at the saved selection; each Show_Color method compares them
    /// with SelectedATV and SelectedPlayer to choose which controls to show.
    /// </summary>
    private int CurrentATV;
    private int CurrentPlayer;

    public int PricePlayer;
    public int PriceATV;

    public GameObject ButtonBuyATV;
    public GameObject ButtonSelectATV;

    public GameObject ButtonBuyPlayer;
    public GameObject ButtonSelectPlayer;

    public GameObject ExclusivePlayer;
    public GameObject ExclusiveATV;

    public Text T_PriceATV;
    public Text T_PricePlayer;

    public Text T_Money;

    /// <summary>
    /// Coin balance; every change in this class writes it back to the Current_Money key, and
    /// Video_Ad_Store also adds to it directly.
    /// </summary>
    public int Money;
    /// <summary>
    /// When set in the Inspector, Start wipes skin ownership for indices 1 to 14, both selections,
    /// the balance and the two completion flags.
    /// </summary>
    public bool resetData;

    public GameObject Prompt;

    /// <summary>
    /// Static flags that survive scene loads: PlayReady decides whether Start shows the race
    /// button, and LevelToLoad is the scene that GoToLevel loads.
    /// </summary>
    public static bool isPlay;
    public static bool PlayReady;
    public static int LevelToLoad;


    private bool BoughtSuperPack;
    private bool BoughtExclusive;


    public GameObject SuperPackButton, NoAdsButton;
    public MoreGames_Manager MGM;

    public GameObject ButtonUnlockAll;


    public GameObject ButtonPlay, ButtonRace;
    public enum PurchasableItems
    {
        Coins500, Coins1000, SuperPack, NoAds, Level6Unlock, Exclusive

    }
    // Use this for initialization
    void Start()
    {
        // Spawns the more-games canvas from Resources and keeps its manager for MoreGamesClick.
        GameObject go = Instantiate(Resources.Load("Canvas_MoreGames") as GameObject);
        MGM = go.GetComponent<MoreGames_Manager>();
        Prompt.SetActive(false);
        // UI_Manager.On_Next sets PlayReady after a race, which swaps play for race. It is cleared
        // right after, so a later visit shows play again.
        if (PlayReady)
        {
            ButtonPlay.SetActive(false);
            ButtonRace.SetActive(true);
        }
        else
        {
            ButtonPlay.SetActive(true);
            ButtonRace.SetActive(false);
        }

        PlayReady = false;

        // Time scale persists across scene loads, and UI_Manager.On_Pause sets it to 0, so it is
        // reset to normal speed here.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1.0f;

        // A stored flag counts as bought only when it equals 1; a missing key reads as 0.
        BoughtSuperPack = PlayerPrefs.GetInt("SuperPack", 0) == 1 ? true : false;
        BoughtExclusive = PlayerPrefs.GetInt("Excluisve", 0) == 1 ? true : false;

        if (BoughtSuperPack)
        {
            SuperPackButton.SetActive(false);
        }
        else
        {
            SuperPackButton.SetActive(true);

        }

        if (resetData)
        {
            // Only indices 1 to 14 are cleared; index 0 is marked as owned again just below, on
            // every start.
            for (int i = 1; i < 15; i++)
            {
                PlayerPrefs.SetInt("Atv_Bought_" + i, 0);
                PlayerPrefs.SetInt("Player_Bought_" + i, 0);
            }

            PlayerPrefs.SetInt("Selected_Player_Skin", 0);
            PlayerPrefs.SetInt("Selected_ATV_Skin", 0);
            PlayerPrefs.SetInt("Current_Money", 0);

            PlayerPrefs.SetInt("CompletedSnow", 0);
            PlayerPrefs.SetInt("CompletedGreen", 0);

            PlayerPrefs.Save();
        }

        // default, purchased
        PlayerPrefs.SetInt("Atv_Bought_0", 1);
        // This runs on every start, even right after a reset, so the first kart and driver can
        // always be selected.
        PlayerPrefs.SetInt("Player_Bought_0", 1);
        PlayerPrefs.Save();

        // Both texture lists come from the main camera, so that camera must carry a
        // Colors_Textures with its lists filled before Start runs.
        CT = Camera.main.GetComponent<Colors_Textures>();

        SelectedATV = PlayerPrefs.GetInt("Selected_ATV_Skin", 0);
        SelectedPlayer = PlayerPrefs.GetInt("Selected_Player_Skin", 0);

        // Previews begin on the saved selection, so both panels first read "Selected".
        CurrentATV = SelectedATV;
        CurrentPlayer = SelectedPlayer;

        Show_Color_ATV();
        Show_Color_Player();

        Money = PlayerPrefs.GetInt("Current_Money", 0);

        // An earlier unlock-all purchase is replayed on each start. It marks every coin-priced
        // skin as owned again and hides the unlock button.
        if (PlayerPrefs.GetInt("UnlockAll", 0) == 1)
        {
            OnBuy_UnlockAll();
        }
    }

    void Update()
    {
        // Rewritten every frame, so balance changes made by other scripts show up without a
        // refresh call.
        T_Money.text = "You Have : " + Money + " coins";
    }

    public void GoToLevel()
    {
        // UI_Manager.On_Next sets LevelToLoad before it loads this scene.
        FindObjectOfType<Loading_Manager>().Load_Level(LevelToLoad, 1.5f, true);
    }

    // When Click For Next ATV
    public void OnNext_ATV()
    {
        CurrentATV++;

        // Wraps around: with 12 kart textures, index 11 steps to 0.
        if (CurrentATV >= CT.Col_ATV.Count)
        {
            CurrentATV = 0;
        }

        Show_Color_ATV();
    }

    // When Click For Previous ATV
    public void OnPrevious_ATV()
    {
        CurrentATV--;

        if (CurrentATV < 0)
        {
            // Wraps to the last index, for example 11 when the list holds 12 textures.
            CurrentATV = CT.Col_ATV.Count - 1;
        }

        Show_Color_ATV();
    }

    // When Click on Select or Buy Button for ATV
    public void SelectOrPurchaseATV()
    {
        Debug.Log("Purchaser Calling SelectOrPurchase");
        // Kart 9 cannot be bought with coins. Until the exclusive pack is owned, the button starts
        // that in-app purchase instead.
        if (CurrentATV == 9)
        {
            if (!BoughtExclusive)
            {
                Debug.Log("Purchaser Calling Get Exclusive");
                GetExclusive();
            }
            else
            {
                Select_ATV();
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Atv_Bought_" + CurrentATV, 0) == 1)
            {
                // Its Available So Select It
                Select_ATV();
            }
            else
            {
                // Not Bought
                Purchase_ATV();
            }
        }
    }

    // When Click on Select Or BUY Button for player
    public void SelectOrPurchasePlayer()
    {
        // Driver 12 follows the same exclusive-pack rule as kart 9.
        if (CurrentPlayer == 12)
        {
            if (!BoughtExclusive)
            {
                GetExclusive();
            }
            else
            {
                Select_Player();
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Player_Bought_" + CurrentPlayer, 0) == 1)
            {
                // Its Available So Select It
                Select_Player();
            }
            else
            {
                // Not Bought
                Purchase_Player();
            }
        }
    }

    // Show Current ATV Color
    private void Show_Color_ATV()
    {
        // Writing to sharedMaterial changes the material asset itself, so every renderer using it
        // shows the new texture.
        rATV.sharedMaterial.mainTexture = CT.Col_ATV[CurrentATV];

        // The selected skin shows no buttons. Otherwise the exclusive flag (for index 9) or the
        // Atv_Bought key decides between select, buy and the exclusive notice.
        if (CurrentATV == SelectedATV)
        {
            ButtonBuyATV.SetActive(false);
            ButtonSelectATV.SetActive(false);
            ExclusiveATV.SetActive(false);
            T_PriceATV.text = "Selected";
        }
        else
        {
            if (CurrentATV == 9)
            {
                if (BoughtExclusive)
                {
                    ButtonBuyATV.SetActive(false);
                    ButtonSelectATV.SetActive(true);
                    ExclusiveATV.SetActive(false);
                    // Labels count from 1, so index 9 is shown as "Kart 10".
                    T_PriceATV.text = "Kart " + (CurrentATV + 1) + " Purchased";
                }
                else
                {
                    ExclusiveATV.SetActive(true);
                    ButtonBuyATV.SetActive(false);
                    ButtonSelectATV.SetActive(false);
                    T_PriceATV.text = "Available in Exclusive pack";
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("Atv_Bought_" + CurrentATV) == 1)
                {
                    ButtonBuyATV.SetActive(false);
                    ExclusiveATV.SetActive(false);
                    ButtonSelectATV.SetActive(true);
                    T_PriceATV.text = "Kart " + (CurrentATV + 1) + " Purchased";
                }
                else
                {
                    ButtonBuyATV.SetActive(true);
                    ButtonSelectATV.SetActive(false);
                    ExclusiveATV.SetActive(false);
                    T_PriceATV.text = "Cost " + PriceATV + " coins";
                }
            }
        }

    }

    //  Select ATV Color
    public void Select_ATV()
    {
        PlayerPrefs.SetInt("Selected_ATV_Skin", CurrentATV);
        PlayerPrefs.Save();
        // Once the field matches the preview, Show_Color_ATV hides both buttons and shows
        // "Selected".
        SelectedATV = CurrentATV;
        Show_Color_ATV();
    }

    // Purchase ATV Color
    public void Purchase_ATV()
    {
        // When the balance is too low, nothing is spent and the prompt panel is shown instead.
        if (Money >= PriceATV)
        {
            //Purchase
            Money -= PriceATV;

            PlayerPrefs.SetInt("Current_Money", Money);
            PlayerPrefs.SetInt("Atv_Bought_" + CurrentATV, 1);
            PlayerPrefs.Save();

            // Buying also selects the kart, which saves the choice and redraws the panel.
            Select_ATV();

            Show_Color_ATV();
        }
        else
        {
            Prompt.SetActive(true);
            // Get Money
            print("Dont Have enough money");
        }
    }

    public void OnNext_Player()
    {
        CurrentPlayer++;

        if (CurrentPlayer >= CT.Tex_Player.Count)
        {
            CurrentPlayer = 0;
        }


        // Index 20 is shown only when Memorial_IAP is 1, and index 21 only when
        // Purchased_SoccerDriver is 1; otherwise the method calls itself to step past them. For
        // example, from 19 with neither owned it lands on 22, or wraps to 0 if the list has 22
        // entries.
        if (CurrentPlayer == 20)
        {
            // memorial driver
            if (PlayerPrefs.GetInt("Memorial_IAP", 0) == 1)
            {
                Show_Color_Player();
            }
            else
            {
                OnNext_Player();
            }
        }
        else
            if (CurrentPlayer == 21)
        {
            // Mexico Soccer Driver
            if (PlayerPrefs.GetInt("Purchased_SoccerDriver", 0) == 1)
            {
                Show_Color_Player();
            }
            else
            {
                OnNext_Player();
            }
        }
        else
        {
            Show_Color_Player();
        }
    }

    public void OnPrevious_Player()
    {
        CurrentPlayer--;

        if (CurrentPlayer < 0)
        {
            CurrentPlayer = CT.Tex_Player.Count - 1;
        }

        // Mirrors OnNext_Player in the other direction: from 22 with neither driver owned, it
        // lands on 19.
        if (CurrentPlayer == 20)
        {
            // memorial driver
            if (PlayerPrefs.GetInt("Memorial_IAP", 0) == 1)
            {
                Show_Color_Player();
            }
            else
            {
                OnPrevious_Player();
            }
        }
        else
            if (CurrentPlayer == 21)
        {
            // Mexico Soccer Driver
            if (PlayerPrefs.GetInt("Purchased_SoccerDriver", 0) == 1)
            {
                Show_Color_Player();
            }
            else
            {
                OnPrevious_Player();
            }
        }
        else
        {
            Show_Color_Player();
        }


    }

    public void Purchase_Successfull_Memorial()
    {
    }
    public void GetSuperPack()
    {
        // Each purchase starter does nothing when no Unity_IAP object exists in the scene.
        Unity_IAP myIAPManager = FindObjectOfType<Unity_IAP>();
        if (myIAPManager)
        {
            myIAPManager.BuyNow_Super_Pack();

        }
    }
    public void GetExclusive()
    {
        Unity_IAP myIAPManager = FindObjectOfType<Unity_IAP>();
        if (myIAPManager)
        {
            myIAPManager.BuyNow_Exclusive_Set();
        }
    }

    public void Get500Coins()
    {

        Unity_IAP myIAPManager = FindObjectOfType<Unity_IAP>();
        if (myIAPManager)
        {
            myIAPManager.BuyNow_Coins_500();
        }
    }

    public void Get1000Coins()
    {
        Unity_IAP myIAPManager = FindObjectOfType<Unity_IAP>();
        if (myIAPManager)
        {
            myIAPManager.BuyNow_Coins_1000();
        }
    }

    public void NoAds()
    {
        Unity_IAP myIAPManager = FindObjectOfType<Unity_IAP>();
        if (myIAPManager)
        {
            myIAPManager.BuyNow_No_Ads();
        }
    }

    /// <summary>
    /// Grants coins outside PurchaseCallBack and saves the new balance at once.
    /// </summary>
    public void Add_250_Extra_Coins()
    {
        Money += 250;
        PlayerPrefs.SetInt("Current_Money", Money);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Applies a completed purchase to memory, PlayerPrefs and the store buttons; coin products add
    /// to Money and save the balance.
    /// </summary>
    public void PurchaseCallBack(PurchasableItems Item)
    {
        switch (Item)
        {
            case PurchasableItems.Coins1000:
                Money += 1000;
                PlayerPrefs.SetInt("Current_Money", Money);
                PlayerPrefs.Save();
                break;
            case PurchasableItems.Coins500:
                Money += 500;
                PlayerPrefs.SetInt("Current_Money", Money);
                PlayerPrefs.Save();
                break;
            case PurchasableItems.NoAds:
                NoAdsButton.SetActive(false);
                PlayerPrefs.SetInt("Purchase_No_Ads", 1);
                PlayerPrefs.Save();
                break;
            // The super pack combines 1000 coins with the no-ads effect, writing both the
            // SuperPack and Purchase_No_Ads keys.
            case PurchasableItems.SuperPack:
                Money += 1000;
                PlayerPrefs.SetInt("Current_Money", Money);
                SuperPackButton.SetActive(false);
                BoughtSuperPack = true;
                PlayerPrefs.SetInt("SuperPack", 1);
                NoAdsButton.SetActive(false);
                PlayerPrefs.SetInt("Purchase_No_Ads", 1);
                PlayerPrefs.Save();
                break;
            // Both panels are redrawn so that kart 9 and driver 12 switch from the exclusive
            // notice to a select button straight away.
            case PurchasableItems.Exclusive:
                BoughtExclusive = true;
                PlayerPrefs.SetInt("Excluisve", 1);
                PlayerPrefs.Save();
                Show_Color_Player();
                Show_Color_ATV();
                break;
        }
    }

    public void IAP_UnlockAll()
    {

        FindObjectOfType<Unity_IAP>().BuyNow_UnlockAll();
    }
    /// <summary>
    /// Marks every coin-priced driver and kart as owned in PlayerPrefs, skipping driver 12 and kart
    /// 9, which stay tied to the exclusive pack, and then redraws both panels.
    /// </summary>
    public void OnBuy_UnlockAll()
    {
        ButtonUnlockAll.SetActive(false);

        int p_count = CT.Tex_Player.Count;
        int atv_count = CT.Col_ATV.Count;

        // Allow All Drivers
        for (int i = 0; i < p_count; i++)
        {
            if (i != 12)
            {
                // Purchased Player information
                PlayerPrefs.SetInt("Player_Bought_" + i, 1);

                PlayerPrefs.Save();
            }
        }


        // Allow All ATVs
        for (int i = 0; i < atv_count; i++)
        {

            if (i != 9)
            {
                PlayerPrefs.SetInt("Atv_Bought_" + i, 1);
                PlayerPrefs.Save();
            }
        }

        Show_Color_ATV();
        Show_Color_Player();
    }




    // Show Current Player Color
    private void Show_Color_Player()
    {
        // Follows the same rules as Show_Color_ATV, with index 12 as the exclusive driver. Indices
        // 20 and 21 always offer a select button, since the browse methods step past them unless
        // their purchase keys are set.
        rPlayer.sharedMaterial.mainTexture = CT.Tex_Player[CurrentPlayer];

        if (CurrentPlayer == SelectedPlayer)
        {
            ButtonBuyPlayer.SetActive(false);
            ButtonSelectPlayer.SetActive(false);
            ExclusivePlayer.SetActive(false);
            T_PricePlayer.text = "Selected";
        }
        else
        {
            if (CurrentPlayer == 12)
            {
                // Exclusive Color
                if (BoughtExclusive)
                {
                    ButtonBuyPlayer.SetActive(false);
                    ButtonSelectPlayer.SetActive(true);
                    ExclusivePlayer.SetActive(false);
                    // Labels count from 1, so index 12 reads "Driver 13".
                    T_PricePlayer.text = "Driver " + (CurrentPlayer + 1) + " Purchased";
                }
                else
                {
                    ButtonBuyPlayer.SetActive(false);
                    ButtonSelectPlayer.SetActive(false);
                    ExclusivePlayer.SetActive(true);
                    T_PricePlayer.text = "Available in Exclusive pack";
                }
            }
            else
            {
                if (CurrentPlayer == 20)
                {
                    ButtonBuyPlayer.SetActive(false);
                    ButtonSelectPlayer.SetActive(true);
                    ExclusivePlayer.SetActive(false);
                    T_PricePlayer.text = "Driver USA Purchased";
                }
                else
                    if (CurrentPlayer == 21)
                {
                    ButtonBuyPlayer.SetActive(false);
                    ButtonSelectPlayer.SetActive(true);
                    ExclusivePlayer.SetActive(false);
                    T_PricePlayer.text = "Soccer Driver Purchased";
                }
                else
                    if (PlayerPrefs.GetInt("Player_Bought_" + CurrentPlayer) == 1)
                {
                    ButtonBuyPlayer.SetActive(false);
                    ButtonSelectPlayer.SetActive(true);
                    ExclusivePlayer.SetActive(false);
                    T_PricePlayer.text = "Driver " + (CurrentPlayer + 1) + " Purchased";
                }
                else
                {
                    ButtonBuyPlayer.SetActive(true);
                    ButtonSelectPlayer.SetActive(false);
                    ExclusivePlayer.SetActive(false);
                    T_PricePlayer.text = "Cost " + PricePlayer + " coins";
                }
            }
        }
    }

    //  Select Player Color
    public void Select_Player()
    {
        PlayerPrefs.SetInt("Selected_Player_Skin", CurrentPlayer);
        PlayerPrefs.Save();
        SelectedPlayer = CurrentPlayer;
        Show_Color_Player();
    }

    // Purchase Player Color
    public void Purchase_Player()
    {
        // Same flow as Purchase_ATV, using PricePlayer and the Player_Bought key of the previewed
        // driver.
        if (Money >= PricePlayer)
        {
            //Purchase
            Money -= PricePlayer;
            PlayerPrefs.SetInt("Current_Money", Money);
            PlayerPrefs.SetInt("Player_Bought_" + CurrentPlayer, 1);
            PlayerPrefs.Save();

            Select_Player();

            Show_Color_Player();
        }
        else
        {
            Prompt.SetActive(true);
            // Get Money
            print("Dont Have enough money");
        }
    }
    public void MoreGamesClick()
    {
        // MGM is assigned in Start, so this needs Start to have run first.
        MGM.OnMG_Click();
    }

    public void On_MainMenu()
    {
        // Sets a static flag on MainMenu before scene index 1 is loaded.
        MainMenu.FromStore = true;
        FindObjectOfType<Loading_Manager>().Load_Level(1, .1f, false);
    }
}
