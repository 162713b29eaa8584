using System;
using Framework.Reflection.Sync;
using SQLite3TableDataTmp;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;

namespace WordTown.UI
{
    /// <summary>
    /// A prop button of the game UI ("Prop/&lt;id&gt;", count in its "Count" child).
    /// </summary>
    public class UiPropItem
    {
        private readonly int propId;
        private readonly Action clickAction;
        private readonly Action<int> priceAction;
        private readonly GameObject gameObj;
        private readonly Button button;
        private readonly Text countText;
        private readonly SyncBase.DlgtPropertyChanged onCountChanged;
        private Action onPropUsed;

        public RectTransform RectTrans { get; private set; }

        /// <summary>
        /// The prop's price in the config.
        /// </summary>
        public int PropPrice
        {
            get { return DataManager.Instance.SelectConfigById<PropConfig>(propId).Price; }
        }

        public UiPropItem(UiGame InUiGame, Transform InRoot, int InPropId, Action InClickAction, Action<int> InPriceAction)
        {
            propId = InPropId;
            clickAction = InClickAction;
            priceAction = InPriceAction;
            Transform trans = InRoot.Find("Prop/" + InPropId);
            gameObj = trans.gameObject;
            RectTrans = trans.GetComponent<RectTransform>();
            button = trans.GetComponent<Button>();
            button.onClick.AddListener(UseProp);
            countText = trans.Find("Count").GetComponent<Text>();
            UpdatePropCount(DataManager.Player.GetPropCount(InPropId));
            onCountChanged = (InOldValue, InCurValue) => UpdatePropCount((int)InCurValue);
            DataManager.Player.RegisterPropCountChanged(InPropId, onCountChanged);
        }

        /// <summary>
        /// Shows or hides the button.
        /// </summary>
        public void SetActive(bool InActive)
        {
            gameObj.SetActive(InActive);
        }

        /// <summary>
        /// Enables or disables the button.
        /// </summary>
        public void SetEnabled(bool InEnabled)
        {
            button.enabled = InEnabled;
        }

        /// <summary>
        /// Shows the count.
        /// </summary>
        public void UpdatePropCount(int InCount)
        {
            countText.text = InCount.ToString();
        }

        /// <summary>
        /// The button's position, local or world.
        /// </summary>
        public Vector3 GetIconPos(bool InIsLocal)
        {
            return InIsLocal ? RectTrans.localPosition : RectTrans.position;
        }

        public void RegisterPropUsedAction(Action InAction)
        {
            onPropUsed += InAction;
        }

        public void UnRegisterPropUsedAction(Action InAction)
        {
            onPropUsed -= InAction;
        }

        /// <summary>
        /// Stops following the count.
        /// </summary>
        public void Dispose()
        {
            DataManager.Player.UnRegisterPropCountChanged(propId, onCountChanged);
        }

        /// <summary>
        /// With a price action: click action if the player has the prop, else the price action.
        /// Otherwise spends one, or buys and uses one, then runs the click and used actions.
        /// </summary>
        public void UseProp()
        {
            if (null != priceAction)
            {
                if (DataManager.Player.GetPropCount(propId) > 0)
                    clickAction();
                else
                    priceAction(PropPrice);
            }
            else if (DataManager.Player.UseProp(propId) || DataManager.Player.BuyPropAndUse(propId))
            {
                clickAction();
                if (null != onPropUsed)
                    onPropUsed();
            }
        }
    }
}
