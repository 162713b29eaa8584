/*
 * Second tutorial step. It grants the guide prop if the player has none, shows only that prop, and
 * passes taps on this overlay's prompt button to it. When the prop is used, the step closes itself
 * and flies 300 gold from the prop. 1.5 seconds later it opens the common guide popup.
 */
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Manager;
using Framework.Tools;
using SQLite3TableDataTmp;
using System;
using ThirdParty.FbAPI;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiGuideStep2 : UiBase
    {
        private Transform trans;
        private UiPropItem promptItem;

        private const int GUIDE_PROP_ID = 10002;
        protected override void OnInitUI()
        {

            trans = transform;
            var promptBtn = trans.Find("Prompt").GetComponent<Button>();
            // promptItem is set in Init, so Init must run before the prompt button is pressed.
            promptBtn.onClick.AddListener(() => { promptItem.UseProp(); });
        }

        protected override void OnWillOpenUI()
        {
            var shadowRect = trans.Find("Shadow").GetComponent<RectTransform>();
            // Stretches the shadow to the real screen size and offsets it one screen width to the
            // left.
            shadowRect.sizeDelta = new Vector2(DataManager.RealScreenWidth, DataManager.RealScreenHeight);
            shadowRect.offsetMin = new Vector2(-DataManager.RealScreenWidth, 0);
            shadowRect.offsetMax = new Vector2(0, DataManager.RealScreenHeight);
        }

        protected override void OnUiOpened()
        {
        }

        public void Init(UiGame InUiGame, GameController InController)
        {
            if (DataManager.Player.GetPropCount(GUIDE_PROP_ID) == 0)
                DataManager.Player.AddProp(GUIDE_PROP_ID, 1);
            InUiGame.ShowProp(new int[] { GUIDE_PROP_ID });
            promptItem = InUiGame.GetPropItem(GUIDE_PROP_ID);
            // The variable is declared first and assigned afterwards so the lambda can unregister
            // itself.
            Action onPropUsed = null;
            onPropUsed = () =>
            {
                BQAnalyReport.PutUserGuide(5);
                UiController.Instance.CloseUI("GuideStep2");
                promptItem.UnRegisterPropUsedAction(onPropUsed);
                UiController.Instance.FlyGold(promptItem.RectTrans.position, 300);
                // The timer has no owner, so it still fires after this UI has closed.
                new Framework.Timer.TimerTrigger(1.5f, () =>
                {
                    ((UiGuideCommon)UiController.Instance.OpenUI("GuideCommon")).Init(20036, -1);
                }, null).Run();
            };
            promptItem.RegisterPropUsedAction(onPropUsed);
        }

        protected override void OnUiClosed()
        {
            FbManager.Instance.OnCompleteTutorial(2, "Second step in the tutorial.");
            StopAllCoroutines();
        }
    }
}
