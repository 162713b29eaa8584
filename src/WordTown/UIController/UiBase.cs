using UnityEngine;

namespace WordTown.UIController
{
    /// <summary>
    /// Base of every window UiController opens; the controller calls the four steps in order.
    /// </summary>
    public abstract class UiBase : MonoBehaviour
    {
        /// <summary>
        /// Once, after the window is loaded.
        /// </summary>
        public void InitUI()
        {
            OnInitUI();
        }

        /// <summary>
        /// Before the window is shown.
        /// </summary>
        public void WillOpenUI()
        {
            OnWillOpenUI();
        }

        /// <summary>
        /// After the window is shown.
        /// </summary>
        public void OpenUI()
        {
            OnUiOpened();
        }

        /// <summary>
        /// After the window is closed.
        /// </summary>
        public void CloseUI()
        {
            OnUiClosed();
        }

        protected abstract void OnInitUI();

        protected abstract void OnWillOpenUI();

        protected abstract void OnUiOpened();

        protected abstract void OnUiClosed();
    }
}
