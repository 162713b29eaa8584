/*
 * Shows one day of the gift cycle: its day number, two atlas backgrounds, up to uiGifts.Count gift
 * slots and one of three state buttons. CollectGifts handles the collect action. It records today
 * in DailyGiftsRecord and marks this item Collected. It then adds non-gold gifts straight to the
 * player, sends the summed gold to a reward window, and closes the daily-gift window.
 */
using System.Collections.Generic;
using ThirdParty.Debug;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using WordTown;
using WordTown.Data;
using WordTown.UIController;
using Framework.Tools;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.UI;

public class UIDailyGiftsItem : MonoBehaviour
{
    private const string BACKGROUND_NAME_PREFIX = "Sheet_";

    public Text dayNumber;
    public Image dayBackground;
    public Image giftsBackground;
    public List<UIProp> uiGifts;
    public GameObject collectButton;
    public GameObject cannotCollectButton;
    public GameObject collectedButton;

    private UIDailyGiftsItemData mItemData;

    public void SetItem(UIDailyGiftsItemData pItemData, int pBackgroundIndex)
    {
        mItemData = pItemData;

        dayNumber.text = mItemData.dayNumber.ToString();
        SetBackgrounds(pBackgroundIndex);
        SetGifts();
        SetCollectState();
    }

    private void SetBackgrounds(int pBackgroundIndex)
    {
        string bundlePath = "Atlas/UI/DailyGiftBackgrounds";
        // The gifts background uses the given number and the day background the next one, both
        // padded to two digits. For example, 7 gives Sheet_07 and Sheet_08.
        string giftsBackgroundName = BACKGROUND_NAME_PREFIX + pBackgroundIndex.ToString("d2");
        string dayBackgroundName = BACKGROUND_NAME_PREFIX + (pBackgroundIndex + 1).ToString("d2");
        SpriteAtlas atlas = Singleton<ResourcesManager>.Instance.GetSpriteAtlas(bundlePath);
        giftsBackground.sprite = atlas.GetSprite(giftsBackgroundName);
        dayBackground.sprite = atlas.GetSprite(dayBackgroundName);
    }

    private void SetGifts()
    {
        // Slots beyond the item's gift list are hidden, and gifts beyond the slot count are not
        // shown.
        for (int i = 0; i < uiGifts.Count; i++)
        {
            if (i < mItemData.giftsData.Count)
            {
                uiGifts[i].Show(mItemData.giftsData[i]);
            }
            else
            {
                uiGifts[i].Hide();
            }
        }
    }

    private void SetCollectState()
    {
        // All three buttons are turned off first, so a reused row never shows two states.
        collectButton.SetActive(false);
        cannotCollectButton.SetActive(false);
        collectedButton.SetActive(false);

        switch (mItemData.collectState)
        {
            case DailyGiftCollectState.CannotCollect:
                cannotCollectButton.SetActive(true);
                break;
            case DailyGiftCollectState.CanCollect:
                collectButton.SetActive(true);
                break;
            case DailyGiftCollectState.Collected:
                collectedButton.SetActive(true);
                break;
            default:
                Log.Error("SetCollectState: State wrong!");
                break;
        }
    }

    public void CollectGifts()
    {
        // Ignores taps before SetItem and on days that are not collectable, which also blocks a
        // second collection.
        if (mItemData == null || mItemData.collectState != DailyGiftCollectState.CanCollect)
        {
            return;
        }

        // Saves today's index and updates the counters before the state change and the rewards.
        Singleton<DailyGiftsRecord>.Instance.RecordTodayCollected();
        mItemData.collectState = DailyGiftCollectState.Collected;
        SetCollectState();
        int starCount = 0;

        for (int i = 0; i < mItemData.giftsData.Count; i++)
        {
            PropLocalData giftData = mItemData.giftsData[i];
            // Gold is summed rather than added here; the total goes to UiGameReward.Init.
            if(giftData.Id == ConfigData.GOLD_ID)
            {
                starCount+= giftData.Count;
                continue;
            }
            DataManager.Player.AddProp(giftData.Id, giftData.Count);
        }

        if(starCount > 0)
        {
            var ui = MonoSingleton<UiController>.Instance.OpenUI("GameReward") as UiGameReward;
            ui.Init(ConfigData.GOLD_ID,starCount);
        }

        MonoSingleton<UiController>.Instance.CloseUI("DailyGifts");
    }
}
