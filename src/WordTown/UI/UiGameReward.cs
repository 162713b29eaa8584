/*
 * Shows a reward popup: when it opens, the Root text and child are found and a click anywhere on
 * the panel closes it. Init then shows the amount as rich text such as "+3", places the prop's
 * prefab under Root and adds the props to the player's inventory.
 */
using Framework.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ThirdParty.Debug;
using WordTown.Manager;
using WordTown.UIController;

namespace WordTown.UI
{
    public class UiGameReward : UiBase
    {
        private Transform rewardRoot;
        private Text rewardText;
        private GameObject rewardGameObj;

        protected override void OnUiClosed()
        {
        }

        protected override void OnInitUI()
        {
            var eventTrigger = GetComponent<EventTrigger>();
            var entry = new EventTrigger.Entry {eventID = EventTriggerType.PointerClick};
            entry.callback.AddListener((InEventData) =>
            {
                // Uses an EventTrigger on this object, so any pointer click on the panel closes
                // it.
                MonoSingleton<UiController>.Instance.CloseUI(UiController.CommonUiName.GameReward, true);
            });
            eventTrigger.triggers.Add(entry);

            rewardRoot = transform.Find("Root");
            rewardText = rewardRoot.Find("Text").GetComponent<Text>();
        }

        /// <summary>
        /// Only logs when Root's Animation has no clip; it returns nothing.
        /// </summary>
        private void GetAnimationState()
        {
            var anim = rewardRoot.GetComponent<Animation>();
            if (anim.clip == null)
            {
                Log.Error("No animation clip in GameReward");
                return;
            }
        }

        protected override void OnWillOpenUI()
        {
        }

        protected override void OnUiOpened()
        {
        }

        /// <summary>
        /// Example: Init(10002, 3) shows a large "3" after a small "+", loads
        /// "UI/Prefabs/Prop/10002" from Resources and adds 3 of that prop. The props are granted as
        /// soon as the popup is filled in, not when it is closed.
        /// </summary>
        public void Init(int InRewardId, int InRewardNum)
        {
            rewardText.text = "<size=42>+</size><size=72>" + InRewardNum + "</size>";
            rewardGameObj = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Prop/" + InRewardId));
            UGUIUtility.SetCusParent(rewardGameObj.transform, rewardRoot, false, false, false);
            DataManager.Player.AddProp(InRewardId, InRewardNum);
        }
    }
}
