using System;
using Framework.Tools;
using ThirdParty.ExtraTools;
using UnityEngine;
using WordTown.SceneController;
using WordTown.UI;
using WordTown.UIController;

namespace WordTown.Manager
{
    /// <summary>
    /// Starts the services once and switches between the Map and Game scenes.
    /// </summary>
    public class GameManager : MonoSingleton<GameManager>
    {
        private bool isStarted;
        private GameObject sceneRoot;
        private Action<GameScene, GameScene> onSceneChanged;

        public GameScene CurScene { get; private set; }

        /// <summary>
        /// Data, UI root, billing, ads and the default chapter images; later calls do nothing.
        /// </summary>
        public void StartGame()
        {
            if (isStarted)
            {
                return;
            }
            isStarted = true;
            DataManager.Instance.Init();
            MonoSingleton<UiController>.Instance.transform.Find("MainUI").gameObject.AddComponent<UiMain>();
            IAPManger.Instance.Init();
            MonoSingleton<ADManager>.Instance.Init();
            NetImage.Instance.DownloadFromStreamingAssets("bg1.jpg", "icon1.png");
        }

        /// <summary>
        /// Called by a scene's root script when it starts.
        /// </summary>
        internal void SetCurScene(GameScene InScene, GameObject InRoot)
        {
            CurScene = InScene;
            sceneRoot = InRoot;
        }

        public void RegisterGameSceneChanged(Action<GameScene, GameScene> InAction)
        {
            onSceneChanged += InAction;
        }

        /// <summary>
        /// Removes the current scene's root, creates the next scene's root script and tells the listeners (previous, current).
        /// </summary>
        public void ChangeScene(GameScene InScene)
        {
            var prevScene = CurScene;
            if (sceneRoot != null)
            {
                Destroy(sceneRoot);
            }
            switch (InScene)
            {
                case GameScene.Map:
                    new GameObject("MapSceneController").AddComponent<MapSceneController>();
                    break;
                case GameScene.Game:
                    new GameObject("GameSceneController").AddComponent<GameSceneController>();
                    break;
            }
            CurScene = InScene;
            onSceneChanged?.Invoke(prevScene, InScene);
        }
    }
}
