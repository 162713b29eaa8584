/*
 * Top bar shown across scenes, with a settings button, a gold counter that opens the shop, and a
 * back button. Awake only finds children and wires clicks. Start fills the gold value and
 * subscribes to gold and scene changes, so the counter and the back button stay current. The back
 * button shows only in the game and map scenes and hands the tap to that scene's controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Audio;
using Framework.Tools;
using WordTown.Manager;
using WordTown.UIController;
using WordTown.Core;
using WordTown.SceneController;

namespace WordTown.UI
{

    public class UiMain : MonoBehaviour
    {
        private Transform trans;
        private Button settingBtn;
        private Text goldText;

        private Button backBtn;

        private void Awake()
        {
            trans = transform;
            settingBtn = trans.Find("Setting").GetComponent<Button>();
            settingBtn.onClick.AddListener(OnClickedSettingBtn);
            trans.Find("Gold").GetComponent<Button>().onClick.AddListener(OnClickShopBtn);
            goldText = trans.Find("Gold/Text").GetComponent<Text>();
            backBtn = trans.Find("Back").GetComponent<Button>();
            backBtn.onClick.AddListener(OnClickBackBtn);
        }

        private void Start()
        {
            goldText.text = DataManager.Player.GetBalance().ToString();
            // The value passed to the callback replaces the text, so the counter follows every
            // change to the gold prop.
            DataManager.Player.RegisterPropCountChanged(ConfigData.GOLD_ID, (InOldValue, InCurrentValue) =>
            {
                goldText.text = InCurrentValue.ToString();
            });
            MonoSingleton<GameManager>.Instance.RegisterGameSceneChanged((InPrevScene, InCurScene) =>
            {
                backBtn.gameObject.SetActive(InCurScene == GameScene.Game || InCurScene == GameScene.Map);
            });
            // Applies the visibility rule once for the scene already active, since the handler
            // only fires on later changes.
            backBtn.gameObject.SetActive(MonoSingleton<GameManager>.Instance.CurScene == GameScene.Game || MonoSingleton<GameManager>.Instance.CurScene == GameScene.Map);
        }

        private void OnClickedSettingBtn()
        {
            UiController.Instance.OpenUI("Set");
        }

        private void OnClickShopBtn()
        {
            UiController.Instance.OpenUI("Shop");
        }

        private void OnClickBackBtn()
        {
            switch (MonoSingleton<GameManager>.Instance.CurScene)
            {
                case GameScene.Game:
                    {
                        // The controller is looked up on each tap; other scenes have no case, so
                        // the tap does nothing there.
                        FindObjectOfType<GameSceneController>().OnClickBackBtn();
                        break;
                    }
                case GameScene.Map:
                    {
                        FindObjectOfType<MapSceneController>().OnClickBackBtn();
                        break;
                    }
            }
        }
    }
}
