/*
 * Builds the daily-gift window from UIDailyGiftsData. The last configured day becomes the super
 * prize, and every earlier day gets a row cloned from a template. Each row gets a background
 * sprite number chosen from its gift count and from the previous row's choice. On opening, the
 * scroll view moves near today's row.
 */
using System.Collections.Generic;
using Framework.Tools;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.UI;
using WordTown.UIController;

public class UIDailyGifts : UiBase
{
    /// <summary>
    /// Length of the gift cycle; DailyGiftsRecord wraps its day index by this value.
    /// </summary>
    public const int MAX_DAY_INDEX = 28;

    public UIDailyGiftsItem superPrize;
    public Transform itemsParent;
    public UIDailyGiftsItem itemAsset;
    public ScrollViewTool scrollViewTool;

    private UIDailyGiftsData mData;
    private List<UIDailyGiftsItem> mDailyGiftItems = new List<UIDailyGiftsItem>();
    /// <summary>
    /// Carried between GetBackgroundIndex calls, so the result depends on call order: the super
    /// prize first, then the rows in list order.
    /// </summary>
    private bool mLastItemIsWhite = false;

    protected override void OnInitUI()
    {
        mData = new UIDailyGiftsData();

        SetSuperPrize();
        SetNormalPrize();
    }

    protected override void OnWillOpenUI()
    {
    }

    protected override void OnUiOpened()
    {
        // Scrolling happens only for indexes 2 to 26, and it targets the row before today's.
        if (Singleton<DailyGiftsRecord>.Instance.todayIndex > 1 && Singleton<DailyGiftsRecord>.Instance.todayIndex < 27)
        {
            scrollViewTool.MoveToIndex(Singleton<DailyGiftsRecord>.Instance.todayIndex - 1);
        }
    }

    protected override void OnUiClosed()
    {
    }

    private void SetSuperPrize()
    {
        if (mData.dailyGiftItemsData.Count == 0)
        {
             ThirdParty.Debug.Log.Error("UIDailyGifts : UIDailyGiftsData.dailyGiftItemsData.Count == 0!");
            return;
        }

        // A count of 3 always yields background 1 and clears mLastItemIsWhite before the rows are
        // laid out.
        superPrize.SetItem(mData.dailyGiftItemsData[mData.dailyGiftItemsData.Count - 1], GetBackgroundIndex(3));
    }

    private void SetNormalPrize()
    {
        // Clones the template until there is one row per non-final day; rows that already exist
        // are reused.
        while (mDailyGiftItems.Count < mData.dailyGiftItemsData.Count - 1)
        {
            GameObject itemObject = Instantiate(itemAsset.gameObject, itemsParent);
            itemObject.SetActive(true);
            mDailyGiftItems.Add(itemObject.GetComponent<UIDailyGiftsItem>());
        }

        for (int i = 0; i < mData.dailyGiftItemsData.Count - 1; i++)
        {
            UIDailyGiftsItemData itemData = mData.dailyGiftItemsData[i];
            mDailyGiftItems[i].SetItem(itemData, GetBackgroundIndex(itemData.giftsData.Count));
        }
    }

    /// <summary>
    /// More than two gifts give 1 and two give 7. One or zero gifts give 3, or 5 if the previous
    /// result was 3. For example, counts 1, 1, 1 give 3, 5, 3.
    /// </summary>
    private int GetBackgroundIndex(int pGiftsCount)
    {
        int result = 3;
        if (pGiftsCount > 2)
        {
            result = 1;
        }
        else if (pGiftsCount == 2)
        {
            result = 7;
        }
        else if (mLastItemIsWhite)
        {
            result = 5;
        }

        mLastItemIsWhite = result == 3;
        return result;
    }

    public void Close()
    {
        MonoSingleton<UiController>.Instance.CloseUI("DailyGifts");
    }
}
