using UnityEngine;
using UnityEngine.UI;

namespace WordTown.UI
{
    /// <summary>
    /// An answer card sized to its word ("Text" child).
    /// </summary>
    public class TextBgAdapter : MonoBehaviour
    {
        /// <summary>
        /// Shows InWord and returns the card's width: 30 a letter plus 20.
        /// </summary>
        public int Init(string InWord)
        {
            transform.Find("Text").GetComponent<Text>().text = InWord;
            int width = InWord.Length * 30 + 20;
            var rectTrans = GetComponent<RectTransform>();
            rectTrans.sizeDelta = new Vector2(width, rectTrans.sizeDelta.y);
            return width;
        }
    }
}
