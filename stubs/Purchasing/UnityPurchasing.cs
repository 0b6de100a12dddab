// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing service. It initialises at once from the
// catalogue and answers every purchase, on the next frame, unpaid through OnPurchaseFailed; only a test's own call to
// PayNextPurchase makes the next purchase of a catalogue product succeed (ProcessPurchase gets it).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static bool nextPurchasePaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StoreController(listener, builder.catalog), new ExtensionProvider());
        }

        /// <summary>
        /// For tests only: the next purchase of a catalogue product is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            nextPurchasePaid = true;
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            readonly ProductCatalog catalog;

            public StoreController(IStoreListener listener, ProductCatalog catalog)
            {
                this.listener = listener;
                this.catalog = catalog;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = null;
                foreach (ProductCatalogItem item in catalog.allProducts)
                {
                    if (item.id == productId)
                    {
                        product = new Product(new ProductDefinition(item.id));
                    }
                }
                bool paid = product != null && nextPurchasePaid;
                nextPurchasePaid = false;
                // The store answers on the next frame, as a real store answers later.
                GameObject answer = new GameObject("BillingAnswer");
                Object.DontDestroyOnLoad(answer);
                answer.AddComponent<Answer>().send = () =>
                {
                    if (paid)
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    else
                        listener.OnPurchaseFailed(product, default(PurchaseFailureReason));
                };
            }
        }

        class Answer : MonoBehaviour
        {
            internal System.Action send;

            void Update()
            {
                Destroy(gameObject);
                send();
            }
        }

        class ExtensionProvider : IExtensionProvider
        {
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal ProductCatalog catalog;

        public static ConfigurationBuilder Instance(StandardPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }
    }

    public static class IAPConfigurationHelper
    {
        public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
        {
            builder.catalog = catalog;
        }
    }
}
