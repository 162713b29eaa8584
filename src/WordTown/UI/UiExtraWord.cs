/*
 * Popup for the extra-word reward. A slider shows progress toward the current ExtraWordConfig, and
 * the collect button is enabled only when that progress reaches 1. Init must run before a collect
 * click, because the click handler reads uiGame. Collecting logs analytics, flies the gold,
 * advances ExtraRewardId, loads the next config onto uiGame and recomputes progress from the
 * player's extra-word count. A click on the root closes the popup.
 */
using System.Collections.Generic;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiExtraWord : UiBase
    {
        private Transform trans;
        private Slider slider;
        private Text goldNumText;
        private Button collectBtn;

        private UiGame uiGame;
        private Sprite disableSprite, enableSprite;

        protected override void OnInitUI()
        {
            trans = transform;
            // Expects an EventTrigger on the root; the added PointerClick entry closes the popup.
            var eventTrigger = trans.GetComponent<EventTrigger>();
            var entry = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerClick
            };
            entry.callback.AddListener(InEventData => { MonoSingleton<UiController>.Instance.CloseUI("ExtraWord"); });
            eventTrigger.triggers.Add(entry);

            var root = trans.Find("Panel");
            slider = root.Find("Slider").GetComponent<Slider>();
            goldNumText = root.Find("Count").GetComponent<Text>();
            collectBtn = root.Find("CollectBtn").GetComponent<Button>();
            collectBtn.onClick.AddListener(() =>
            {
                FbManager.Instance.LogAppEvent("extra_gain_time", null, new Dictionary<string, object>()
                {
                    {"extra_word_reward_id", DataManager.Player.ExtraRewardId},
                    {"level_id", DataManager.Player.PlayLevel},
                    {"gold_num", uiGame.ExtraWordCfg.Gold},
                });
                FbManager.Instance.LogAppEvent("gold_extra_reward_num", null, new Dictionary<string, object>()
                        {
                            {"level_id", DataManager.Player.PlayLevel},
                            {"gold_num", uiGame.ExtraWordCfg.Gold},
                        });
                // Gold flies from the panel's Gold child with the old config's amount, before the
                // config is replaced below.
                MonoSingleton<UiController>.Instance.FlyGold(root.Find("Gold").position, uiGame.ExtraWordCfg.Gold);

                // Passes ExtraRewardId + 1, and the next line then looks up the config by
                // ExtraRewardId.
                DataManager.Player.OnSyncOne(2, DataManager.Player.ExtraRewardId + 1);
                uiGame.ExtraWordCfg = Singleton<DataManager>.Instance.SelectConfigById<ExtraWordConfig>(DataManager.Player.ExtraRewardId);
            goldNumText.text = uiGame.ExtraWordCfg.Gold.ToString();
                // WordNum is a float, so the slider shows the fraction, e.g. 7 of 10 words gives 0.7.
                slider.value = (DataManager.Player.ExtraWordCount - uiGame.ExtraWordCfg.MinWordNum) / uiGame.ExtraWordCfg.WordNum;
                // Progress counts as full only when it is within float.Epsilon of 1; anything
                // lower disables the button and shows the disabled sprite.
                var canCollect = 1 - slider.value < float.Epsilon;
                collectBtn.enabled = canCollect;
                collectBtn.image.sprite = canCollect ? enableSprite : disableSprite;
            });
            // Loaded at the end of OnInitUI; both Init and the click handler use these sprites.
            disableSprite = Resources.Load<Sprite>("Image/Common/BtnDisable");
            enableSprite = Resources.Load<Sprite>("Image/Common/BtnEnable");
        }

        protected override void OnWillOpenUI()
        {
        }

        protected override void OnUiOpened()
        {
        }

        protected override void OnUiClosed()
        {
        }

        /// <summary>
        /// InProgress is the caller's slider fraction, and it sets the button state by the same
        /// rule as after a collect.
        /// </summary>
        public void Init(UiGame InUiGame, float InProgress)
        {
            uiGame = InUiGame;
            goldNumText.text = uiGame.ExtraWordCfg.Gold.ToString();
            slider.value = InProgress;
            var canCollect = 1 - InProgress < float.Epsilon;
            collectBtn.enabled = canCollect;
            collectBtn.image.sprite = canCollect ? enableSprite : disableSprite;
        }
    }
}
