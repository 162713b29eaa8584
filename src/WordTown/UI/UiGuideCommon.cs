using System;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UIController;

namespace WordTown.UI
{
    /// <summary>
    /// A guide text ("Text" child); a tap on the panel closes it, then runs the close action.
    /// </summary>
    public class UiGuideCommon : UiBase
    {
        private Text text;
        private Action closeAction;

        protected override void OnInitUI()
        {
            text = transform.Find("Text").GetComponent<Text>();
            GetComponent<Button>().onClick.AddListener(() =>
            {
                UiController.Instance.CloseUI("GuideCommon");
                if (null != closeAction)
                    closeAction();
            });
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
        /// Shows the describe text InDescribeId; InUnused is -1 at every call.
        /// </summary>
        public void Init(int InDescribeId, int InUnused, Action InCloseAction = null)
        {
            text.text = DataManager.Instance.SelectDescribeById(InDescribeId);
            closeAction = InCloseAction;
        }
    }
}
