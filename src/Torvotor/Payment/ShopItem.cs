using UnityEngine.Purchasing;

namespace Torvotor.Payment
{
    /// <summary>
    /// One product of the store catalogue as the shop lists show it.
    /// </summary>
    public class ShopItem
    {
        public string Id { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// The price in the player's currency; empty when the store gave no price.
        /// </summary>
        public string LocalizedPriceString { get; private set; }

        public ShopItem(ProductCatalogItem item)
        {
            Id = item.id;
            Name = item.defaultDescription.Title;
            Description = item.defaultDescription.Description;
            LocalizedPriceString = item.googlePrice.value > 0 ? string.Format("{0:C}", item.googlePrice.value) : string.Empty;
        }
    }
}
