// Stand-in for Unity IAP (UnityEngine.Purchasing): the product catalogue, read from
// Resources/IAPProductCatalog.json (a list of { "id": ..., "googlePrice": { "value": ... } }).
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class ProductCatalog
    {
        List<ProductCatalogItem> products;

        public ICollection<ProductCatalogItem> allProducts
        {
            get { return products; }
        }

        public static ProductCatalog LoadDefaultCatalog()
        {
            ProductCatalog catalog = new ProductCatalog();
            catalog.products = JsonSerializer.Deserialize<List<ProductCatalogItem>>(
                Resources.Load<TextAsset>("IAPProductCatalog").ToString(), new JsonSerializerOptions { IncludeFields = true });
            return catalog;
        }
    }

    public class ProductCatalogItem
    {
        public string id;
        public Price googlePrice;
        public LocalizedProductDescription defaultDescription = new LocalizedProductDescription();
    }

    public class LocalizedProductDescription
    {
        public string Title = "";
        public string Description = "";
    }

    public class Price
    {
        public decimal value;
    }
}
