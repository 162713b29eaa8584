using UnityEngine;

namespace WordTown.UI
{
    /// <summary>
    /// Combo background effects, children named "0" to "5".
    /// </summary>
    public class ComboBGEffect : MonoBehaviour
    {
        /// <summary>
        /// Shows the InIndex-th effect only; -1 hides all.
        /// </summary>
        public void ShowComboBgEffect(int InIndex)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            if (InIndex > -1)
                transform.Find(InIndex.ToString()).gameObject.SetActive(true);
        }
    }
}
