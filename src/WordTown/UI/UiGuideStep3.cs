/*
 * Third tutorial step: a panel whose free button, wired in Init, shuffles the board, shows prop
 * 10003 and closes the step. Analytics are reported when the panel opens and when the button is
 * tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Manager;
using Framework.Tools;
using SQLite3TableDataTmp;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiGuideStep3 : UiBase
    {
        private Transform trans;
        private Button freeBtn;
        protected override void OnInitUI()
        {
            trans = transform.Find("Background");
            freeBtn = trans.Find("Free").GetComponent<Button>();
        }

        protected override void OnWillOpenUI()
        {
            
        }

        protected override void OnUiOpened()
        {
            BQAnalyReport.PutUserGuide(8);
        }

        public void Init(UiGame InUiGame, GameController InController)
        {
            // The listener captures InUiGame, so the tap acts on the game screen passed to Init.
            freeBtn.onClick.AddListener(() =>
            {
                BQAnalyReport.PutUserGuide(9);
                InUiGame.OnShuffleBtnClicked();
                InUiGame.ShowProp(new int[] { 10003 });
                UiController.Instance.CloseUI("GuideStep3");
            });
        }

        protected override void OnUiClosed()
        {
            
        }
    }
}
