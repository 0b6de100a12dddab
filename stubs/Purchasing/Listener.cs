// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener and controller interfaces and the
// purchase event types.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum ProductType
    {
        NonConsumable
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get { return ProductType.NonConsumable; } }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
