using UnityEngine.UI;
using WordTown.UIController;

namespace WordTown.UI
{
    /// <summary>
    /// Shown when no word can be found; its "Restart" button restarts the level.
    /// </summary>
    public class UiOutOfWord : UiBase
    {
        protected override void OnInitUI()
        {
            transform.Find("Restart").GetComponent<Button>().onClick.AddListener(() => FindObjectOfType<UiGame>().RestartLevel());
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
    }
}
