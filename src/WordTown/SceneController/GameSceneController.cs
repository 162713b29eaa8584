using System.Collections;
using System.IO;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.ExtraTools;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Core;
using WordTown.Data;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;

namespace WordTown.SceneController
{
    /// <summary>
    /// Root script of the Game scene: the game UI under "GameUI/UiGame", the board under "Board"
    /// and the chapter background under "Background".
    /// </summary>
    public class GameSceneController : MonoBehaviour
    {
        // The props guides 2, 3 and 4 show; each stays hidden on the levels before.
        private static readonly int[] GuideProps = { 10002, 10003, 10001 };
        // The GameManager of the run that already had its once-per-run checks.
        private static GameManager checkedRun;

        private UiGame uiGame;
        private GameController controller;

        public LevelData Data { get; private set; }

        private void Start()
        {
            var gameMgr = MonoSingleton<GameManager>.Instance;
            gameMgr.StartGame();
            gameMgr.SetCurScene(GameScene.Game, gameObject);
            if (checkedRun != gameMgr)
            {
                checkedRun = gameMgr;
                if (!Singleton<DailyGiftsRecord>.Instance.TodayCollected)
                {
                    MonoSingleton<UiController>.Instance.OpenUI("DailyGifts");
                }
                // Guide 1 registers the extra guide when it closes; later runs register it here.
                if (DataManager.Instance.GetBool("GuideExtra", true) && !DataManager.Instance.GetBool("GuideStep1", true))
                {
                    DataManager.Instance.ExtraGuide();
                }
            }
            uiGame = transform.Find("GameUI/UiGame").GetComponent<UiGame>();
            uiGame.CustomStart();
            controller = transform.Find("Board").GetComponent<GameController>();
            StartLevel();
        }

        private void OnDestroy()
        {
            if ((object)uiGame != null)
            {
                uiGame.UnRegisterAllUiClosedEvent();
            }
        }

        /// <summary>
        /// Starts the player's current level: board, HUD, background and guides.
        /// </summary>
        private void StartLevel()
        {
            ClampLevel();
            Data = DataManager.Player.Level;
            DataManager.Player.CurrentLevelBegin();
            var level = Data.LevelId - 40000 + 1;
            var map = Data.GetMapCell();
            Data.SetRewardGold(map, Data.LocalData.RewardGold);
            // The board first: it drops the answer listeners of the previous level.
            controller.InitMap(this, uiGame, map);
            uiGame.Init(this, controller, level);
            uiGame.PlayStartAnim();
            uiGame.ShowTheme();
            uiGame.SetExtraActive(!DataManager.Instance.GetBool("GuideExtra", true));
            uiGame.SetPropEnabled(true, 10001, 10002, 10003);
            StartCoroutine(ShowBackground(transform.Find("Background").GetComponent<Image>(), Data.ChapterCfg.AtlasPath));

            if (level == 1 && PopGuide(1))
            {
                ((UiGuideStep1)MonoSingleton<UiController>.Instance.OpenUI("GuideStep1")).Init(uiGame, controller);
            }
            for (int i = 2; i < 5; i++)
            {
                var isGuide = level == i && PopGuide(i);
                if (level < i || isGuide)
                {
                    uiGame.HideProp(GuideProps[i - 2]);
                }
                else
                {
                    uiGame.ShowProp(GuideProps[i - 2]);
                }
                if (!isGuide)
                {
                    continue;
                }
                switch (i)
                {
                    case 2:
                        ((UiGuideStep2)MonoSingleton<UiController>.Instance.OpenUI("GuideStep2")).Init(uiGame, controller);
                        break;
                    case 3:
                        uiGame.GoNextGuide();
                        break;
                    case 4:
                        ((UiGuideStep4)MonoSingleton<UiController>.Instance.OpenUI("GuideStep4")).Init(uiGame, controller);
                        break;
                }
            }
        }

        /// <summary>
        /// Past the last configured level the player replays the last one.
        /// </summary>
        internal static void ClampLevel()
        {
            var player = DataManager.Player;
            while (null == DataManager.Instance.SelectConfigById<LevelConfig>(player.PlayLevel, false))
            {
                player.PlayLevel--;
            }
        }

        /// <summary>
        /// True once for each guide step, kept in the prefs.
        /// </summary>
        private static bool PopGuide(int InStep)
        {
            var key = "GuideStep" + InStep;
            if (!DataManager.Instance.GetBool(key, true))
            {
                return false;
            }
            DataManager.Instance.SetBool(key, false);
            return true;
        }

        /// <summary>
        /// Shows a chapter image once NetImage has cached its default background.
        /// </summary>
        internal static IEnumerator ShowBackground(Image InImg, string InImgName)
        {
            var defaultImg = Path.Combine(Application.persistentDataPath, "ChapterBackground", "bg1.jpg");
            while (!File.Exists(defaultImg))
            {
                yield return null;
            }
            NetImage.Instance.LoadLocalImg(InImg, InImgName, Vector3.one, false);
        }

        public void RestartLevel()
        {
            StartLevel();
        }

        /// <summary>
        /// Called by the board after a level succeeds; the player's level has moved on.
        /// </summary>
        public void NextLevel()
        {
            StartLevel();
        }

        public void OnClickBackBtn()
        {
            MonoSingleton<GameManager>.Instance.ChangeScene(GameScene.Map);
        }
    }
}
