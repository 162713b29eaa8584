/*
 * Starts the services if needed, registers this object as the Map scene root, and loads the
 * current chapter's background once the default image is cached; the back button quits the app.
 */
using Framework.Tools;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;

namespace WordTown.SceneController
{
    /// <summary>
    /// Root script of the Map scene: shows the current chapter's background under "Background".
    /// </summary>
    public class MapSceneController : MonoBehaviour
    {
        private void Start()
        {
            var gameMgr = MonoSingleton<GameManager>.Instance;
            gameMgr.StartGame();
            // Stored as the scene root, so GameManager.ChangeScene destroys this object when
            // leaving the Map.
            gameMgr.SetCurScene(GameScene.Map, gameObject);
            // Lowers PlayLevel until a LevelConfig exists for it.
            GameSceneController.ClampLevel();
            StartCoroutine(GameSceneController.ShowBackground(transform.Find("Background").GetComponent<Image>(),
                DataManager.Player.Level.ChapterCfg.AtlasPath));
        }

        public void OnClickBackBtn()
        {
            Application.Quit();
        }
    }
}
