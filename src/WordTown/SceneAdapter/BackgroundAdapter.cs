using UnityEngine;

namespace WordTown.SceneAdapter
{
    /// <summary>
    /// Scales a background image to cover the screen.
    /// </summary>
    public class BackgroundAdapter : MonoBehaviour
    {
        /// <summary>
        /// Scales the image's size, keeping its aspect, so it covers the screen.
        /// </summary>
        public void Adapter()
        {
            var rectTrans = GetComponent<RectTransform>();
            var size = rectTrans.sizeDelta;
            float scale = System.Math.Max(Screen.width / size.x, Screen.height / size.y);
            rectTrans.sizeDelta = new Vector2(size.x * scale, size.y * scale);
        }
    }
}
