/*
 * Fourth tutorial step. Init shows the slot prop on the game screen and keeps its item, and this
 * overlay's prompt button uses that prop. Closing reports tutorial step 4.
 */
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Manager;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.FbAPI;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiGuideStep4 : UiBase
    {
        private Transform trans;
        private const int SLOT_PROP_ID_I = 10001;
        private UiPropItem slotItem;
        protected override void OnInitUI()
        {
            trans = transform;
            var promptBtn = trans.Find("Prompt").GetComponent<Button>();
            promptBtn.onClick.AddListener(() =>
            {
                BQAnalyReport.PutUserGuide(11);
                // The close is requested before the prop is used.
                UiController.Instance.CloseUI("GuideStep4", true);
                // slotItem comes from Init, which must run before the button is pressed.
                slotItem.UseProp();
            });
        }

        protected override void OnWillOpenUI()
        {
        }

        protected override void OnUiOpened()
        {
        }

        public void Init(UiGame InUiGame, GameController InController)
        {
            InUiGame.ShowProp(new int[] { SLOT_PROP_ID_I });
            slotItem = InUiGame.GetPropItem(SLOT_PROP_ID_I);

        }

        protected override void OnUiClosed()
        {
            FbManager.Instance.OnCompleteTutorial(4, "Fourth step in the tutorial.");
        }
    }
}
