/*
 * Drives the in-game HUD for a word level: the level number, theme text, found-answer cards, the
 * current letter selection, combo interjections, toasts, the extra-word progress bar and three
 * prop buttons. CustomStart must run first, because it looks up every child object and builds the
 * prop table. Init then binds the scene and game controllers and registers OnAnswerFind and
 * SetPromptState as answer-eliminated callbacks. After that, the game controller and other UIs
 * call the public methods as play goes on. A shared prompt state (curAnswer, curAnswerIndex,
 * promptList) tracks letters revealed by the prompt prop, and the shuffle, swap and answer events
 * reset or restore it.
 */
using Framework.Reflection.Sync;
using Framework.Timer;
using Framework.Tools;
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using ThirdParty.Debug;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SQLite3TableDataTmp;
using WordTown.Core;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.SceneController;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiGame : MonoBehaviour
    {
        private Transform trans;
        private Text levelText;
        #region ExtraWordTheme
        private GameObject extraGameObj;
        private Image extraImg;
        private Button extraBtn;
        /// <summary>
        /// Loaded from player data in CustomStart, incremented for each extra word found, and
        /// synced back to the player on every change.
        /// </summary>
        private int extraWordCount;
        public ExtraWordConfig ExtraWordCfg;
        public Vector3 ExtraPos { get; private set; }
        private Animator extraAnim;
        #endregion

        #region Shadow
        // The shadow to draw attention to something
        private GameObject menuShadow;
        // This sort of shadow is designed to stop player clicking
        // the sceen transparent items
        private GameObject sceneShadow;
        #endregion

        #region Common
        private GameSceneController sceneController;
        private GameController controller;
        #endregion

        #region Answer
        // When you find a word it will add a answer UI card here
        private Transform answerUpRoot;
        private Transform answerMiddleRoot;
        private Transform answerDownRoot;
        // The answer card prefab which has a TextBgAdapter
        private GameObject answerPrefab;
        // Record the found words width for FALG
        private int findAnswerLen;
        #endregion

        #region Select
        private RectTransform selectRectTrans;
        private Text selectText;
        private Animation selectAnim;
        private Image selectImg;
        #endregion

        #region Interjection
        // Good Wonderful Awesome Perfect Amazing Incredible
        private GameObject[] interjection;
        #endregion

        #region Toast
        private Image toastImg;
        private Text toastText;
        /// <summary>
        /// Pending timer for paying out a full extra-word bar. While it is non-null,
        /// UpdateExtraWordImg will not start a second payout, and OnDisable cancels it.
        /// </summary>
        private TimerTrigger timerTrigger;
        #endregion

        #region Prop
        private Dictionary<int, UiPropItem> propDict;
        #endregion

        #region OtherText
        private Text themeText;
        private Transform startTrans;
        private Text startText;
        private ComboBGEffect comboBgEffect;
        #endregion

        #region CommonValue
        private WordAnswer curAnswer;
        /// <summary>
        /// Number of letters of curAnswer revealed so far; zero means no prompt is in progress, and
        /// SetPromptState and ClearPromptState return early on it.
        /// </summary>
        private int curAnswerIndex;
        // Now this is used for showing prompt value
        private List<Cell> promptList;
        #endregion

        /// <summary>
        /// Kept so that a new toast can finish the previous fade before starting its own.
        /// </summary>
        private Tweener toastTweener;

        /// <summary>
        /// Combo count at which the first interjection appears; OnAnswerEliminated subtracts it
        /// from the combo count to get an index.
        /// </summary>
        public readonly int StartInterjectionIndex = 2;
        /// <summary>
        /// Highest allowed index into the six-entry interjection array, so any longer combo shows
        /// the last one.
        /// </summary>
        public readonly int EndInterjectionIndex = 5;

        #region Unity Build In
        /// <summary>
        /// Must be called before Init or any other method, since every field below is filled by
        /// looking up fixed child paths and a missing path throws here.
        /// </summary>
        public void CustomStart()
        {
            trans = transform;

            levelText = trans.Find("Level/Dynamic").GetComponent<Text>();
            #region Extra Word
            Transform extraRoot = trans.Find("ExtraWord/root");
            extraGameObj = extraRoot.parent.gameObject;
            extraImg = extraRoot.Find("Fg").GetComponent<Image>();
            extraBtn = extraRoot.Find("ExtraWord_bg").GetComponent<Button>();
            ExtraPos = extraRoot.parent.localPosition;
            extraAnim = extraRoot.GetComponent<Animator>();
            #endregion

            #region Shadow
            menuShadow = trans.Find("MenuShadow").gameObject;
            sceneShadow = trans.Find("SceneShadow").gameObject;
            #endregion

            #region Answer
            answerUpRoot = trans.Find("Answer/FirstRow");
            answerMiddleRoot = trans.Find("Answer/SecRow");
            answerDownRoot = trans.Find("Answer/ThirdRow");
            answerPrefab = Singleton<ResourcesManager>.Instance.Load<GameObject>("Game/Prefabs/Answer");
            #endregion

            #region Select
            Transform selectTrans = trans.Find("Select");
            selectImg = selectTrans.GetComponent<Image>();
            selectRectTrans = selectTrans.GetComponent<RectTransform>();
            selectText = selectTrans.Find("Text").GetComponent<Text>();
            selectAnim = selectTrans.GetComponent<Animation>();
            #endregion

            // The extra-word panel is handed this HUD and the bar's current progress so it can
            // display the same ratio as the fill image.
            extraBtn.onClick.AddListener(() =>
            {
                UiExtraWord uiExtraWord =
                    (UiExtraWord)MonoSingleton<UiController>.Instance.OpenUI(UiController.CommonUiName.ExtraWord);
                // Passes the progress past the config minimum over the round size. Example: count 12,
                // MinWordNum 10, WordNum 5 gives 0.4.
                uiExtraWord.Init(this, (extraWordCount - ExtraWordCfg.MinWordNum)/ExtraWordCfg.WordNum);
            });

            #region Interjection
            Transform interjectionTrans = trans.Find("Interjection");
            interjection = new[]
            {
                interjectionTrans.Find("Good").gameObject,
                interjectionTrans.Find("Wonderful").gameObject,
                interjectionTrans.Find("Awesome").gameObject,
                interjectionTrans.Find("Perfect").gameObject,
                interjectionTrans.Find("Amazing").gameObject,
                interjectionTrans.Find("Incredible").gameObject,
            };
            #endregion

            #region Toast
            toastImg = trans.Find("Toast").GetComponent<Image>();
            toastText = trans.Find("Toast/Text").GetComponent<Text>();
            #endregion

            themeText = trans.Find("Theme").GetComponent<Text>();
            startTrans = trans.Find("StartAnim");
            startText = startTrans.GetComponentInChildren<Text>();

            // Keys are the prop ids used by ShowProp, HideProp, UpdateProp, SetPropEnabled and
            // GetPropItem. 10001 opens the slot machine, through both its callbacks. 10002 reveals
            // a prompt letter and 10003 shuffles. Any other id makes those methods throw
            // KeyNotFoundException.
            propDict = new Dictionary<int, UiPropItem>
            {
                {
                    10001,
                    new UiPropItem(this, trans, 10001, OnClickSlotMachineBtn,
                        (price) =>
                        {
                            OnClickSlotMachineBtn();
                        })
                },
                {
                    10002,
                    new UiPropItem(this, trans, 10002, OnPromptBtnClicked, null)
                },
                {
                    10003,
                    new UiPropItem(this, trans, 10003, OnShuffleBtnClicked, null)
                }
            };

            // Unregistered in OnDisable; a change of the player's reward id reloads ExtraWordCfg
            // and redraws the bar.
            DataManager.Player.RegisterPropertyChanged("ExtraRewardId",
                        OnExtraRewardIdChanged);

            ExtraWordCfg = Singleton<DataManager>.Instance
                .SelectConfigById<ExtraWordConfig>(
                    DataManager.Player.ExtraRewardId, true);

            comboBgEffect = trans.parent.Find("Commbo").GetComponent<ComboBGEffect>();
            extraWordCount = DataManager.Player.ExtraWordCount;
        }

        void Start()
        {
            // Registered once; UnRegisterAllUiClosedEvent removes it, skipping the call when the
            // UiController instance is no longer usable.
            MonoSingleton<UiController>.Instance.RegisterAllUiClosed(OnAllUiClosedEvent);
        }

        /// <summary>
        /// Cancels any pending payout timer, then disposes and removes every prop item. Prop-id
        /// lookups made after this find no entries.
        /// </summary>
        private void OnDisable()
        {
            if (timerTrigger != null)
            {
                timerTrigger.Cancel();
                timerTrigger = null;
            }
            foreach (var uiProp in propDict)
            {
                uiProp.Value.Dispose();
            }
            propDict.Clear();

            DataManager.Player.UnRegisterPropertyChanged("ExtraRewardId", OnExtraRewardIdChanged);
        }

        private void OnAllUiClosedEvent()
        {
            // The out-of-words panel opens only when every other UI has closed, no shuffle is
            // animating and the controller has no next answer left to find.
            if (!controller.IsShufflePlaying
                && controller.NextAnswer == null)
            {
                MonoSingleton<UiController>.Instance.OpenUI(UiController.CommonUiName.OutOfWord);
            }
        }

        public void UnRegisterAllUiClosedEvent()
        {
            if (MonoSingleton<UiController>.IsInstanceUseful)
            {
                MonoSingleton<UiController>.Instance.UnRegisterAllUiClosedEvent(OnAllUiClosedEvent);
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Clears the previous level's state so Init can reuse this HUD. Resetting findAnswerLen
        /// makes the next found cards fill from the top row again.
        /// </summary>
        private void Reset()
        {
            themeText.text = string.Empty;
            if (menuShadow.activeSelf)
            {
                menuShadow.SetActive(false);
            }
            if (sceneShadow.activeSelf)
            {
                sceneShadow.SetActive(false);
            }
            if (answerUpRoot.childCount != 0)
            {
                UGUIUtility.ClearChild(answerUpRoot);
            }
            if (answerMiddleRoot.childCount != 0)
            {
                UGUIUtility.ClearChild(answerMiddleRoot);
            }
            if (answerDownRoot.childCount != 0)
            {
                UGUIUtility.ClearChild(answerDownRoot);
            }
            findAnswerLen = 0;
            OnAnswerEliminatedState = false;
        }
        #endregion

        #region Init
        public void Init(GameSceneController InSceneController, GameController InController, int InLevel)
        {
            Reset();
            sceneController = InSceneController;
            controller = InController;
            levelText.text = InLevel.ToString();
            selectImg.color = InSceneController.Data.HoverColor;
            // Both callbacks receive the found answer string. Registration order means the answer
            // card is added before the prompt state is updated.
            controller.RegisterAnswerEliminatedAction(OnAnswerFind);
            controller.RegisterAnswerEliminatedAction(SetPromptState);
            UpdateExtraWordImg();
        }
        #endregion

        /// <summary>
        /// Example: a theme "old town" displays as "OLD\nTOWN". The banner scales in over 0.7s.
        /// After 1.2s it slides down by a full screen height over 0.6s, then it is put back at zero
        /// position and zero scale so the next call starts from the same state.
        /// </summary>
        public void PlayStartAnim()
        {
            startText.text = sceneController.Data.Theme.ToUpper().Replace(" ", "\n");
            startTrans.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack);
            new TimerTrigger(1.2f, () =>
            {
                startTrans.DOLocalMoveY(-DataManager.RealScreenHeight, 0.6f)
                    .OnComplete(() =>
                    {
                        startTrans.localPosition = Vector3.zero;
                        startTrans.localScale = Vector3.zero;
                    });
            }, null).Run();
        }

        public void ShowTheme()
        {
            themeText.text = sceneController.Data.Theme.ToUpper();
        }

        /// <summary>
        /// Accepts several ids at once; each must be a key of propDict.
        /// </summary>
        public void HideProp(params int[] InPropId)
        {
            foreach (var propId in InPropId)
            {
                propDict[propId].SetActive(false);
            }
        }

        public void ShowProp(params int[] InPropId)
        {
            foreach (var propId in InPropId)
            {
                propDict[propId].SetActive(true);
            }
        }

        /// <summary>
        /// Reads the current count from player data, so call it after the count has changed.
        /// </summary>
        public void UpdateProp(int InPropId)
        {
            propDict[InPropId].UpdatePropCount(DataManager.Player.GetPropCount(InPropId));
        }

        public void SetPropEnabled(bool InEnabled, params int[] InPropId)
        {
            foreach (var propId in InPropId)
            {
                propDict[propId].SetEnabled(InEnabled);
            }
        }

        public UiPropItem GetPropItem(int InPropId)
        {
            return propDict[InPropId];
        }

        /// <summary>
        /// Clears revealed prompt letters before entering swap mode, because the letters may move.
        /// The swap guide is shown only the first time, after which its flag is stored as false.
        /// </summary>
        private void OnSwapBtnClicked()
        {
            menuShadow.SetActive(true);
            ClearPromptState();
            controller.SwitchSwapState();
            FbManager.Instance.LogAppEvent("prop_used_10000",
                    parameters: new Dictionary<string, object>
                        {
                            { "level_id", DataManager.Player.PlayLevel}
                        });
            if (Singleton<DataManager>.Instance.GetBool("GuideSwapWordHelp", true))
            {
                var ui =
                    (UiSwapGuide)
                        MonoSingleton<UiController>.Instance.OpenUI(UiController.CommonUiName.SwapGuide);
                ui.Init(20037);
                Singleton<DataManager>.Instance.SetBool("GuideSwapWordHelp", false);
            }
        }

        /// <summary>
        /// Paired with OnSwapBtnClicked, which turned the shadow on.
        /// </summary>
        public void SwapFinished()
        {
            // Close the shadow which is track attention to something
            menuShadow.SetActive(false);
        }

        public void OnClickSlotMachineBtn()
        {
            UiSlotMachine ui = (UiSlotMachine) MonoSingleton<UiController>.Instance.OpenUI(UiController.CommonUiName.SlotMachine);
            ui.Init(this);
        }

        /// <summary>
        /// Each press reveals one more letter of the controller's next answer, stepping from its
        /// start cell along its orientation. If the next answer has changed since the last press,
        /// progress restarts from the first letter.
        /// </summary>
        private void OnPromptBtnClicked()
        {
            FbManager.Instance.LogAppEvent("prop_used_10002",
                    parameters: new Dictionary<string, object>
                        {
                            { "level_id", DataManager.Player.PlayLevel}
                        });
            if (curAnswer != controller.NextAnswer)
            {
                curAnswerIndex = 0;
                curAnswer = controller.NextAnswer;
                if (promptList == null)
                {
                    promptList = new List<Cell>(12);
                }
                else
                {
                    promptList.Clear();
                }
            }
            switch (curAnswer.Orientation)
            {
                case WordOrientation.Right:
                    // Example: a Right word starting at (3,5) with two letters already shown
                    // reveals cell (5,5); Up and Down step along Y instead.
                    promptList.Add(controller.SetPromptActive(curAnswer.PosX + curAnswerIndex, curAnswer.PosY, true));
                    break;
                case WordOrientation.Up:
                    promptList.Add(controller.SetPromptActive(curAnswer.PosX, curAnswer.PosY + curAnswerIndex, true));
                    break;
                case WordOrientation.Left:
                    promptList.Add(controller.SetPromptActive(curAnswer.PosX - curAnswerIndex, curAnswer.PosY, true));
                    break;
                case WordOrientation.Down:
                    promptList.Add(controller.SetPromptActive(curAnswer.PosX, curAnswer.PosY - curAnswerIndex, true));
                    break;
            }
            curAnswerIndex++;
            // Once every letter is revealed, the word is submitted as found. Left and Right count
            // as horizontal, and the revealed cells are passed as the selection.
            if (curAnswerIndex == curAnswer.Answer.Length)
            {
                // When I show the prompt for last time
                controller.HandleAnswer(
                    curAnswer.Orientation == WordOrientation.Left || curAnswer.Orientation == WordOrientation.Right,
                    promptList, curAnswer.Answer);
                promptList.Clear();
                curAnswerIndex = 0;
            }
        }

        /// <summary>
        /// Registered as an answer-eliminated callback; also receives null when a shuffle happens.
        /// </summary>
        public void SetPromptState(string InAnswer)
        {
            if (curAnswerIndex == 0)
            {
                return;
            }
            if (InAnswer == null)
            {
                // Means Shuffle
                for (var i = 0; i < curAnswerIndex; i++)
                {
                    // After a shuffle the revealed cells are turned back on, because promptList
                    // holds the cells and not their positions. Progress is kept, so the next
                    // prompt continues the same word.
                    promptList[i].SetPromptActive(true);
                }
            }
            else
            {
                // Finding the prompted word itself leaves its cells as they are. Finding any other
                // word hides the revealed hints. In both cases the prompt progress is reset.
                if (InAnswer != curAnswer.Answer)
                {
                    // The answer player find is not the prompt answer
                    for (var i = 0; i < curAnswerIndex; i++)
                    {
                        promptList[i].SetPromptActive(false);
                    }
                }
                promptList.Clear();
                curAnswerIndex = 0;
            }
        }

        /// <summary>
        /// Hides every revealed letter and resets progress; used before swap and shuffle, which
        /// rearrange cells.
        /// </summary>
        private void ClearPromptState()
        {
            if (curAnswerIndex != 0)
            {
                for (var i = 0; i < curAnswerIndex; i++)
                {
                    promptList[i].SetPromptActive(false);
                }
                promptList.Clear();
                curAnswerIndex = 0;
            }
        }

        /// <summary>
        /// Revealed prompt letters are cleared before the shuffle coroutine starts.
        /// </summary>
        public void OnShuffleBtnClicked()
        {
            FbManager.Instance.LogAppEvent("prop_used_10003",
                    parameters: new Dictionary<string, object>
                        {
                            { "level_id", DataManager.Player.PlayLevel}
                        });
            MonoSingleton<UiController>.Instance.SetTransparentShadowActive(true);
            ClearPromptState();
            StartCoroutine(controller.Shuffle());
            MonoSingleton<UiController>.Instance.SetTransparentShadowActive(false);
        }

        public bool OnAnswerEliminatedState { get; private set; }

        /// <summary>
        /// Example: combo 2 gives index 0 and shows the first interjection; combo 9 gives 7, which
        /// is clamped to 5, the last one. A combo below 2 shows no interjection and passes -1 to
        /// the background effect. A shown interjection hides itself after 2 seconds, and
        /// OnAnswerEliminatedState is true until then.
        /// </summary>
        public void OnAnswerEliminated(int InComboCount)
        {
            int index = InComboCount - StartInterjectionIndex;
            if (index > -1)
            {
                OnAnswerEliminatedState = true;
                index = index > EndInterjectionIndex ? EndInterjectionIndex : index;
                interjection[index].SetActive(true);
                comboBgEffect.ShowComboBgEffect(index);
                FbManager.Instance.LogAppEvent("level_combo_time",
                    parameters: new Dictionary<string, object>
                        {
                            { "level_id", DataManager.Player.PlayLevel},
                            { "level_combo_type", index}
                        });
                new TimerTrigger(2, () =>
                {
                    interjection[index].SetActive(false);
                    OnAnswerEliminatedState = false;
                }, this).Run();
            }
            else
            {
                comboBgEffect.ShowComboBgEffect(-1);
            }
        }

        /// <summary>
        /// Each card adds its width plus 12 to a running total, and the total after adding picks
        /// the row. Example: a total of 540 plus a 60-wide card gives 612, so that card goes to the
        /// second row; totals from 1100 up go to the third row.
        /// </summary>
        public void OnAnswerFind(string InAnswer)
        {
            var textBg = Instantiate(answerPrefab);
            findAnswerLen += (textBg.GetComponent<TextBgAdapter>().Init(InAnswer) + 12);

            var root = findAnswerLen < 550 ?
                answerUpRoot :
                (findAnswerLen < 1100 ? answerMiddleRoot :
                    answerDownRoot);
            UGUIUtility.SetCusParent(textBg.transform, root, false, false, false);
        }

        /// <summary>
        /// A non-empty string resizes the bubble to 30 per character plus 20, so "CAT" gives 110 by
        /// 60. An empty string with InIsAnswer clears at once. Otherwise the select animation plays
        /// and the bubble clears 0.7s later.
        /// </summary>
        public void OnSelectChar(string InChs, bool InIsAnswer)
        {
            if (string.IsNullOrEmpty(InChs))
            {
                if (InIsAnswer)
                {
                    selectText.text = string.Empty;
                    selectRectTrans.sizeDelta = Vector2.zero;
                }
                else
                {
                    selectAnim.Play();
                    new TimerTrigger(0.7f, () =>
                    {
                        selectText.text = string.Empty;
                        selectRectTrans.sizeDelta = Vector2.zero;
                    }, this).Run();
                }
            }
            else
            {
                var length = InChs.Length;
                selectText.text = InChs;
                selectRectTrans.sizeDelta = new Vector2(length * 30 + 20, 60);
            }
        }

        public void SetExtraActive(bool InActive)
        {
            if (extraGameObj.activeSelf != InActive)
            {
                extraGameObj.SetActive(InActive);
            }
        }

        /// <summary>
        /// The new value is unboxed as an int, so it must be an int.
        /// </summary>
        private void OnExtraRewardIdChanged(object InOldValue, object InCurValue)
        {
            ExtraWordCfg = Singleton<DataManager>.Instance
                .SelectConfigById<ExtraWordConfig>((int)InCurValue, true);
            UpdateExtraWordImg();
        }

        /// <summary>
        /// Fill is the progress past the config's minimum divided by the tier's word count. Once
        /// the payout timer fires it clears itself, pays the tier's gold, syncs the next tier id
        /// and calls this method again, so a count that still fills the new tier triggers another
        /// payout.
        /// </summary>
        public void UpdateExtraWordImg()
        {
            extraImg.fillAmount = (extraWordCount - ExtraWordCfg.MinWordNum) / ExtraWordCfg.WordNum;
            // Treated as full only when fill is at least 1 within float epsilon; a full bar already
            // waiting on its timer pays once.
            if (1 - extraImg.fillAmount < float.Epsilon && timerTrigger == null)
            {
                extraAnim.SetTrigger("full");
                // The 2.67 second delay lets the "full" animation play before the filled tier's coins
                // fly, the next reward id is synced and the bar is redrawn under the new config.
                (timerTrigger = new TimerTrigger(2.67f, () =>
                {
                    timerTrigger = null;
                    MonoSingleton<UiController>.Instance.FlyGold(extraImg.transform.position, ExtraWordCfg.Gold, false);
                    DataManager.Player.OnSyncOne(2, ExtraWordCfg.Id + 1);
                    FbManager.Instance.LogAppEvent("extra_wait_gain_time");
                    UpdateExtraWordImg();
                }, this)).Run();
            }
        }

        /// <summary>
        /// The count is saved to the player after each redraw; the word string is not used.
        /// </summary>
        public void OnExtraWordFound(string InExtraWord)
        {
            extraWordCount++;
            UpdateExtraWordImg();
            DataManager.Player.OnSyncOne(
                3, extraWordCount);
        }

        /// <summary>
        /// A fade that is still playing is completed first, so only one fade runs at a time. The
        /// toast then resets to opaque white and fades its alpha from 1 to 0 over 2.2 seconds.
        /// </summary>
        public void ShowToast(string InToast)
        {
            if (toastTweener != null && toastTweener.IsActive() && toastTweener.IsPlaying())
            {
                toastTweener.Complete();
            }
            toastImg.color = toastText.color = Color.white;
            toastText.text = InToast;

            toastTweener = DOTween.To(
                    new DOSetter<float>(
                        (InAlpha) =>
                        {
                            toastImg.color = new Color(1, 1, 1, InAlpha);
                            toastText.color = new Color(1, 1, 1, InAlpha);
                        }),
                    1, 0, 2.2f);
        }

        /// <summary>
        /// Closes the out-of-words panel, which is where a restart is offered.
        /// </summary>
        public void RestartLevel()
        {
            Log.Info("Restart level");
            sceneController.RestartLevel();
            MonoSingleton<UiController>.Instance.CloseUI(UiController.CommonUiName.OutOfWord, true);
        }

        public void UseSwapProp()
        {
            Log.Info("use prop");
            propDict[10003].UseProp();
        }

        /// <summary>
        /// The transparent shadow blocks clicks for 0.8 seconds until the third guide step opens
        /// and takes over.
        /// </summary>
        public void GoNextGuide()
        {
            MonoSingleton<UiController>.Instance.SetTransparentShadowActive(true);
            new TimerTrigger(0.8f, () =>
            {
                UiGuideStep3 ui = (UiGuideStep3) MonoSingleton<UiController>.Instance.OpenUI(UiController.CommonUiName.GuideStep3);
                ui.Init(this, controller);
                MonoSingleton<UiController>.Instance.SetTransparentShadowActive(false);
            }, null).Run();
        }

        /// <summary>
        /// Passes the same -1 used for combos below the threshold.
        /// </summary>
        public void GameSucceed()
        {
            comboBgEffect.ShowComboBgEffect(-1);
        }
    }
}
