/*
 * Runs the first tutorial step. Four shadow panels mask the screen around a target slot while an
 * animated hand points at it, first the apple slot and then the pear slot. Init subscribes to the
 * controller's answer-eliminated event, and the step reacts half a second after each found word.
 * Finding APPLE moves the frame to the pear. Any other answer unsubscribes, clears the mask and
 * shows a button that closes the step. Closing records the guide as done and reports tutorial step
 * 1.
 */
using Framework.Timer;
using ThirdParty.FbAPI;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using Framework.Tools;
using SQLite3TableDataTmp;
using WordTown.Manager;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiGuideStep1 : UiBase
    {
        /// <summary>
        /// All these references are filled in OnInitUI, which must run before Init.
        /// </summary>
        private Transform trans;
        private RectTransform leftShadow;
        private RectTransform rightShadow;
        private RectTransform topShadow;
        private RectTransform bottomShadow;
        private Transform handTrans;
        private GameObject text0GameObj;
        private GameObject text1GameObj;
        private GameObject text2GameObj;
        private GameObject handGameObj;
        private GameObject gotItGameObj;
        private Button gotItBtn;
        /// <summary>
        /// Kept from Init so the delayed callback can ask for the pear rect and unsubscribe.
        /// </summary>
        private GameController controller;
        private Animator handAnim;

        protected override void OnInitUI()
        {
            trans = transform;
            leftShadow = trans.Find("Shadow/Left").GetComponent<RectTransform>();
            rightShadow = trans.Find("Shadow/Right").GetComponent<RectTransform>();
            topShadow = trans.Find("Shadow/Top").GetComponent<RectTransform>();
            bottomShadow = trans.Find("Shadow/Bottom").GetComponent<RectTransform>();
            text0GameObj = trans.Find("Text0").gameObject;
            text1GameObj = trans.Find("Text1").gameObject;
            text2GameObj = trans.Find("Text2").gameObject;
            handTrans = trans.Find("Shadow/Hand");
            handGameObj = handTrans.gameObject;
            handAnim = handTrans.Find("Image").GetComponent<Animator>();
            gotItGameObj = trans.Find("GotIt").gameObject;
            gotItBtn = gotItGameObj.GetComponent<Button>();
        }

        protected override void OnWillOpenUI()
        {
        }

        protected override void OnUiOpened()
        {
            
        }

        public void Init(UiGame InUiGame, GameController InController)
        {
            controller = InController;
            if (!text0GameObj.activeSelf)
            {
                text0GameObj.SetActive(true);
            }

            InController.RegisterAnswerEliminatedAction(OnAnswerFound);
            handAnim.SetTrigger("Apple");
            // The rect packs the edges as x = top, y = bottom, z = left and w = right, as the
            // shadow placement below shows.
            var appleRect = InController.GetAppleRect();
            var topBottomSize = new Vector2(Screen.width, Screen.height);
            // The top and bottom panels are screen-sized, so when placed at the slot's top and
            // bottom edges they cover everything above and below it.
            topShadow.sizeDelta = bottomShadow.sizeDelta = topBottomSize;
            // This is the slot height: x = 200 and y = 100 give 100.
            var midHeight = appleRect.x - appleRect.y;

            var leftRightSize = new Vector2(Screen.width, midHeight);
            // The side panels only need the slot's height, set level with it, to mask left and
            // right.
            leftShadow.sizeDelta = rightShadow.sizeDelta = leftRightSize;

            // Halving centres things on the slot. With the numbers above this gives 50, so the
            // side panels sit at y = 150 and the hand at (left + 50, 100).
            midHeight /= 2;
            handTrans.localPosition = new Vector3(appleRect.z + midHeight, appleRect.y);
            topShadow.localPosition = new Vector3(0, appleRect.x, 0);
            bottomShadow.localPosition = new Vector3(0, appleRect.y, 0);
            leftShadow.localPosition = new Vector3(appleRect.z, appleRect.x - midHeight, 0);
            rightShadow.localPosition = new Vector3(appleRect.w, appleRect.x - midHeight, 0);
        }

        private void OnAnswerFound(string InAnswer)
        {
            // Runs half a second after the answer event, and the timer is given this UI as its
            // owner.
            new TimerTrigger(0.5f, () =>
            {
                ThirdParty.Debug.Log.Info("Guide OnAnswerFound " + InAnswer);
                // Any answer other than APPLE, not only PEAR, ends the step.
                if (InAnswer == "APPLE")
                {
                    BQAnalyReport.PutUserGuide(0);
                    if (text0GameObj.activeSelf) text0GameObj.SetActive(false);
                    if (!text1GameObj.activeSelf) text1GameObj.SetActive(true);
                    // This holds the pear slot's rect, with the same x/y/z/w layout as above.
                    var pearRect = controller.GetPearRect();
                    var topBottomSize = new Vector2(Screen.width, Screen.height);
                    topShadow.sizeDelta = bottomShadow.sizeDelta = topBottomSize;
                    var midHeight = pearRect.x - pearRect.y;

                    var leftRightSize = new Vector2(Screen.width, midHeight);
                    leftShadow.sizeDelta = rightShadow.sizeDelta = leftRightSize;

                    midHeight /= 2;
                    // midHeight is already half the height here, so the hand sits one eighth of
                    // the slot height right of the slot's centre, level with its bottom edge.
                    handTrans.localPosition = new Vector3((pearRect.z + pearRect.w) / 2 + midHeight / 4, pearRect.y);
                    handAnim.SetTrigger("Pear");
                    topShadow.localPosition = new Vector3(0, pearRect.x, 0);
                    bottomShadow.localPosition = new Vector3(0, pearRect.y, 0);
                    leftShadow.localPosition = new Vector3(pearRect.z, pearRect.x - midHeight, 0);
                    rightShadow.localPosition = new Vector3(pearRect.w, pearRect.x - midHeight, 0);
                }
                else
                {
                    BQAnalyReport.PutUserGuide(1);
                    controller.UnRegisterAnswerEliminatedAction(OnAnswerFound);
                    if (text0GameObj.activeSelf) text0GameObj.SetActive(false);
                    if (text1GameObj.activeSelf) text1GameObj.SetActive(false);
                    if (!text2GameObj.activeSelf) text2GameObj.SetActive(true);
                    // The frame is dropped: the panels go to fixed spots that no longer depend on
                    // a slot.
                    topShadow.localPosition = Vector3.zero;
                    bottomShadow.localPosition = Vector3.zero;
                    leftShadow.localPosition = new Vector3(-Screen.width, 0, 0);
                    rightShadow.localPosition = new Vector3(Screen.width, 0, 0);
                    // This listener is added only here, so the button does nothing until this
                    // branch has run.
                    gotItBtn.onClick.AddListener(() =>
                    {
                        UiController.Instance.CloseUI("GuideStep1");
                    });
                    handGameObj.SetActive(false);
                    gotItGameObj.SetActive(true);
                }
            }, this).Run();
        }

        protected override void OnUiClosed()
        {
            // Runs on every close of this UI, not only after the button is pressed.
            DataManager.Instance.ExtraGuide();
            FbManager.Instance.OnCompleteTutorial(1, "First step in the tutorial.");
            StopAllCoroutines();
        }
    }
}
