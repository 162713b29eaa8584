/*
 * Builds and runs the in-app purchase shop screen. UIShop rebuilds its item list from a new
 * UIShopData each time it opens or a timed offer runs out. For each UIShopItemData it picks a
 * prefab and a parent section, then binds a UIShopItem to its timeout and buy callbacks. A
 * purchase goes through IAPManger, and the callback logs the sale, marks one-time offers as sold
 * out and grants gold, the remove-ads prop and the other props. UIShopData keeps one shared expiry
 * for timed offers and the sold-out IDs in a single comma-separated string, while UIShop keeps a
 * daily counter for the watch-ads popup shown on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ThirdParty.Debug;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WordTown.Data;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.UI;
using WordTown.UIController;
using Framework.Tools;
using ThirdParty.FbAPI;

public class UIShop : UiBase
{
    /// <summary>
    /// The stored value packs the day of the month and a count as day * 100 + count, so 1703 means
    /// day 17 with 3 ads watched.
    /// </summary>
    public const string SHOP_WATCH_AD_TIMES_KEY = "ShopWatchAdKey";
    private const int SHOP_WATCH_AD_MAX_TIMES_DAY = 10;

    public GameObject lockPanel;
    public RectTransform scrollViewContent;
    public GameObject limitedTimeRoot;
    public RectTransform limitedTimeItemsRoot;
    public UIShopItem twoPropLimitedTimeItemAsset;
    public UIShopItem fourPropLimitedTimeItemAsset;
    public GameObject oneTimeOfferRoot;
    public RectTransform oneTimeOfferItemsRoot;
    public RectTransform normalItemsRoot;
    public UIShopItem noPropItemAsset;
    public UIShopItem twoPropItemAsset;
    public UIShopItem fourPropItemAsset;
    public UIShopItem removeAdsItemAsset;

    private UIShopData mData;
    private Coroutine mRefreshTask;

    /// <summary>
    /// The lock panel's active state is the purchase flag itself, so there is no separate field to
    /// keep in sync with what is shown.
    /// </summary>
    private bool mPurchaseInProgress
    {
        get { return lockPanel.activeSelf; }
        set { lockPanel.gameObject.SetActive(value); }
    }

    protected override void OnInitUI()
    {
    }

    protected override void OnWillOpenUI()
    {
    }

    protected override void OnUiOpened()
    {
        // Opening always rebuilds the list with the staggered entry animation.
        Refresh(true);
    }

    protected override void OnUiClosed()
    {
        // Clears every item section so the next open starts empty, then opens the ads popup only
        // while today's count is under the daily cap.
        InitUIShow();
        if (CanShowShopAd())
        {
            UiController.Instance.OpenUI("WatchAds");
        }
    }

    /// <summary>
    /// 检查是否可以弹出视频广告
    /// </summary>
    /// <returns>可以弹出则返回true，否则返回false</returns>
    private bool CanShowShopAd()
    {
        int savedValue = DataManager.Instance.GetInt(SHOP_WATCH_AD_TIMES_KEY, 0);
        int day = savedValue / 100;
        int watchedTimes = savedValue % 100;
        int nowDay = DateTime.Today.Day;
        // Only the day of the month is compared; on a new day the count restarts at zero and is
        // written back, so a stored 1703 read on day 18 becomes 1800 and allows ads again.
        if (nowDay != day)
        {
            day = nowDay;
            watchedTimes = 0;
            DataManager.Instance.SetInt(SHOP_WATCH_AD_TIMES_KEY, day * 100 + watchedTimes);
        }

        // 检查看广告的次数。
        return watchedTimes < SHOP_WATCH_AD_MAX_TIMES_DAY;
    }

    public static void AddWatchAdRecordedTimes()
    {
        // Adds one to the packed value, which raises the count in the low two digits and leaves
        // the day part as it is, so 1703 becomes 1704.
        int watchedTimes = DataManager.Instance.GetInt(SHOP_WATCH_AD_TIMES_KEY, 0);
        watchedTimes++;

        DataManager.Instance.SetInt(SHOP_WATCH_AD_TIMES_KEY, watchedTimes);
    }

    public void Close()
    {
        UiController.Instance.CloseUI("Shop", true);
    }

    private void Refresh(bool pPlayAnimation = false)
    {
        // Stopping the running task keeps two coroutines from filling the same sections at once,
        // for example when a timer expires during the entry animation.
        if (mRefreshTask != null)
        {
            StopCoroutine(mRefreshTask);
        }

        mRefreshTask = StartCoroutine(RefreshTask(pPlayAnimation));
    }

    IEnumerator RefreshTask(bool pPlayAnimation)
    {
        // Old items are cleared and fresh data is built, which drops expired timed offers and
        // sold-out one-time offers.
        InitUIShow();
        mData = new UIShopData();
        for (int i = 0; i < mData.shopItemDatas.Count; i++)
        {
            UIShopItem tUIShopItem = GetUIShopItem(mData.shopItemDatas[i]);
            tUIShopItem.SetItem(mData.shopItemDatas[i], OnShopItemTimeout, BuyShopItem);
            // The layout is rebuilt after every item so section sizes are current before the next
            // item, and before the wait, appears.
            RebuildLayout();
            if (pPlayAnimation)
            {
                tUIShopItem.PlayAnimation();
                // Waits 0.1 s between items for a staggered entrance; without animation every item
                // is placed in the same frame.
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                tUIShopItem.StopAnimation();
            }
        }
    }

    private void InitUIShow()
    {
        mPurchaseInProgress = false;
        // Scrolls back to the top and hides both special sections; GetUIShopItem shows a section
        // again only when an item lands in it.
        scrollViewContent.localPosition = Vector3.zero;
        limitedTimeRoot.SetActive(false);
        oneTimeOfferRoot.SetActive(false);
        UGUIUtility.ClearChild(limitedTimeItemsRoot);
        UGUIUtility.ClearChild(oneTimeOfferItemsRoot);
        UGUIUtility.ClearChild(normalItemsRoot);
    }

    private UIShopItem GetUIShopItem(UIShopItemData pItemData)
    {
        // Timed offers always go in the limited-time section, whatever their other flags say.
        if (pItemData.isTimeLimited)
        {
            limitedTimeRoot.SetActive(true);
            // propDatas no longer holds gold or the remove-ads entry, which UIShopItemData strips
            // out, so this count covers only the other props.
            if (pItemData.propDatas.Count > 2)
            {
                return InstantiateUIShopItem(fourPropLimitedTimeItemAsset, limitedTimeItemsRoot);
            }
            else
            {
                return InstantiateUIShopItem(twoPropLimitedTimeItemAsset, limitedTimeItemsRoot);
            }
        }

        Transform parent = normalItemsRoot;
        if (pItemData.isOneTimeOffer)
        {
            oneTimeOfferRoot.SetActive(true);
            parent = oneTimeOfferItemsRoot;
        }

        // The layout follows the content: 3 or more props use the four-prop layout, 1 or 2 the
        // two-prop layout, no props with gold the gold-only layout, and anything left the
        // remove-ads layout.
        if (pItemData.propDatas.Count > 2)
        {
            return InstantiateUIShopItem(fourPropItemAsset, parent);
        }
        else if (pItemData.propDatas.Count > 0)
        {
            return InstantiateUIShopItem(twoPropItemAsset, parent);
        }
        else if (pItemData.goldCount > 0)
        {
            return InstantiateUIShopItem(noPropItemAsset, parent);
        }
        else
        {
            return InstantiateUIShopItem(removeAdsItemAsset, parent);
        }
    }

    private UIShopItem InstantiateUIShopItem(UIShopItem pAsset, Transform pParent)
    {
        // The clone is activated explicitly, so an inactive asset object still produces a visible
        // item.
        GameObject tNewItem = Instantiate(pAsset.gameObject, pParent);
        tNewItem.SetActive(true);
        return tNewItem.GetComponent<UIShopItem>();
    }

    private void RebuildLayout()
    {
        // Item roots are rebuilt before their section roots so each section sizes itself around
        // children that already have their size.
        LayoutRebuilder.ForceRebuildLayoutImmediate(limitedTimeItemsRoot);
        LayoutRebuilder.ForceRebuildLayoutImmediate(limitedTimeRoot.transform as RectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(oneTimeOfferItemsRoot);
        LayoutRebuilder.ForceRebuildLayoutImmediate(oneTimeOfferRoot.transform as RectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(normalItemsRoot);
    }

    private void OnShopItemTimeout()
    {
        // Reached when an item's countdown ends; rebuilding without animation lets
        // LoadAndBuildData drop the expired offer.
        Refresh(false);
    }

    private void BuyShopItem(int pItemID)
    {
        // Only one purchase may be pending; further taps are logged and ignored until
        // BuyItemCallback or InitUIShow clears the flag.
        if (mPurchaseInProgress)
        {
            Log.Info("Purchase in progress!");
            return;
        }

        FbManager.Instance.LogAppEvent("shop_buy_item", null, new Dictionary<string, object>()
        {
            { "shop_item_id", pItemID },
            { "level_id", DataManager.Player.PlayLevel }
        });

        mPurchaseInProgress = true;
        // The flag is set before the request so a second tap while the store dialog is up is
        // rejected.
        IAPManger.Instance.BuyProduct(pItemID, pProduct => {BuyItemCallback(pProduct);});
    }

    private void BuyItemCallback(Product pProduct)
    {
        // Cleared first so a purchase that comes back as a null product still unlocks the shop.
        mPurchaseInProgress = false;
        if (pProduct == null )
        {
            return;
        }

        FbManager.Instance.LogPurchase((float)pProduct.metadata.localizedPrice, pProduct.metadata.isoCurrencyCode, null);

        // The store product ID is mapped back to a shop item ID before the lookup, because items
        // are keyed by shop ID.
        var shopItemID = IAPManger.GetShopItemID(pProduct.definition.id);
        FbManager.Instance.LogAppEvent("shop_buy_succeed", null, new Dictionary<string, object>()
        {
            { "shop_item_id", shopItemID },
            { "level_id", DataManager.Player.PlayLevel }
        });

        UIShopItemData tShopItemData = GetItemDataByProductID(shopItemID);
        if (tShopItemData == null)
        {
            Log.Error("Can't find purchased product");
            return;
        }

        // A one-time offer is recorded as sold out before the refresh so the rebuilt list leaves
        // it out; the rewards below still use the data found above.
        if (tShopItemData.isOneTimeOffer)
        {
            UIShopData.RecordSoldOutID(tShopItemData.id);
            Refresh();
        }

        if (tShopItemData.goldCount > 0)
        {
            FbManager.Instance.LogAppEvent("gold_recharge_num", null, new Dictionary<string, object>()
            {
                { "gold_num", tShopItemData.goldCount },
                { "level_id", DataManager.Player.PlayLevel }
            });

            UiGameReward tUiGameReward = UiController.Instance.OpenUI("GameReward") as UiGameReward;
            // Opens the reward screen with ID 10010, the same gold ID that UIShopItemData splits
            // out into goldCount.
            tUiGameReward.Init(10010, tShopItemData.goldCount);
        }

        if (tShopItemData.removeAD)
        {
            // 去广告道具。
            DataManager.Player.AddProp(10024, 1);
        }

        // Gold and remove-ads were already taken out of propDatas, so this loop grants only the
        // remaining props and nothing twice.
        for (int i = 0; i < tShopItemData.propDatas.Count; i++)
        {
            DataManager.Player.AddProp(tShopItemData.propDatas[i].Id, tShopItemData.propDatas[i].Count);
        }
    }

    private UIShopItemData GetItemDataByProductID(int pProductID)
    {
        for (int i = 0; i < mData.shopItemDatas.Count; i++)
        {
            if (mData.shopItemDatas[i].id == pProductID)
            {
                return mData.shopItemDatas[i];
            }
        }

        // A time-limited item can expire and leave the list while its purchase is pending, so a
        // bought item that is no longer listed is built again from its config.
        SQLite3TableDataTmp.IapConfig tConfig = DataManager.Instance.SelectConfigById<SQLite3TableDataTmp.IapConfig>(pProductID);
        // Returns null when the ID has no config either, which BuyItemCallback logs as an error.
        return tConfig == null ? null : new UIShopItemData(tConfig);
    }
}

/// <summary>
/// Loads the shop's item list once, at construction, and owns the stored string behind timed offers
/// and sold-out one-time offers.
/// </summary>
public class UIShopData
{
    /// <summary>
    /// The value reads "expiryTicks,id,id,...": field 0 is the shared expiry of timed offers and
    /// each later field a sold-out one-time offer ID, so "T,5,7" means expiry T with items 5 and 7
    /// sold out.
    /// </summary>
    private const string SHOP_INFO_KEY = "ShopInfoKey";
    private const char SHOP_INFO_SEPARATOR = ',';

    public List<UIShopItemData> shopItemDatas;

    public UIShopData()
    {
        shopItemDatas = LoadAndBuildData();
    }

    private List<UIShopItemData> LoadAndBuildData()
    {
        // Selects every config row with id > 0; a null result gives an empty shop instead of an
        // exception.
        SQLite3TableDataTmp.IapConfig[] tIapConfigArray = DataManager.Instance.SelectConfigArrayT<SQLite3TableDataTmp.IapConfig>(new string[] { "id" }, new string[] { ">" }, new object[] { 0 }, null);
        if (tIapConfigArray == null)
        {
            Log.Error("Not find config!");
            return new List<UIShopItemData>();
        }

        List<int> tSoldOutIDs = GetSoldOutIDs();
        List<UIShopItemData> rData = new List<UIShopItemData>(tIapConfigArray.Length);
        for (int i = 0; i < tIapConfigArray.Length; i++)
        {
            UIShopItemData tItemData = new UIShopItemData(tIapConfigArray[i]);
            // Timed offers whose shared expiry has passed are dropped, and so are one-time offers
            // already bought.
            if (tItemData.isTimeLimited && tItemData.timeSecondRemain <= 0)
            {
                continue;
            }

            if (tItemData.isOneTimeOffer && tSoldOutIDs.Contains(tItemData.id))
            {
                continue;
            }

            rData.Add(tItemData);
        }

        // 排序
        rData.Sort(SortShopItemData);

        return rData;
    }

    private int SortShopItemData(UIShopItemData pLeft, UIShopItemData pRight)
    {
        // CompareTo on bool ranks true above false, so negating it puts timed offers first and
        // then one-time offers; after that items with more props come first, and ties go to the
        // lower price, so two plain 2-prop items at 0.99 and 4.99 keep that order.
        int tRes = - pLeft.isTimeLimited.CompareTo(pRight.isTimeLimited);
        if (tRes != 0)
        {
            return tRes;
        }

        tRes = - pLeft.isOneTimeOffer.CompareTo(pRight.isOneTimeOffer);
        if (tRes != 0)
        {
            return tRes;
        }

        tRes = - pLeft.propDatas.Count.CompareTo(pRight.propDatas.Count);
        if (tRes != 0)
        {
            return tRes;
        }

        return pLeft.price.CompareTo(pRight.price);
    }

    private List<int> GetSoldOutIDs()
    {
        List<int> rRes =  new List<int>();
        string tSoldOutInfo = DataManager.Instance.GetString(SHOP_INFO_KEY, string.Empty);
        if (string.IsNullOrEmpty(tSoldOutInfo))
        {
            return rRes;
        }

        string[] tRes = tSoldOutInfo.Split(SHOP_INFO_SEPARATOR);
        // A value with no separator holds only the expiry and so has no sold-out IDs; parsing
        // starts at index 1 to skip the expiry field.
        if (tRes.Length <= 1)
        {
            return rRes;
        }

        for (int i = 1; i < tRes.Length; i++)
        {
            rRes.Add(CommonMethod.TryParseInt(tRes[i]));
        }

        return rRes;
    }

    /// <summary>
    /// 获取限时礼包过期时间
    /// </summary>
    /// <param name="pLimitedSeconds">过期时间有效时间（秒）</param>
    /// <returns>过期时间</returns>
    public static DateTime GetExpirationTime(long pLimitedSeconds)
    {
        // Only the first timed offer seen while the key is empty sets the expiry, as now plus its
        // own seconds; once it is stored, every timed offer reads that same expiry and
        // pLimitedSeconds is ignored.
        string tSoldOutInfo = DataManager.Instance.GetString(SHOP_INFO_KEY, string.Empty);
        if (string.IsNullOrEmpty(tSoldOutInfo))
        {
            DateTime rNeedTime = DateTime.Now.AddSeconds(pLimitedSeconds);
            RecordExpirationTime(rNeedTime);
            return rNeedTime;
        }

        string[] tRes = tSoldOutInfo.Split(SHOP_INFO_SEPARATOR);
        return new DateTime(CommonMethod.TryParseLong(tRes[0]));
    }

    private static void RecordExpirationTime(DateTime pExpirationTime)
    {
        // Overwrites the whole value; it is called only when the key is empty, so no sold-out IDs
        // can be lost.
        DataManager.Instance.SetString(SHOP_INFO_KEY, pExpirationTime.Ticks.ToString());
    }

    public static void RecordSoldOutID(int pID)
    {
        string tSoldOutInfo = DataManager.Instance.GetString(SHOP_INFO_KEY, string.Empty);
        // An empty key means no expiry was recorded; "0" is written as field 0 so the ID still
        // sits after the first separator, where GetSoldOutIDs starts reading.
        if (string.IsNullOrEmpty(tSoldOutInfo))
        {
            Log.Error("Before Record SoldOutID, should record expirationTime first!");
            tSoldOutInfo = "0";
        }

        // IDs are appended without a duplicate check, so the same ID can appear twice; the
        // Contains check in LoadAndBuildData treats both the same.
        tSoldOutInfo = tSoldOutInfo + SHOP_INFO_SEPARATOR + pID;
        DataManager.Instance.SetString(SHOP_INFO_KEY, tSoldOutInfo);
    }
}

/// <summary>
/// One shop entry's view: it shows an item's data, counts down a timed offer, and passes buy clicks
/// and expiry on through the callbacks given to SetItem.
/// </summary>
public class UIShopItem : MonoBehaviour
{
    public GameObject normalBackground;
    public GameObject oneTimeOfferBackground;
    public Text limitedTime;
    public GameObject goldRoot;
    public Text goldCount;
    public GameObject removeADRoot;
    public GameObject moreRoot;
    public Text moreValue;
    public GameObject extraInfoRoot;
    public Text extraInfo;
    public RectTransform propRoot;
    public UIProp[] UIProps;
    public Text price;
    public Animation enterAnimation;

    private UIShopItemData mItemData;
    private Action mTimeoutCallback;
    private Action<int> mBuyButtonCallback;

    /// <summary>
    /// The callbacks are stored before the setup steps because SetLimitedTime may start the
    /// countdown, which calls the timeout callback when it ends.
    /// </summary>
    public void SetItem(UIShopItemData pItemData, Action pTimeoutCallback, Action<int> pBuyButtonCallback)
    {
        mItemData = pItemData;
        mTimeoutCallback = pTimeoutCallback;
        mBuyButtonCallback = pBuyButtonCallback;
        SetBackground();
        SetLimitedTime();
        SetGold();
        SetProps();
        removeADRoot.SetActive(mItemData.removeAD);
        moreRoot.SetActive(mItemData.moreValue > 0);
        // moreValue is shown as a percentage with a smaller percent sign; its root is hidden when
        // the value is 0 or less, though the text is still set.
        moreValue.text = CommonMethod.GetText("{0}<size=18>%</size>", mItemData.moreValue.ToString());
        extraInfoRoot.SetActive(!string.IsNullOrEmpty(mItemData.extraInfo));
        extraInfo.text = mItemData.extraInfo;
        // The price carries the store's currency symbol; it is the store price when IAPManger was
        // initialized, otherwise the config price.
        price.text = CommonMethod.GetText(IAPManger.Instance.CurrencySymbol + " {0}", mItemData.price.ToString());
    }

    private void SetBackground()
    {
        oneTimeOfferBackground.SetActive(mItemData.isOneTimeOffer);
        normalBackground.SetActive(!mItemData.isOneTimeOffer);
    }

    private void SetLimitedTime()
    {
        // An item without a limitedTime text never counts down, so its timeout callback never
        // fires.
        if (mItemData.isTimeLimited && limitedTime != null)
        {
            StartCoroutine(TimeCountDown());
        }
    }

    IEnumerator TimeCountDown()
    {
        // Starts at 1 so the label is written on the first frame, not a second later.
        float tTimeInterval = 1f;
        while (mItemData.timeSecondRemain >= 0)
        {
            if (tTimeInterval >= 1f)
            {
                // Subtracting 1 instead of resetting keeps the leftover fraction, so updates stay
                // about one second apart; 1.02 becomes 0.02.
                tTimeInterval --;
                // The cast truncates to whole seconds, so 3725.6 seconds shows 1 hrs 2 mins 5
                // secs.
                TimeSpan tTimeSpan = new TimeSpan((long) mItemData.timeSecondRemain * TimeSpan.TicksPerSecond);
                limitedTime.text = CommonMethod.GetText("LIMITED TIME: {0} hrs {1} mins {2} secs", tTimeSpan.Hours,
                    tTimeSpan.Minutes, tTimeSpan.Seconds);
            }

            // Unscaled time keeps the timer running even when Time.timeScale is 0; the remaining
            // time is reduced on the same data object that the shop's list holds.
            mItemData.timeSecondRemain -= Time.unscaledDeltaTime;
            tTimeInterval += Time.unscaledDeltaTime;
            yield return null;
        }

        // The loop ends once the remaining time drops below zero; UIShop passes OnShopItemTimeout
        // here, which rebuilds the list.
        if (mTimeoutCallback != null)
        {
            mTimeoutCallback();
        }
    }

    private void SetGold()
    {
        if (mItemData.goldCount <= 0)
        {
            goldRoot.SetActive(false);
        }
        else
        {
            goldRoot.SetActive(true);
            goldCount.text = mItemData.goldCount.ToString();
            // A gold effect prefab is loaded under goldRoot each time an item with gold is set up.
            ResourcesManager.Instance.LoadPrefab("Effect/ShopGold", goldRoot.transform, true);
        }
    }

    private void SetProps()
    {
        // Slots fill in order; slots past the prop count are hidden, and props past the slot count
        // are not shown.
        for (int i = 0; i < UIProps.Length; i++)
        {
            if (mItemData.propDatas.Count > i)
            {
                UIProps[i].Show(mItemData.propDatas[i]);
            }
            else
            {
                UIProps[i].Hide();
            }
        }
    }

    public void PlayAnimation()
    {
        if (enterAnimation != null)
        {
            // The entry effect is driven only by enabling or disabling the Animation component.
            enterAnimation.enabled = true;
        }
    }

    public void StopAnimation()
    {
        if (enterAnimation != null)
        {
            enterAnimation.enabled = false;
        }
    }

    public void OnClickBuyButton()
    {
        // Ignores clicks that come before SetItem has run; the callback receives the shop item ID,
        // not the store product ID.
        if (mBuyButtonCallback != null && mItemData != null)
        {
            mBuyButtonCallback(mItemData.id);
        }
    }
}

public class UIShopItemData
{
    public int id;
    public float price;
    public bool isTimeLimited;
    public double timeSecondRemain;
    public bool isOneTimeOffer;
    public List<PropLocalData> propDatas;
    public int goldCount;
    public bool removeAD;
    public int moreValue;
    public string extraInfo;

    /// <summary>
    /// Builds one item from a config row; besides the row it reads the store price, the shared
    /// timed-offer expiry and localized text by ID.
    /// </summary>
    public UIShopItemData(SQLite3TableDataTmp.IapConfig pConfigData, long pTimeRemain = 0)
    {
        id = pConfigData.id;
        price = IAPManger.Instance.Initialized ? IAPManger.Instance.GetProductPrice(id) : pConfigData.price;
        SetLimitedTime(pConfigData.Time);
        // A sell value of 0 marks a one-time offer, which drops out of the list after one
        // purchase.
        isOneTimeOffer = pConfigData.sell == 0;
        GetPropDatas(pConfigData.porpid, pConfigData.number);
        moreValue = pConfigData.discount;
        extraInfo = CommonMethod.GetTextByID(pConfigData.DescribeID);
    }

    private void SetLimitedTime(long pLimitedSeconds)
    {
        // A Time of 0 or less means a regular item, and timeSecondRemain stays 0.
        isTimeLimited = (pLimitedSeconds > 0);
        if (isTimeLimited)
        {
            DateTime tExpirationTime = UIShopData.GetExpirationTime(pLimitedSeconds);
            // The remainder can be negative once the shared expiry has passed; LoadAndBuildData
            // drops such items.
            timeSecondRemain = (tExpirationTime - DateTime.Now).TotalSeconds;
        }
    }

    private void GetPropDatas(string pPropIDs, string pPropCounts)
    {
        propDatas = CommonMethod.ParsePropString(pPropIDs, pPropCounts);
        // Walks backward so RemoveAt does not shift entries still to be checked; gold (10010) and
        // remove-ads (10024) leave the list as goldCount and removeAD, so gold 500 plus one other
        // prop leaves goldCount 500 and a single prop.
        for (int i = propDatas.Count - 1; i >= 0; i--)
        {
            PropLocalData tLocalData = propDatas[i];
            if (tLocalData.Id == 10010)
            {
                // 金币。
                goldCount = tLocalData.Count;
                propDatas.RemoveAt(i);
            }
            else if (tLocalData.Id == 10024)
            {
                // 去广告。
                removeAD = true;
                propDatas.RemoveAt(i);
            }
        }
    }
}
