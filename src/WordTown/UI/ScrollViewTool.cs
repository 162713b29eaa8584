using UnityEngine;

namespace WordTown.UI
{
    /// <summary>
    /// Scrolls a vertical list of items of height ItemHeight.
    /// </summary>
    public class ScrollViewTool : MonoBehaviour
    {
        public RectTransform Content;
        public float ItemHeight = 100f;

        /// <summary>
        /// Moves the content so the InIndex-th item is at the top.
        /// </summary>
        public void MoveToIndex(int InIndex)
        {
            var pos = Content.localPosition;
            Content.localPosition = new Vector3(pos.x, InIndex * ItemHeight, pos.z);
        }
    }
}
