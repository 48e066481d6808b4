/*
 * Wraps Unity IAP for three consumable coin packs. Start builds a product configuration and
 * initializes purchasing asynchronously, and Unity calls OnInitialized with the controller that
 * later purchases need. BuyConsumable maps a numeric ID to a product and starts the purchase. The
 * store answers through ProcessPurchase, which raises iapSuccessful with the pack's coin amount,
 * or through OnPurchaseFailed, which raises iapFailed. Purchases are reported Complete at once, so
 * crediting depends entirely on the event subscriber.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    #region Variables

    /// <summary>
    /// Both fields are null until OnInitialized runs, and IsInitialized requires both to be set.
    /// </summary>
    private IStoreController m_StoreController; // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    #endregion Variables

    #region Delegates

    /// <summary>
    /// Carries the number of coins in the purchased pack: 4, 25 or 60.
    /// </summary>
    public delegate void IAPSuccessful(int addCoins);

    public event IAPSuccessful iapSuccessful;

    public delegate void IAPNotSuccessful();

    /// <summary>
    /// Raised on a store-reported failure and when a purchase is attempted before initialization.
    /// </summary>
    public event IAPNotSuccessful iapFailed;

    #endregion Delegates

    #region IAPManager MonoBehaviour Functions

    private void Awake()
    {
        // Survives scene loads, so the store connection is set up only once.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    #endregion IAPManager MonoBehaviour Functions
    #region In-App Purchase

    /// <summary>
    /// Callback for Initialize this instance.
    /// </summary>
    private void InitializePurchasing()
    {
        // If already intialized, then return
        if (IsInitialized()) { return; }

        // Add product to builder
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The three product strings must match exactly the ones compared in ProcessPurchase and
        // BuyConsumable. A mismatch leaves a purchase unmapped.
        builder.AddProduct("com.meldavan.moomooarcade.4consumablecoins", ProductType.Consumable);
        builder.AddProduct("com.meldavan.moomooarcade.25consumablecoins", ProductType.Consumable);
        builder.AddProduct("com.meldavan.moomooarcade.60consumablecoins", ProductType.Consumable);


        // Initialization is asynchronous. The result comes back through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Determines whether this instance is initialized.
    /// </summary>
    /// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Callback for completion of initialize.
    /// Called when Unity IAP is ready to make purchases.
    /// </summary>
    public void OnInitialized(IStoreController controller,
        IExtensionProvider extensions)
    {
        // From here on, BuyProductID and RestorePurchases can proceed.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Callback for initialize failed.
    /// Called when Unity IAP encounters an unrecoverable initialization error.
    /// 
    /// Note that this will not be called if Internet is unavailable; Unity IAP
    /// will attempt initialization until it becomes available.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    /// <summary>
    /// Callback for process purchase
    /// Called when a purchase completes.
    /// 
    /// May be called at any time after OnInitialized().
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The product ID picks the coin amount. A completed purchase of any other product raises
        // no event but is still reported Complete below.
        if (e.purchasedProduct.definition.id == "com.meldavan.moomooarcade.4consumablecoins")
        {
            iapSuccessful(4);
        }
        else if (e.purchasedProduct.definition.id == "com.meldavan.moomooarcade.25consumablecoins")
        {
            iapSuccessful(25);
        }
        else if (e.purchasedProduct.definition.id == "com.meldavan.moomooarcade.60consumablecoins")
        {
            iapSuccessful(60);
        }

        // Complete tells Unity IAP the transaction is finished and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Callback for purchase failed.
    /// Called when a purchase fails.
    /// </summary>
    public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
    {
        // The failure reason is not passed on, so every failure looks the same to subscribers.
        iapFailed();
    }

    #region Public Functions

    public void BuyConsumable(int purchaseID)
    {
        // 1, 2 and 3 select the 4-, 25- and 60-coin products. Other values start nothing and raise
        // no event.
        if (purchaseID == 1)
            BuyProductID("com.meldavan.moomooarcade.4consumablecoins");
        else if (purchaseID == 2)
            BuyProductID("com.meldavan.moomooarcade.25consumablecoins");
        else if (purchaseID == 3)
            BuyProductID("com.meldavan.moomooarcade.60consumablecoins");
    }

    public void BuyNonConsumable()
    {
        BuyProductID("Non-Consumable");
    }

    public void BuySubscription()
    {
        BuyProductID("subscription");
    }

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Buys the product identifier.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ...
            if (product != null && product.availableToPurchase)
            {
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed. If the
                // product is missing or unavailable, nothing is started and no event is raised.
                m_StoreController.InitiatePurchase(product);
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            // Before initialization, the failure event fires at once, so GameManager hides loading
            // and shows its purchase-failed pop-up.
            iapFailed();
        }
    }

    /// <summary>
    /// Restores the purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Restoring needs the extension provider stored by OnInitialized, so it stops here
            // until then.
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
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // ... we are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    #endregion Public Functions
    #endregion IAP
}
