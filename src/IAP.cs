/*
 * Wraps Unity IAP as a lazily created singleton. The first read of Instance instantiates a prefab
 * from Resources, loads the default product catalog and starts UnityPurchasing initialization with
 * itself as the store listener. Once OnInitialized stores the controller, IsIAPReady turns true
 * and Buy can start purchases, while store callbacks are forwarded to the static OnPurchased and
 * OnFailed actions. The ready and restore observers are static fields, cleared after each scene
 * load. Setting OnBillerReady after initialization fires it at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

public class IAP : MonoBehaviour, IStoreListener {

    /// <summary>
    /// Resources path of the prefab that Instance instantiates.
    /// </summary>
    const string PREFAB_PATH = "IAP";

    const float CONNECTION_TIMEOUT = 10f;

    /// <summary>
    /// Kept across scene loads because Awake calls DontDestroyOnLoad on it.
    /// </summary>
    static IAP instance = null;
    static System.Action onBillerReady;
    static System.Action<bool> onTransactionsRestored;

    public static Action OnCancelled;

    public static Action OnFailed;

    public static Action<IAPPurchaseEvent> OnPurchased;

    public static Action onDeferred;

    ProductCatalog catalog;
    IStoreController controller;

    public static IAP Instance {
        get {
            if (!instance) {
                // Unity's overloaded ! also treats a destroyed instance as missing, so a destroyed
                // singleton is recreated here.
                instance=Instantiate(Resources.Load<IAP>(PREFAB_PATH)) as IAP;
                // A freshly instantiated object has no controller yet, so this check passes and
                // store initialization starts for the new instance.
                if (!IsIAPReady) {
                    var builder = StandardPurchasingModule.Instance();
                    instance.catalog=ProductCatalog.LoadDefaultCatalog();
                    var module = ConfigurationBuilder.Instance(builder);
                    // Registers every product from the loaded catalog with the configuration
                    // builder before initialization.
                    IAPConfigurationHelper.PopulateConfigurationBuilder(ref module, instance.catalog);
                    // Initialization is asynchronous; the result arrives later through
                    // OnInitialized or OnInitializeFailed.
                    UnityPurchasing.Initialize(instance, module);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The getter only warns when no observer is installed and still returns null, so callers must
    /// null-check before invoking.
    /// </summary>
    public static Action OnBillerReady {
        get {
            if (onBillerReady==null) { Debug.LogWarning("onBillerReady action is mising"); }
            return IAP.onBillerReady;
        }
        // If the store is not ready yet, the observer stays stored and OnInitialized calls it
        // later instead.
        set {
            IAP.onBillerReady=value;
            if (IsIAPReady && onBillerReady!=null) { // in case install the observer after init time
                IAP.onBillerReady();
            }
        }
    }

    public static Action<bool> OnTransactionsRestored {
        get {
            if (IAP.onTransactionsRestored==null) { Debug.LogWarning("onTransactionsRestored action is mising"); }
            return IAP.onTransactionsRestored;
        }
        set {
            IAP.onTransactionsRestored=value;
        }
    }

    /// <summary>
    /// Reports success straight away without contacting the store; OnTransactionsRestored must be
    /// set first, because the field is invoked without a null check.
    /// </summary>
    internal void RestoreTransactions() {
        onTransactionsRestored(true);
    }

    /// <summary>
    /// True only after OnInitialized has stored a controller on the current instance.
    /// </summary>
    public static bool IsIAPReady {
        get { return instance!=null && instance.controller!=null; }
    }

    /// <summary>
    /// The catalog is only assigned when Instance creates this object.
    /// </summary>
    public ICollection<ProductCatalogItem> AllProductCatalogItems {
        get {
            return catalog.allProducts;
        }
    }

    void Awake() {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Drops the ready and restore observers so handlers installed by the previous scene are not
    /// called later.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        onBillerReady=null;
        onTransactionsRestored=null;
    }

    /// <summary>
    /// Only logs the reason; the controller stays null, so IsIAPReady stays false and Buy reports
    /// OnFailed.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.LogError(error);
        Debug.LogError("throw new NotImplementedException();");
    }

    /// <summary>
    /// Returning Complete tells the store the purchase is finished at once, whether or not an
    /// OnPurchased handler is installed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        if (OnPurchased!=null) { OnPurchased(new IAPPurchaseEvent(e.purchasedProduct.definition.id, e.purchasedProduct.definition.type)); }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The failed product and reason are not passed on; handlers only learn that a purchase failed.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
        if (OnFailed!=null) { OnFailed(); }
    }

    /// <summary>
    /// Storing the controller here is what makes IsIAPReady true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        this.controller=controller;
        if (onBillerReady!=null) {
            onBillerReady.Invoke();
        }
    }

    /// <summary>
    /// Without a ready store the purchase is not queued; OnFailed fires immediately.
    /// </summary>
    public void Buy(string purchaseID) {
        if (IsIAPReady) {
            this.controller.InitiatePurchase(purchaseID);
        } else {
            if (OnFailed!=null) { OnFailed(); }
        }
    }

    /// <summary>
    /// Returns 1 when the store holds a receipt for the product id, otherwise 0; needs an
    /// initialized store, since instance and controller are dereferenced directly.
    /// </summary>
    internal static int GetPurchaseCount(string v) {
        return instance.controller.products.WithID(v).hasReceipt ? 1 : 0;
    }
}

/// <summary>
/// Payload passed to OnPurchased with the purchased product's id and type.
/// </summary>
public class IAPPurchaseEvent {
    public string ItemID { get; private set; }
    public ProductType ProductType;
    internal IAPPurchaseEvent(string itemID, ProductType productType) {
        this.ItemID=itemID;
        this.ProductType=productType;
    }

}
