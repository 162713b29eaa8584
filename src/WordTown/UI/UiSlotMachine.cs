/*
 * Drives a four-row slot-machine popup. OnInitUI finds child objects and wires the buttons. Spin
 * uses one prop 10001. Buy/Free plays a rewarded video. Buy/Spin buys and uses the prop. Each of
 * these starts DoMoveSlot. OnWillOpenUI loads the config rows for the player's level, rolls the
 * winning row, loads one icon per distinct prop into the pool, seats the first four in the rows
 * and shows Spin or Buy by prop count. DoMoveSlot scrolls the rows, reveals the reward and sets
 * the flags so Receive or Close grants it once and closes the popup.
 */
using DG.Tweening;
using Framework.Tools;
using SQLite3TableDataTmp;
using System;
using System.Collections;
using System.Collections.Generic;
using ThirdParty.Debug;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiSlotMachine : UiBase
    {
        private Transform trans;

        private Transform middleTrans;
        /// <summary>
        /// Row anchors stacked 250 units apart; each holds its current icon as child 0.
        /// </summary>
        private Transform[] slotItemRoot;
        /// <summary>
        /// One icon per distinct PropId, filled from propIconDict in OnWillOpenUI.
        /// </summary>
        private Transform[] slotItemTrans;
        private SlotMachineConfig[] slotArrayCfg;
        private Transform poolTrans;
        private const int SLOT_ITEM_COUNT_I = 4;
        private const int SLOT_PROP_ID_I = 10001;

        /// <summary>
        /// Index into slotArrayCfg of the rolled row; both the spin length and the granted reward
        /// read it.
        /// </summary>
        private int rewardIndex;
        /// <summary>
        /// Holds the config row count, then a third of it, which DoMoveSlot uses to size the spin.
        /// </summary>
        private int rewardItemCount;
        private UiPropItem slotItem;
        private GameObject spinGameObj;
        private GameObject buyGameObj;
        private GameObject recGameObj;
        private Text goldText;
        private GameObject rewardGameObj;
        private Text rewardText;
        /// <summary>
        /// The reward can be claimed only while this is true and isRewardReceived is false.
        /// </summary>
        private bool isRewardWaitReceived;
        private bool isRewardReceived;
        private GameObject rewardPropGameObj;

        protected override void OnInitUI()
        {
            Log.Info("[Ui Slot]    OnInitUI");
            trans = transform;
            middleTrans = trans.Find("Middle");
            slotItemRoot = new Transform[SLOT_ITEM_COUNT_I]
            {
                middleTrans.Find("0"),
                middleTrans.Find("1"),
                middleTrans.Find("2"),
                middleTrans.Find("3")
            };
            spinGameObj = trans.Find("Spin").gameObject;
            spinGameObj.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (DataManager.Player.UseProp(SLOT_PROP_ID_I, 1))
                {
                    StartCoroutine(DoMoveSlot());
                }
            });
            buyGameObj = trans.Find("Buy").gameObject;
            trans.Find("Buy/Free").GetComponent<Button>().onClick.AddListener(delegate
            {
                FbManager.Instance.LogAppEvent("ad_solt_show_time");
                ADManager.Instance.ShowRewardVideo(delegate
                {
                    FbManager.Instance.LogAppEvent("ad_solt_complete_time");
                    StartCoroutine(DoMoveSlot());
                });
            });
            Transform buySpinTrans = trans.Find("Buy/Spin");
            goldText = buySpinTrans.Find("Text").GetComponent<Text>();
            buySpinTrans.GetComponent<Button>().onClick.AddListener(delegate
            {
                // slotItem comes from Init, so Init must run before this button is clicked.
                if (DataManager.Player.BuyPropAndUse(SLOT_PROP_ID_I, slotItem.PropPrice))
                {
                    StartCoroutine(DoMoveSlot());
                }
            });
            UnityAction receiveRewardAction = delegate
            {
                // Gold flies through FlyGold with a local-position flag; any other prop flies
                // through FlyProp.
                if (slotArrayCfg[rewardIndex].PropId == ConfigData.GOLD_ID)
                {
                    UiController.Instance.FlyGold(rewardPropGameObj.transform.localPosition, slotArrayCfg[rewardIndex].PropNum, InIsLocalPos: true);
                }
                else
                {
                    UiController.Instance.FlyProp(rewardPropGameObj.transform.localPosition, slotArrayCfg[rewardIndex].PropId, slotArrayCfg[rewardIndex].PropNum);
                }
                rewardGameObj.SetActive(value: false);
                // Removes the loaded reward prefab so the next spin loads a fresh one under
                // rewardGameObj.
                UnityEngine.Object.DestroyImmediate(rewardPropGameObj);
                UiController.Instance.CloseUI("SlotMachine", InCyclic: true);
            };
            recGameObj = trans.Find("Receive").gameObject;
            recGameObj.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (isRewardWaitReceived && !isRewardReceived)
                {
                    // Setting the flag before granting blocks a second grant from repeated clicks
                    // on Receive or Close.
                    isRewardReceived = true;
                    receiveRewardAction();
                }
            });
            trans.Find("Close").GetComponent<Button>().onClick.AddListener(delegate
            {
                if (isRewardWaitReceived && !isRewardReceived)
                {
                    isRewardReceived = true;
                    receiveRewardAction();
                }
                else
                {
                    UiController.Instance.CloseUI("SlotMachine", InCyclic: true);
                }
            });
            rewardGameObj = trans.Find("Reward").gameObject;
            rewardText = rewardGameObj.GetComponentInChildren<Text>();
            poolTrans = trans.Find("Pool");
        }

        protected override void OnWillOpenUI()
        {
            // E.g. level 40005 queries as 5.
            int wrappedLevel = DataManager.Player.CurrentLevel % 40000;
            // Reads as MinLevel <= level AND MaxLevel > level.
            slotArrayCfg = Singleton<DataManager>.Instance.SelectConfigArrayT<SlotMachineConfig>(new string[2]
            {
                "MinLevel",
                "MaxLevel"
            }, new string[2]
            {
                "<=",
                ">"
            }, new object[2]
            {
                wrappedLevel,
                wrappedLevel
            }, new string[1]
            {
                "AND"
            });
            rewardItemCount = slotArrayCfg.Length;
            int probabilitySum = 0;
            // Roll in 1..100 against cumulative Probability; rewardIndex is the row whose share of
            // the running total holds the roll, e.g. weights 30,30,40 with roll 65 give index 2.
            int roll = UnityEngine.Random.Range(1, 101);
            // Rows sharing a PropId share one loaded icon.
            Dictionary<int, Transform> propIconDict = new Dictionary<int, Transform>(rewardItemCount);
            for (int i = 0; i < rewardItemCount; i++)
            {
                if (!propIconDict.ContainsKey(slotArrayCfg[i].PropId))
                {
                    Transform propIcon = Singleton<ResourcesManager>.Instance.LoadPrefab("UI/Prefabs/Prop/" + slotArrayCfg[i].PropId).transform;
                    Transform discountTextTrans = propIcon.Find("Discount/Text");
                    // Only prefabs with a Discount/Text child get the PropConfig Value written in.
                    if (null != discountTextTrans)
                    {
                        discountTextTrans.GetComponent<Text>().text = Singleton<DataManager>.Instance.SelectConfigById<PropConfig>(slotArrayCfg[i].PropId).Value.ToString();
                    }
                    UGUIUtility.SetCusParent(propIcon, poolTrans);
                    propIconDict.Add(slotArrayCfg[i].PropId, propIcon);
                }
                probabilitySum += slotArrayCfg[i].Probability;
                // If the weights total less than the roll, no row matches and rewardIndex keeps
                // its earlier value.
                if (roll <= probabilitySum && roll > probabilitySum - slotArrayCfg[i].Probability)
                {
                    rewardIndex = i;
                }
            }
            // Integer division, e.g. 12 rows give 4.
            rewardItemCount /= 3;
            int count = propIconDict.Count;
            slotItemTrans = new Transform[count];
            int iconIndex = 0;
            foreach(KeyValuePair<int, Transform> iconPair in propIconDict)
            {
                slotItemTrans[iconIndex] = iconPair.Value;
                iconIndex++;
            }
            for (int j = 0; j < SLOT_ITEM_COUNT_I; j++)
            {
                // Rows start at y = 250, 0, -250, -500. Indexing slotItemTrans[j] needs at least
                // four distinct props.
                slotItemRoot[j].localPosition = new Vector3(0f, 250 - j * 250, 0f);
                if (slotItemRoot[j].childCount != 0)
                {
                    // Returns the icon from the previous opening to the pool before seating the
                    // new one.
                    UGUIUtility.SetCusParent(slotItemRoot[j].GetChild(0), poolTrans);
                }
                UGUIUtility.SetCusParent(slotItemTrans[j], slotItemRoot[j]);
            }
            // Spin is offered only with the prop in stock; otherwise Buy offers the ad or the gold
            // purchase.
            if (DataManager.Player.GetPropCount(SLOT_PROP_ID_I) > 0)
            {
                if (buyGameObj.activeSelf)
                {
                    buyGameObj.SetActive(value: false);
                }
                if (!spinGameObj.activeSelf)
                {
                    spinGameObj.SetActive(value: true);
                }
            }
            else
            {
                if (!buyGameObj.activeSelf)
                {
                    buyGameObj.SetActive(value: true);
                }
                if (spinGameObj.activeSelf)
                {
                    spinGameObj.SetActive(value: false);
                }
            }
            if (recGameObj.activeSelf)
            {
                recGameObj.SetActive(value: false);
            }
        }

        protected override void OnUiOpened()
        {
            isRewardWaitReceived = false;
            // With this true, Close just closes before any spin.
            isRewardReceived = true;
        }

        public void Init(UiGame InUiGame)
        {
            slotItem = InUiGame.GetPropItem(SLOT_PROP_ID_I);
            goldText.text = slotItem.PropPrice.ToString();
        }

        private IEnumerator DoMoveSlot()
        {
            // On for the whole spin and turned off only after the reward is shown.
            UiController.Instance.SetTransparentShadowActive(InActive: true);
            if (Singleton<DataManager>.Instance.GetBool("IsFirstPlay", InDefaultValue: true))
            {
                BQAnalyReport.PutUserGuide(12);
            }
            FbManager.Instance.LogAppEvent("prop_used_10001", null, new Dictionary<string, object>
            {
                {
                    "level_id",
                    DataManager.Player.PlayLevel
                }
            });
            spinGameObj.SetActive(value: false);
            buyGameObj.SetActive(value: false);
            int len = slotItemTrans.Length;
            // E.g. 12 rows give rewardItemCount 4; with rewardIndex 7, round = 16 - 1 + 2 = 17
            // steps.
            int round = rewardItemCount * 4 - 1 + rewardIndex / 3;
            // Step time is a parabola with its minimum here. For 17 steps, fastestStep ≈ 4.47:
            // step 0 takes about 0.005 s, step 4 about 0.001 s and step 16 about 0.028 s, so the
            // reel speeds up, then slows.
            float fastestStep = round / 3.8f;
            for (int j = 0; j < round; j++)
            {
                float time = 0.0002f * (j - fastestStep) * (j - fastestStep) + 0.001f;
                for (int i = 0; i < SLOT_ITEM_COUNT_I; i++)
                {
                    float y = slotItemRoot[i].localPosition.y;
                    // A row that reached 500 wraps to -500 and takes icon (3 + j) % len, e.g. icon
                    // 2 when len is 5 and j is 4.
                    if (y > 490f)
                    {
                        UGUIUtility.SetCusParent(slotItemRoot[i].GetChild(0), poolTrans);
                        UGUIUtility.SetCusParent(slotItemTrans[(3 + j) % len], slotItemRoot[i]);
                        slotItemRoot[i].localPosition = new Vector3(0f, -500f, 0f);
                        y = -500f;
                    }
                    // Every step moves each row up 250 units over the step time, and the coroutine
                    // waits that long before the next step.
                    slotItemRoot[i].DOLocalMoveY(y + 250f, time).SetEase(Ease.Linear);
                }
                yield return new WaitForSeconds(time);
            }
            yield return new WaitForEndOfFrame();
            rewardPropGameObj = Singleton<ResourcesManager>.Instance.LoadPrefab("UI/Prefabs/Prop/" + slotArrayCfg[rewardIndex].PropId, rewardGameObj.transform);
            rewardText.text = $"<size=24>+</size><size=32>{slotArrayCfg[rewardIndex].PropNum}</size><size=28>{Singleton<DataManager>.Instance.SelectDescribeById(Singleton<DataManager>.Instance.SelectConfigById<PropConfig>(slotArrayCfg[rewardIndex].PropId).NameId)}</size>";
            recGameObj.SetActive(value: true);
            // Arms the flags so Receive or Close grants the reward once.
            isRewardReceived = false;
            isRewardWaitReceived = true;
            rewardGameObj.SetActive(value: true);
            UiController.Instance.SetTransparentShadowActive(InActive: false);
        }

        protected override void OnUiClosed()
        {
            Log.Info("[Ui Slot]    OnUiClosed");
        }
    }
}
