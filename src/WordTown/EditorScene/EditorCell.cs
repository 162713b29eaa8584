/*
 * A single letter tile in the word-grid editor. Init copies grid coordinates and the letter from a
 * MapCell, fills the child Text and shows the gold marker for reward cells. Pointer callbacks
 * branch on the controller's IsEditorMode. Outside editor mode, press and hover are forwarded to
 * the controller to build a straight-line selection. In editor mode the tile is dragged under a
 * separate drag parent following the pointer, then reparented back, and the controller decides
 * whether it snaps into a free slot or returns to where it started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WordTown.Core;
using Framework.Tools;

namespace WordTown.EditorScene
{
    public class EditorCell : MonoBehaviour, IPointerDownHandler,
    IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform RectTrans { get; private set; }

        private Transform oriParent;

        private Transform dragParent;

        /// <summary>
        /// Grid column and row, kept equal to this tile's slot in the controller's CellArray; the
        /// controller rewrites them whenever it moves the tile.
        /// </summary>
        public int PosX;
        public int PosY;

        public char Character { get; private set; }

        private Text charText;

        private Image cellImg;

        private GameObject goldGameObj;

        private EditorMapController controller;

        /// <summary>
        /// Local position captured at drag start in the original parent's space, handed to the
        /// controller so a refused drop can restore it.
        /// </summary>
        private Vector3 oriPos;

        public void Init(EditorMapController InController,Transform InOriParent,Transform InDragParent,MapCell InMapCell)
        {
            RectTrans = transform.GetComponent<RectTransform>();

            controller = InController;
            oriParent = InOriParent;
            dragParent = InDragParent;
            PosX = InMapCell.PosX;
            PosY = InMapCell.PosY;
            Character = InMapCell.Character;
            // Expects children named Content/Text, Content and Gold under this transform; if one
            // is missing, Find returns null and the following GetComponent or gameObject access
            // throws.
            charText = RectTrans.Find("Content/Text").GetComponent<Text>();
            charText.text = Character.ToString();
            cellImg = RectTrans.Find("Content").GetComponent<Image>();
            goldGameObj = RectTrans.Find("Gold").gameObject;
            // Gold marker visibility follows IsRewardCell and is toggled only when it differs from
            // the current state.
            if (InMapCell.IsRewardCell)
            {
                if (!goldGameObj.activeSelf)
                {
                    goldGameObj.SetActive(true);
                }
            }
            else if (goldGameObj.activeSelf)
            {
                goldGameObj.SetActive(false);
            }
        }
        #region 逻辑接口
        public void ResetSprite(bool InSelected)
        {
            // Blue marks membership in the current selection; white restores the unselected look.
            cellImg.color = InSelected ? Color.blue : Color.white;
        }

        public void ResetParent(Transform InParent)
        {
            RectTrans.SetCusParent(InParent, ConfigData.CELL_LOCAL_POSITION);
        }
        #endregion

        #region 事件处理回调
        public void OnPointerDown(PointerEventData InEventData)
        {
            // Press and enter feed play-mode word selection. Enter is forwarded only while the
            // controller holds a press, so hovering without a press selects nothing.
            if (!controller.IsEditorMode)
            {
                controller.OnMouseDown(this);
            }
        }

        public void OnPointerEnter(PointerEventData InEventData)
        {
            if (!controller.IsEditorMode && controller.IsMouseDown)
            {
                controller.OnMouseHover(this);
            }
        }

        public void OnBeginDrag(PointerEventData InEventData)
        {
            if (controller.IsEditorMode)
            {
                oriPos = RectTrans.localPosition;
                // Reparenting with worldPositionStays set to true keeps the tile visually in place
                // while it is drawn under the drag layer.
                RectTrans.SetParent(dragParent, true);
            }
        }

        public void OnDrag(PointerEventData InEventData)
        {
            if (controller.IsEditorMode)
            {
                Vector3 worldPos;
                // The pointer is projected onto this tile's plane; if the projection fails, the
                // tile stays where it was for this frame.
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(RectTrans,
                    InEventData.position, InEventData.pressEventCamera, out worldPos))
                {
                    RectTrans.position = worldPos;
                }
            }
        }

        public void OnEndDrag(PointerEventData InEventData)
        {
            if (controller.IsEditorMode)
            {
                // Returning to the original parent before reading localPosition puts the drop
                // point in the same space as oriPos, which the controller's snapping compares
                // against slot positions.
                RectTrans.SetParent(oriParent, true);
                controller.OnEndDrag(this, oriPos, RectTrans.localPosition);
            }
        }
        #endregion
        public override string ToString()
        {
            // Renders as, for example, (3,5,A): column, then row, then letter.
            return $"({PosX}" + $",{PosY}" + $",{Character})";
        }
    }
}
