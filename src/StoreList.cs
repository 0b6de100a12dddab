/*
 * Builds the shop's scrollable store list once IAP is ready. For each product in
 * StoreData.ShopList, triggerShop instantiates a pack row or a single row, lets StoreData fill it
 * and adds it to the scroll view. The scroll collider is created only after every row has been
 * added.
 */
using Torvotor.Payment;
using System;
using UnityEngine;

public class StoreList : UIScrollView<StoreRow>
{
    public Action<bool> ListLoading;
    SingleStoreRow singleRowPrefab
    {
        // Each access loads the prefab from Resources again; Resources.Load returns null if the
        // asset is missing at that path.
        get { return Resources.Load<SingleStoreRow>("Shop/StoreRow"); }
    }
    PackStoreRow packRowPrefab
    {
        get { return Resources.Load<PackStoreRow>("Shop/StorePackRow"); }
    }

    VersionPlusStoreRow storeVersionPlusRow
    {
        get { return Resources.Load<VersionPlusStoreRow>("Shop/StoreVersionPlusRow"); }
    }

    public void triggerShop()
    {        
        print("StoreData.ShopList: " + StoreData.ShopList.Count);
        foreach (var item in StoreData.ShopList)
        {
            // Ids containing ".pack." or "powerspack" get the pack layout and pack details; every
            // other product gets a single row.
            if (item.Id.Contains(".pack.") || item.Id.Contains("powerspack") || item.Id.Contains("megapowerspack"))
            {
                PackStoreRow packRow = Instantiate(packRowPrefab);

                StoreData.GetPackDetalis(packRow, item);
                addItemToList(packRow.gameObject);
            }
            else
            {
                SingleStoreRow singleRow = Instantiate(singleRowPrefab);

                StoreData.GetItemDetalis(singleRow, item);
                addItemToList(singleRow.gameObject);
            }
        }

        createScrollCollider();
    }





}
