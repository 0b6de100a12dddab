// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing service. It initialises at once from the
// catalogue and answers every purchase, on the next frame, unpaid through OnPurchaseFailed; only a test's own call to
// PayNextPurchase makes the next purchase of a catalogue product succeed (ProcessPurchase gets it).
// The store account keeps a receipt of each product paid: its id, a line of Receipts.txt in the folder named by the
// environment variable UNITY_PURCHASING_DATA_PATH (default: UnityPurchasingStandIn in the user's local application
// data), apart from the game's saved data, so a reinstall of the game still finds it.
using System;
using System.Collections.Generic;
using System.IO;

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

        static string ReceiptsFile
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PURCHASING_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityPurchasingStandIn");
                return Path.Combine(path, "Receipts.txt");
            }
        }

        internal static bool HasReceipt(string productId)
        {
            return File.Exists(ReceiptsFile) && Array.IndexOf(File.ReadAllLines(ReceiptsFile), productId) >= 0;
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, ProductCatalog catalog)
            {
                this.listener = listener;
                List<Product> all = new List<Product>();
                foreach (ProductCatalogItem item in catalog.allProducts)
                    all.Add(new Product(new ProductDefinition(item.id)));
                products = new ProductCollection(all);
            }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                bool paid = product != null && nextPurchasePaid;
                nextPurchasePaid = false;
                if (paid)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(ReceiptsFile));
                    File.AppendAllLines(ReceiptsFile, new[] { productId });
                }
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
