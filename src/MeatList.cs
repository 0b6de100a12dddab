/*
 * Fills the meat store list with one row per StoreData.MeatList item, each made from the
 * Shop/StoreRow resource and filled by StoreData.GetItemDetalis, then builds one scroll collider
 * after all rows.
 */
using UnityEngine;
using System;


public class MeatList : UIScrollView<SingleStoreRow>
{
    public Action<bool> ListLoading;
    private SingleStoreRow singleRowPrefab { get { return Resources.Load<SingleStoreRow>("Shop/StoreRow"); } }

    public void triggerShop()
    {
        foreach (Torvotor.Payment.ShopItem si in StoreData.MeatList)
        {
            SingleStoreRow sr = (SingleStoreRow)Instantiate(singleRowPrefab);
            StoreData.GetItemDetalis(sr, si);
            addItemToList(sr.gameObject);
        }
        createScrollCollider();
    }
}
