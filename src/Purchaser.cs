using UnityEngine;
using UnityEngine.Purchasing;

    public class Purchaser : MonoBehaviour
    {
    public static string Coins500;
    public static string Coins1000;
    public static string NoAds;
    public static string SuperPack;
    public static string UnlockLevel6;
    public static string ExclusiveSet;
    public static Purchaser instance;

        // Awake is called when the script instance is being loaded to enable set up
        void Awake()
        {
        // Only the first instance of the Purchaser object is kept; redundant instances are destroyed.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        // Instantiate the Purchaser instance.
        instance = this;

        Coins500 = "buy500coins";
        Coins1000 = "buy1000coins";
        NoAds = "removeads";
        SuperPack = "getsuperpack";
        UnlockLevel6 = "unlockworld6";
        ExclusiveSet = "getexclusiveset";
        }
      

    public void OnInitialized()
        {
        PlayerPrefs.SetInt("Excluisve", 1);
        PlayerPrefs.SetInt("SuperPack", 1);
        PlayerPrefs.SetInt("Ads", 1);
        PlayerPrefs.SetInt("Ads", 1);
        PlayerPrefs.SetInt("World_6_Levels", 0);

        }

        public static void ProcessPurchase()
        {
        
        }


    

    }
