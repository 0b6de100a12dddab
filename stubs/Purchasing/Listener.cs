// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener and controller interfaces, the
// products (a product holds a receipt when the store account has paid for it) and the purchase event types.
using System.Collections.Generic;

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
        ProductCollection products { get; }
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
        /// <summary>
        /// Every product reads as non-consumable here, whatever the catalogue says; Unity IAP gives
        /// the type the product was defined with.
        /// </summary>
        public ProductType type { get { return ProductType.NonConsumable; } }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool hasReceipt { get { return UnityPurchasing.HasReceipt(definition.id); } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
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
