/*
 * Registers seven store products with Unity IAP in Awake, and gives each product one parameterless
 * buy method that UI buttons can call. Purchases can only start after the store calls
 * OnInitialized, which stores the controller that BuyProductID needs. ProcessPurchase hands each
 * product to a Store or MainMenu found in the scene. For coins, world 6 and unlock-all, it writes
 * PlayerPrefs itself when the matching object is missing. It always reports the purchase as
 * Complete.
 */
using UnityEngine;
using UnityEngine.Purchasing;

    public class Unity_IAP : MonoBehaviour, IStoreListener
    {
    /// <summary>
    /// The product IDs are static and stay null until the first instance's Awake assigns them, so
    /// reading them earlier gives null.
    /// </summary>
    public static string Coins500;
    public static string Coins1000;
    public static string NoAds;
    public static string SuperPack;
    public static string UnlockLevel6;
    public static string ExclusiveSet;
    public static string UnlockAll;
    public static Unity_IAP instance;
    private IStoreController controller;

        // Awake is called when the script instance is being loaded to enable set up
        void Awake()
        {
        // Only the first instance of the Unity_IAP object is kept; redundant instances are destroyed.
        if (instance != null)
        {
            // Destroy(this) removes only this component; the GameObject it sits on stays.
            Destroy(this);
            return;
        }
        // Instantiate the Unity_IAP instance.
        instance = this;

        Coins500 = "buy500coins";
        Coins1000 = "buy1000coins";
        NoAds = "removeads";
        SuperPack = "getsuperpack";
        UnlockLevel6 = "unlockworld6";
        ExclusiveSet = "getexclusiveset";
        UnlockAll = "unlockall";

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(Coins500, ProductType.Consumable);
        builder.AddProduct(Coins1000, ProductType.Consumable);
        builder.AddProduct(NoAds, ProductType.NonConsumable);
        builder.AddProduct(SuperPack, ProductType.NonConsumable);
        builder.AddProduct(UnlockLevel6, ProductType.NonConsumable);
        builder.AddProduct(ExclusiveSet, ProductType.NonConsumable);
        builder.AddProduct(UnlockAll, ProductType.NonConsumable);
        // Initialization is asynchronous; its result arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
        }

    public void BuyNow_Coins_500() { BuyProductID(Coins500); }
    public void BuyNow_Coins_1000() { BuyProductID(Coins1000); }
    public void BuyNow_Super_Pack() { BuyProductID(SuperPack); }
    public void BuyNow_Exclusive_Set() { BuyProductID(ExclusiveSet); }
    public void BuyNow_World_6() { BuyProductID(UnlockLevel6); }
    public void BuyNow_No_Ads() { BuyProductID(NoAds); }
    public void BuyNow_UnlockAll() { BuyProductID(UnlockAll); }

    void BuyProductID(string productId)
    {
        // The controller is null until initialization succeeds, so a button press before then only
        // logs a message.
        if (controller == null)
        {
            Debug.Log("Purchase of " + productId + " failed: purchasing is not initialized");
            return;
        }
        controller.InitiatePurchase(controller.products.WithID(productId));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchasing failed to initialize: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        Store store = FindObjectOfType<Store>();
        MainMenu menu = FindObjectOfType<MainMenu>();
        Debug.Log("Purchased " + id);
        if (id == Coins500 || id == Coins1000)
        {
            int coins = id == Coins500 ? 500 : 1000;
            if (store)
                store.PurchaseCallBack(id == Coins500 ? Store.PurchasableItems.Coins500 : Store.PurchasableItems.Coins1000);
            else
            {
                // Example: buying buy500coins with no Store in the scene and a saved Current_Money
                // of 120 stores 620.
                PlayerPrefs.SetInt("Current_Money", PlayerPrefs.GetInt("Current_Money", 0) + coins);
                PlayerPrefs.Save();
            }
        }
        else if (id == SuperPack && store)
            store.PurchaseCallBack(Store.PurchasableItems.SuperPack);
        else if (id == ExclusiveSet && store)
            store.PurchaseCallBack(Store.PurchasableItems.Exclusive);
        else if (id == NoAds && store)
            store.PurchaseCallBack(Store.PurchasableItems.NoAds);
        else if (id == UnlockLevel6)
        {
            // World 6 is handed to MainMenu if one exists; otherwise the purchase flag is set and
            // World_6_Levels is reset to 0.
            if (menu)
                menu.Level6PurchaseCallback();
            else
            {
                PlayerPrefs.SetInt("Level6Purchase", 1);
                PlayerPrefs.SetInt("World_6_Levels", 0);
                PlayerPrefs.Save();
            }
        }
        else if (id == UnlockAll)
        {
            // The UnlockAll flag is saved before any Store is told, so it persists even when no
            // Store is present.
            PlayerPrefs.SetInt("UnlockAll", 1);
            PlayerPrefs.Save();
            if (store)
                store.OnBuy_UnlockAll();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
      

    /// <summary>
    /// This parameterless overload is not the listener callback; it only writes a fixed set of
    /// PlayerPrefs values.
    /// </summary>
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
