/*
 * Popup that unlocks the slot machine: Buy spends the shown price and Free plays a rewarded video.
 * Either way the popup closes before SlotMachine may open. Init must run after OnInitUI, which
 * finds the text that Init writes.
 */
using ThirdParty.FbAPI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UIController;

namespace WordTown.UI
{
	public class UiBuySlotMachine : UiBase
	{
		private UnityEngine.Transform trans;
		private Text buyText;

		private int price;

		protected override void OnInitUI()
		{
			trans = transform;
			// Buttons and text are found by child path, so renaming Background, Buy, Free or
			// Buy/Text in the prefab breaks setup.
			UnityEngine.Transform root = trans.Find("Background");//Root Transform
			root.Find("Buy").GetComponent<Button>().onClick.AddListener(OnBuyBtnClicked);
			root.Find("Free").GetComponent<Button>().onClick.AddListener(OnFreeBtnClicked);

			buyText = root.Find("Buy/Text").GetComponent<Text>();

			//blank area component Event
			EventTrigger trigger = trans.GetComponent<EventTrigger>();
			// A pointer click that reaches the root object closes the popup without buying.
			var clickEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
			clickEntry.callback.AddListener((InEventData) =>
			{
				UiController.Instance.CloseUI("BuySlotMachine", true);
			});
			trigger.triggers.Add(clickEntry);
		}

		protected override void OnWillOpenUI()
		{
		}

		protected override void OnUiOpened()
		{
		}

		public void Init(int InPrice)
		{
			price = InPrice;
			buyText.text = price.ToString();
		}

		protected override void OnUiClosed()
		{
		}

		private void OnBuyBtnClicked()
		{
			UiController.Instance.CloseUI("BuySlotMachine", true);
			// SlotMachine opens only if the debit succeeds; when it fails, the popup is already
			// closed and nothing else happens.
			if (DataManager.Player.DebitBalance(price))
			{
				UiController.Instance.OpenUI("SlotMachine");
			}
		}

		private void OnFreeBtnClicked()
		{
			UiController.Instance.CloseUI("BuySlotMachine", true);
			ADManager.Instance.ShowRewardVideo(VideoRewardedCallback);

			FbManager.Instance.LogAppEvent("ad_solt_show_time");
		}

		private void VideoRewardedCallback()
		{
			// 报送广告观看完毕。
			FbManager.Instance.LogAppEvent("ad_solt_complete_time");
			// Runs as the rewarded-video callback passed in OnFreeBtnClicked, so SlotMachine opens
			// from the ad flow rather than straight from the button.
			UiController.Instance.OpenUI("SlotMachine");
		}
	}
}
