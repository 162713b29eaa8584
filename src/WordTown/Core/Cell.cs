/*
 * Shows one letter tile of the word grid and passes pointer input to a GameController. Init binds
 * the tile to a MapCell's position and letter and caches the widgets under "Root". After that, the
 * controller sets its look through SetHoverState, SetPromptActive and PlayAnim, which change
 * Animator parameters. Press and drag-over events reach the controller only while IsSwapOff is
 * true, and clicks only while it is false.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordTown.ResourcesAPI;
using Framework.Tools;

namespace WordTown.Core
{
    public class Cell : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerClickHandler
    {
        public int PosX;
        public int PosY;
        public RectTransform RectTrans { get; private set; }
        public char Character { get; private set; }
        public bool IsRewardCell { get; private set; }

        private Text charText;
        private Image cellImg;
        private GameObject goldGameObj;
        private GameController controller;
        private Animator anim;
        private GameObject promptEffect;

        public void Init(GameController InController, MapCell InMapCell)
        {
            RectTrans = GetComponent<RectTransform>();
            controller = InController;
            PosX = InMapCell.PosX;
            PosY = InMapCell.PosY;
            Character = InMapCell.Character;

            var rootTrans = RectTrans.Find("Root");
            charText = rootTrans.Find("Character").GetComponent<Text>();
            charText.text = Character.ToString();

            IsRewardCell = InMapCell.IsRewardCell;
            
            goldGameObj = rootTrans.Find("Gold").gameObject;
            if (IsRewardCell)
            {
                goldGameObj.SetActive(true);
            }

            cellImg = rootTrans.Find("Hover").GetComponent<Image>();
            anim = rootTrans.GetComponent<Animator>();
        }

        /// <summary>
        /// Sets up only RectTrans and the letter and leaves controller, cellImg and anim unset, so
        /// the hover, prompt, pointer and animation methods need a cell that went through Init.
        /// </summary>
        public void InitExtraWord(char InChar)
        {
            RectTrans = GetComponent<RectTransform>();

            var rootTrans = RectTrans.Find("Root");
            // Turns off raycasts on the root image so it no longer catches pointer hits.
            rootTrans.GetComponent<Image>().raycastTarget = false;
            charText = rootTrans.Find("Character").GetComponent<Text>();
            charText.text = InChar.ToString();
        }

        public void SetHoverState(bool InIsHover, Color InColor)
        {
            cellImg.color = InColor;
            PlayAnim(InIsHover ? CellAnim.Hover : CellAnim.Normal);
        }

        public void SetPromptActive(bool InActive)
        {
            if (InActive)
            {
                // Unity's == treats a destroyed object as null, so once the else branch has
                // destroyed the effect, the next activation loads a fresh one.
                if (null == promptEffect) 
                {
                    promptEffect = ResourcesManager.Instance.LoadPrefab("Effect/SelectWord", null, true);
                    UGUIUtility.SetCusParent(promptEffect.transform, RectTrans);
                }

                cellImg.color = new Color(0.1f, 0.95f, 0.56f);
                PlayAnim(CellAnim.Hover);
            }
            else
            {
                DestroyImmediate(promptEffect);
                PlayAnim(CellAnim.Normal);
            }
        }

        /// <summary>
        /// An iterator runs only when enumerated, so this must be started as a coroutine: after 0.6
        /// s it tweens down by InDistance over 0.2 s.
        /// </summary>
        public IEnumerator MoveDown(float InDistance)
        {
            yield return new WaitForSeconds(0.6f);
            RectTrans.DOLocalMoveY(RectTrans.localPosition.y - InDistance, 0.2f);
        }

        public IEnumerator MoveLeft(float InDistance)
        {
            yield return new WaitForSeconds(0.6f);
            RectTrans.DOLocalMoveX(RectTrans.localPosition.x - InDistance, 0.2f);
        }

        /// <summary>
        /// Unlike MoveDown and MoveLeft, the 0.2 s tween starts at once.
        /// </summary>
        public void MoveRight(float InDistance)
        {
            RectTrans.DOLocalMoveX(RectTrans.localPosition.x + InDistance, 0.2f);
        }

        public void OnPointerDown(PointerEventData InEventData)
        {
            if (controller.IsSwapOff)
            {
                controller.OnMouseDown(this);
            }
        }

        public void OnPointerEnter(PointerEventData InEventData)
        {
            // Entering counts only while the button is held, which drags the selection over this
            // cell.
            if (controller.IsSwapOff && controller.IsMouseDown)
            {
                controller.OnMouseHover(this);
            }
        }

        public void OnPointerClick(PointerEventData InEventData)
        {
            // Clicks reach the controller only when IsSwapOff is false.
            if (controller.IsSwapOff)
            {
                return;
            }
            controller.OnMouseClicked(this);
        }

        public void CancelSelect()
        {
            PlayAnim(CellAnim.Normal);
        }

        /// <summary>
        /// Matches on grid position and letter rather than reference; this is a separate overload,
        /// not an override of object.Equals, and a null InOther throws.
        /// </summary>
        public bool Equals(Cell InOther)
        {
            return PosX == InOther.PosX && PosY == InOther.PosY && Character == InOther.Character;
        }

        public void PlayAnim(CellAnim InAnim)
        {
            switch (InAnim)
            {
                case CellAnim.ShakeHorizontal:
                    anim.SetTrigger("Shake");
                    break;
                case CellAnim.ShakeVertical:
                    anim.SetTrigger("Shake2");
                    break;

                case CellAnim.Erase:
                    // Each call spawns a new erase effect from Resources, parents it to this cell
                    // and then sets the Ease flag.
                    UGUIUtility.SetCusParent(Instantiate(Resources.Load<GameObject>("Effect/Ease")).transform, RectTrans);
                    anim.SetBool("Ease", true);
                    break;

                case CellAnim.Hover:
                    anim.SetBool("Hover", true);
                    break;
                
                // Normal only clears Hover and leaves the Ease flag and shake triggers untouched.
                case CellAnim.Normal:
                    anim.SetBool("Hover", false);
                    break;
            }
        }

        /// <summary>
        /// Visual states that PlayAnim maps to Animator parameters: two triggers for the shakes,
        /// and Hover and Ease bools.
        /// </summary>
        public enum CellAnim
        {
            ShakeHorizontal,
            ShakeVertical,
            Erase,
            Hover,
            Normal,
        }
    }
}
