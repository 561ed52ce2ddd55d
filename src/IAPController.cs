using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// This is a persistent singleton. The store references are static, so they are shared by every
/// instance.
/// </summary>
public class IAPController : MonoBehaviour, IStoreListener
{
	public static IAPController Instance;

	/// <summary>
	/// The first instance wins and survives scene loads. Any later copy, such as one made when its
	/// scene loads again, destroys itself, so Instance keeps pointing at the first.
	/// </summary>
	private static bool created = false;

	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	
	public static string IDConsumableCoinPack1 = "CoinPack1";
	public static string IDConsumableCoinPack2 = "CoinPack2";
	public static string IDConsumableCoinPack3 = "CoinPack3";
	public static string IDConsumableCoinPack4 = "CoinPack4";
	public static string IDConsumableCoinPack5 = "CoinPack5";
    
    public static string IDNonConsumableRemoveAd = "RemovingAds";
    public static string IDNonConsumableHiThere = "HiThereCoinPack";
	
	[SerializeField]
	string AppleConsumableCoinPack1;
	[SerializeField]
	string AppleConsumableCoinPack2;
	[SerializeField]
	string AppleConsumableCoinPack3;
	[SerializeField]
	string AppleConsumableCoinPack4;
	[SerializeField]
	string AppleConsumableCoinPack5;
	
    [SerializeField]
    string AppleNonConsumableRemoveAd;

    [SerializeField]
    string AppleNonConsumableHiThere;
	
	
	
	[SerializeField]
	string AndroidConsumableCoinPack1;
	[SerializeField]
	string AndroidConsumableCoinPack2;
	[SerializeField]
	string AndroidConsumableCoinPack3;
	[SerializeField]
	string AndroidConsumableCoinPack4;
	[SerializeField]
	string AndroidConsumableCoinPack5;

    [SerializeField]
    string AndroidNonConsumableRemoveAd;

    [SerializeField]
    string AndroidNonConsumableHiThere;

	private GameObject ObjectToReturn;
	void Awake()
	{
		if(!created)
		{			
			DontDestroyOnLoad(this.gameObject);
			created = true;	
			Instance = this;
		}
		else
		{		
			Destroy(this.gameObject);	
		}
		
	}

	void Start()
	{
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
	}

    /// <summary>
    /// Initialize is asynchronous. Until OnInitialized stores both references, buying and restoring
    /// only log and return. Each product pairs its general ID with the serialized Apple and Google
    /// store IDs.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        
        builder.AddProduct(IDConsumableCoinPack1, ProductType.NonConsumable, new IDs{
			{AppleConsumableCoinPack1, "AppleAppStore"},
			{AndroidConsumableCoinPack1, "GooglePlay"}
		});
        builder.AddProduct(IDConsumableCoinPack2, ProductType.NonConsumable, new IDs{
			{AppleConsumableCoinPack2, "AppleAppStore"},
			{AndroidConsumableCoinPack2, "GooglePlay"}
		});
        
        builder.AddProduct(IDConsumableCoinPack3, ProductType.NonConsumable, new IDs{
			{AppleConsumableCoinPack3, "AppleAppStore"},
			{AndroidConsumableCoinPack3, "GooglePlay"}
		});



        builder.AddProduct(IDConsumableCoinPack4, ProductType.NonConsumable, new IDs{
			{AppleConsumableCoinPack4, "AppleAppStore"},
			{AndroidConsumableCoinPack4, "GooglePlay"}
		});

        builder.AddProduct(IDConsumableCoinPack5, ProductType.NonConsumable, new IDs{
			{AppleConsumableCoinPack5, "AppleAppStore"},
			{AndroidConsumableCoinPack5, "GooglePlay"}
		});

        
        builder.AddProduct(IDNonConsumableRemoveAd, ProductType.NonConsumable, new IDs{
			{AppleNonConsumableRemoveAd, "AppleAppStore"},
			{AndroidNonConsumableRemoveAd, "GooglePlay"}
		});

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Restoring runs only on Apple platforms. Restored products arrive through ProcessPurchase,
    /// the same handler used for new purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

	
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Products are matched by exact ordinal ID. Each branch saves PlayerPrefs before messaging
    /// ObjectToReturn, so the reward is stored before the receiving object is notified.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, IDConsumableCoinPack1, StringComparison.Ordinal))
        {
            // A coin pack has been purchased, add its coins to the player's balance.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Packs 1 to 5 read IAPReturnCoins[0] to [4], so that array needs at least five
            // entries.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + SDKIDs.IAPReturnCoins[0]);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("CoinPack1Purchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IDConsumableCoinPack2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + SDKIDs.IAPReturnCoins[1]);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("CoinPack2Purchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IDConsumableCoinPack3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + SDKIDs.IAPReturnCoins[2]);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("CoinPack3Purchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IDConsumableCoinPack4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + SDKIDs.IAPReturnCoins[3]);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("CoinPack4Purchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IDConsumableCoinPack5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + SDKIDs.IAPReturnCoins[4]);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("CoinPack5Purchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IDNonConsumableRemoveAd, StringComparison.Ordinal))
        {
            // Ad removal has been purchased, remember it for the player.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The flag is stored as 1, so a repeated delivery leaves the same state.
            PlayerPrefs.SetInt("AdRemoved", 1);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("RemoveAdPurchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IDNonConsumableHiThere, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PlayerPrefs.SetInt("HiThereCoinAccepted", 1);
            // This pack grants a fixed 600 coins rather than reading from IAPReturnCoins.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 600);
            PlayerPrefs.Save();
            ObjectToReturn.SendMessage("HiTherePurchased");
        }
        else
        {
            // Or ... an unknown product has been purchased by this user.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // The purchase has been fully handled.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only the failure is logged. ObjectToReturn receives no message on this path.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
    /// <summary>
    /// IDs 0 to 4 buy coin packs 1 to 5, 5 removes ads and 6 buys HiThere. Other IDs buy nothing,
    /// but they still replace ObjectToReturn.
    /// </summary>
    public void BuyNonConsumable(int ID, GameObject ToReturn)
    {
        // Only one receiver is kept, so every purchase result goes to the object from the most
        // recent call.
        ObjectToReturn = ToReturn;

        switch (ID)
        {
            case 0:
                BuyProductID(IDConsumableCoinPack1);
                break;

            case 1:
                BuyProductID(IDConsumableCoinPack2);
                break;

            case 2:
                BuyProductID(IDConsumableCoinPack3);
                break;

            case 3:
                BuyProductID(IDConsumableCoinPack4);
                break;

            case 4:
                BuyProductID(IDConsumableCoinPack5);
                break;

            case 5:
                BuyProductID(IDNonConsumableRemoveAd);
                break;


            case 6:
                BuyProductID(IDNonConsumableHiThere);
                break;
        }
    }

    /// <summary>
    /// Each of these helpers matches one case of BuyNonConsumable.
    /// </summary>
    private void BuyCoinPack1(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDConsumableCoinPack1);
    }

    private void BuyCoinPack2(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDConsumableCoinPack2);
    }

    private void BuyCoinPack3(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDConsumableCoinPack3);
    }

    private void BuyCoinPack4(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDConsumableCoinPack4);
    }

    private void BuyCoinPack5(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDConsumableCoinPack5);
    }

    private void BuyRemoveAd(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDNonConsumableRemoveAd);
    }

    private void BuyHiThere(GameObject ToReturn)
    {
        ObjectToReturn = ToReturn;
        BuyProductID(IDNonConsumableHiThere);
    }
    /// <summary>
    /// The product must exist for the current store and report availableToPurchase. Otherwise the
    /// call only logs.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
	
}
