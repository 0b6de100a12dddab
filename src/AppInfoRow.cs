/*
 * Row of a store list that shows one app's title, reward count and icon. Each child component is
 * looked up by child name on first access and then cached. BuyClick passes the row's AppInfo to
 * whatever clickAction the owner assigned.
 */
using System;
using Torvotor.Api.Installer;
using UnityEngine;
using UnityEngine.UI;

public class AppInfoRow : StoreRow
{
    private Text titleText;

    private int rewardCount;

    private Text rewardCountText;

    public int RewardCount
    {
        set { rewardCount = value; }
    }

    public Text RewardCountText
    {
        get
        {
            // Unity's bool check on objects also treats a destroyed component as missing, so the
            // lookup runs again after it is gone.
            if (!rewardCountText)
            {
                rewardCountText = transform.Find("Download").GetComponentInChildren<Text>();
            }
            return rewardCountText;
        }
    }

    public Text TitleText
    {
        get
        {
            if (!titleText)
            {
                titleText = transform.Find("CanvasText").GetComponentInChildren<Text>();
            }
            return titleText;
        }
    }

    private SpriteRenderer icon;

    public void OnDisable()
    {
        // Clearing the callback means an owner that re-enables this row must assign clickAction
        // again, or BuyClick does nothing.
        clickAction = null;
    }

    public SpriteRenderer Icon
    {
        get
        {
            if (!icon)
            {
                icon = transform.Find("AppIcon").GetComponent<SpriteRenderer>();
            }
            return icon;
        }
    }

    public Action<AppInfo> clickAction;

	public AppInfo AppInfo { 
		get;
		set;
	}

    public void BuyClick()
    {
        // With no callback assigned, a click is ignored.
        if (clickAction != null)
        {
            clickAction(AppInfo);
        }
    }

    void Awake()
    {

    }
}
