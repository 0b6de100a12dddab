/*
 * Builds, once, the list of shop items for promotions by filtering the IAP product catalog against
 * a fixed set of ids.
 */
using System.Collections.Generic;
using Torvotor.Payment;

public class PromotionData
{
    private static List<ShopItem> promotionsList;
    private static readonly string[] promotionsIds = new string[] {
        "dino.promo.starterpack",
        "dino.promo.mediumpack",
        "dino.promo.megapack",
        "dino.promo.powerspack",
        "dino.promo.megapowerspack"
    };

    public static List<ShopItem> PromotionsList
    {
        get
        {
            // Built on first access and cached; if the catalog is empty at that point, the empty
            // list is kept for all later calls.
            if (promotionsList == null)
            {
                promotionsList = new List<ShopItem>();
                foreach (var item in IAP.Instance.AllProductCatalogItems)
                {
                    if(isAllowedInPromotion(item.id))
                    {
                        promotionsList.Add(new ShopItem(item));
                    }
                }
            }
            return promotionsList;
        }
    }

    private static bool isAllowedInPromotion(string id)
    {
        // Exact, case-sensitive match against each promotion id in turn.
        foreach (string s in promotionsIds)
        {
            if(id == s)
            {
                return true;
            }
        }
        return false;
    }
}
