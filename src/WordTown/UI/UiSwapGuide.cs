/*
 * Popup that shows a description looked up by id, with the price of config 10000 put in place of
 * its {0} placeholder, plus a close button. Init must be called to fill and wire it.
 */
using Framework.Tools;
using SQLite3TableDataTmp;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UIController;
namespace WordTown.UI
{
    public class UiSwapGuide : UiBase
    {
        protected override void OnInitUI()
        {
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

        public void Init(int InId)
        {
            transform.Find("Close").GetComponent<Button>().onClick.AddListener(()=>UiController.Instance.CloseUI("SwapGuide"));
            // For example, the description "Costs {0}" with a price of 50 gives "Costs 50".
            transform.Find("Background/Text").GetComponent<Text>().text = string.Format(DataManager.Instance.SelectDescribeById(InId), DataManager.Instance.SelectConfigById<PropConfig>(10000).Price);
        }
    }
}
