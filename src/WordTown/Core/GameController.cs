using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Framework.Timer;
using Framework.Tools;
using ThirdParty.Event;
using UnityEngine;
using WordTown.Data;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using WordTown.SceneController;
using WordTown.UI;
using WordTown.UIController;

namespace WordTown.Core
{
    /// <summary>
    /// The board: a 9 x 12 grid of cells, columns stacked from row 0. Swipes select words along
    /// the dominant axis; found words are erased, the cells above drop and empty columns close
    /// toward the middle.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        private const string CELL_PREFAB = "Game/Prefabs/Cell";

        private Transform trans;
        private Cell[,] cellArray;
        private MapConfig mapConfig;
        private int middleX;
        private GameSceneController sceneController;
        private UiGame uiGame;
        private List<string> answerList;
        private List<Cell> selectedList;
        private Cell originCell;
        private Cell swapCell;
        private bool isHorizontal;
        private int comboCount;
        private Action<string> onAnswerEliminated;

        public bool IsSwapOff { get; private set; }
        public bool IsMouseDown { get; private set; }
        public bool IsShufflePlaying { get; private set; }

        /// <summary>
        /// The first answer findable on the board (columns left to right, rows bottom to top), or null.
        /// A solved board keeps its last answer, so it is never out of words.
        /// </summary>
        public WordAnswer NextAnswer { get; private set; }

        private LevelData Data
        {
            get { return sceneController.Data; }
        }

        private void Awake()
        {
            trans = transform;
            cellArray = new Cell[ConfigData.MAX_COLUMN_CELL_COUNT_I, ConfigData.MAX_ROW_CELL_COUNT_I];
            answerList = new List<string>(15);
            selectedList = new List<Cell>(12);
            IsSwapOff = true;
        }

        private void Update()
        {
            // The release can happen over no cell, so it is polled here.
            if (IsMouseDown && Input.GetMouseButtonUp(0))
            {
                IsMouseDown = false;
                OnMouseUp();
            }
        }

        /// <summary>
        /// Starts a level on this board; the answer listeners of the previous level are dropped.
        /// </summary>
        public void InitMap(GameSceneController InSceneController, UiGame InUiGame, MapColumn[] InMap)
        {
            sceneController = InSceneController;
            uiGame = InUiGame;
            onAnswerEliminated = null;
            answerList.Clear();
            answerList.AddRange(Data.Exhibition);
            comboCount = 0;
            swapCell = null;
            IsSwapOff = true;
            IsShufflePlaying = false;
            BuildMap(InMap);
        }

        public void RegisterAnswerEliminatedAction(Action<string> InAction)
        {
            onAnswerEliminated += InAction;
        }

        public void UnRegisterAnswerEliminatedAction(Action<string> InAction)
        {
            onAnswerEliminated -= InAction;
        }

        /// <summary>
        /// Replaces the cells by the map's, placed a screen height above their slots, and drops them in.
        /// </summary>
        private void BuildMap(MapColumn[] InMap)
        {
            UGUIUtility.ClearChild(trans);
            // A new array, so a drop still running for the old cells leaves the new ones alone.
            cellArray = new Cell[ConfigData.MAX_COLUMN_CELL_COUNT_I, ConfigData.MAX_ROW_CELL_COUNT_I];
            selectedList.Clear();
            IsMouseDown = false;
            int columnCount = InMap.Length;
            int rowCount = 0;
            for (int i = 0; i < columnCount; i++)
            {
                rowCount = Math.Max(rowCount, InMap[i].Columns.Length);
            }
            mapConfig = Data.GetMapConfig(columnCount, rowCount);
            var scale = new Vector3(mapConfig.CellScale, mapConfig.CellScale, mapConfig.CellScale);
            foreach (var column in InMap)
            {
                foreach (var cellData in column.Columns)
                {
                    var cellObj = ResourcesManager.Instance.LoadPrefab(CELL_PREFAB);
                    var cell = cellObj.GetComponent<Cell>();
                    cell.Init(this, cellData);
                    cellArray[cellData.PosX, cellData.PosY] = cell;
                    UGUIUtility.SetCusParent(cellObj.transform, trans,
                        new Vector3(mapConfig.ColumnPosArray[cellData.PosX], mapConfig.RowPosArray[cellData.PosY] + DataManager.RealScreenHeight), scale);
                }
            }
            // Index of the left half's last column: 9 columns give 4, 8 give 3.
            middleX = (columnCount / 2) - (columnCount % 2 == 0 ? 1 : 0);
            NextAnswer = FindAnswer(answerList);
            StartCoroutine(DropIn(cellArray));
        }

        /// <summary>
        /// Drops the cells row by row from the bottom with ConfigData's start values.
        /// </summary>
        private IEnumerator DropIn(Cell[,] InCells)
        {
            for (int y = 0; y < ConfigData.MAX_ROW_CELL_COUNT_I; y++)
            {
                for (int x = 0; x < ConfigData.MAX_COLUMN_CELL_COUNT_I; x++)
                {
                    var cell = InCells[x, y];
                    if (null == cell)
                    {
                        continue;
                    }
                    cell.RectTrans.DOLocalMoveY(cell.RectTrans.localPosition.y - DataManager.RealScreenHeight, ConfigData.ANIM_TIME_F)
                        .SetEase(ConfigData.ANIM_EASE, ConfigData.EASE_AMPLITUDE_F, ConfigData.EASE_PERIOD_F);
                    yield return new WaitForSeconds(ConfigData.COLUMN_TIME_F);
                }
                yield return new WaitForSeconds(ConfigData.ROW_TIME_F);
            }
        }

        #region Answer search
        /// <summary>
        /// The first of the words readable on the board, scanning columns left to right and rows
        /// bottom to top, trying Right, Up, Left, then Down from each cell.
        /// </summary>
        private WordAnswer FindAnswer(IList<string> InWords)
        {
            for (int x = 0; x < ConfigData.MAX_COLUMN_CELL_COUNT_I; x++)
            {
                for (int y = 0; y < ConfigData.MAX_ROW_CELL_COUNT_I; y++)
                {
                    if (null == cellArray[x, y])
                    {
                        continue;
                    }
                    for (var orientation = WordOrientation.Right; orientation <= WordOrientation.Down; orientation++)
                    {
                        foreach (var word in InWords)
                        {
                            if (IsWordAt(x, y, orientation, word))
                            {
                                return new WordAnswer { PosX = x, PosY = y, Orientation = orientation, Answer = word };
                            }
                        }
                    }
                }
            }
            return null;
        }

        private bool IsWordAt(int InX, int InY, WordOrientation InOrientation, string InWord)
        {
            int dx = StepX(InOrientation);
            int dy = StepY(InOrientation);
            for (int i = 0; i < InWord.Length; i++, InX += dx, InY += dy)
            {
                if (InX < 0 || InX >= ConfigData.MAX_COLUMN_CELL_COUNT_I || InY < 0 || InY >= ConfigData.MAX_ROW_CELL_COUNT_I
                    || null == cellArray[InX, InY] || cellArray[InX, InY].Character != InWord[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static int StepX(WordOrientation InOrientation)
        {
            return InOrientation == WordOrientation.Right ? 1 : InOrientation == WordOrientation.Left ? -1 : 0;
        }

        private static int StepY(WordOrientation InOrientation)
        {
            return InOrientation == WordOrientation.Up ? 1 : InOrientation == WordOrientation.Down ? -1 : 0;
        }
        #endregion

        #region Selection
        public void OnMouseDown(Cell InCell)
        {
            // A cell already taken off the grid (still erasing) starts nothing.
            if (IsShufflePlaying || cellArray[InCell.PosX, InCell.PosY] != InCell)
            {
                return;
            }
            IsMouseDown = true;
            originCell = InCell;
            isHorizontal = true;
            selectedList.Clear();
            selectedList.Add(InCell);
            InCell.SetHoverState(true, Data.HoverColor);
            uiGame.OnSelectChar(InCell.Character.ToString(), false);
        }

        /// <summary>
        /// Rebuilds the selection as a straight line from the pressed cell along the dominant axis,
        /// stopping at the first gap; a tie counts as vertical.
        /// </summary>
        public void OnMouseHover(Cell InCell)
        {
            if (null == originCell)
            {
                return;
            }
            foreach (var cell in selectedList)
            {
                cell.CancelSelect();
            }
            selectedList.Clear();
            int oriX = originCell.PosX;
            int oriY = originCell.PosY;
            int moveX = InCell.PosX > oriX ? 1 : -1;
            int moveY = InCell.PosY > oriY ? 1 : -1;
            isHorizontal = moveX * (InCell.PosX - oriX) > moveY * (InCell.PosY - oriY);
            int count = isHorizontal ? moveX * (InCell.PosX - oriX) : moveY * (InCell.PosY - oriY);
            for (int i = 0; i <= count; i++)
            {
                int x = isHorizontal ? oriX + i * moveX : oriX;
                int y = isHorizontal ? oriY : oriY + i * moveY;
                var cell = cellArray[x, y];
                if (null == cell)
                {
                    break;
                }
                selectedList.Add(cell);
                cell.SetHoverState(true, Data.HoverColor);
            }
            uiGame.OnSelectChar(SelectedWord(), false);
        }

        private string SelectedWord()
        {
            var chars = new char[selectedList.Count];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = selectedList[i].Character;
            }
            return new string(chars);
        }

        /// <summary>
        /// An answer is cleared; a new extra word goes to the extra bar; anything else shakes.
        /// </summary>
        private void OnMouseUp()
        {
            if (selectedList.Count == 0)
            {
                return;
            }
            var word = SelectedWord();
            if (answerList.Contains(word))
            {
                HandleAnswer(isHorizontal, selectedList, word);
            }
            else
            {
                var extraWords = Data.LocalData.GetExtraWord();
                foreach (var cell in selectedList)
                {
                    cell.CancelSelect();
                }
                if (null != extraWords && Array.IndexOf(extraWords, word) > -1)
                {
                    var leftWords = new List<string>(extraWords);
                    leftWords.Remove(word);
                    DataManager.Instance.UpdateExtraWord(Data.LevelId, leftWords);
                    Data.UpdateLevelData();
                    uiGame.OnExtraWordFound(word);
                    uiGame.OnSelectChar(string.Empty, true);
                    FlyExtraWord();
                }
                else if (null != Data.ExtraWord && Array.IndexOf(Data.ExtraWord, word) > -1)
                {
                    uiGame.OnSelectChar(string.Empty, true);
                    uiGame.ShowToast("Already found");
                }
                else
                {
                    foreach (var cell in selectedList)
                    {
                        cell.PlayAnim(isHorizontal ? Cell.CellAnim.ShakeHorizontal : Cell.CellAnim.ShakeVertical);
                    }
                    comboCount = 0;
                    uiGame.OnSelectChar(string.Empty, false);
                }
            }
            selectedList.Clear();
            originCell = null;
        }

        /// <summary>
        /// The selected letters as display tiles flying to the extra-word bar.
        /// </summary>
        private void FlyExtraWord()
        {
            var parent = uiGame.transform;
            foreach (var cell in selectedList)
            {
                var tile = ResourcesManager.Instance.LoadPrefab(CELL_PREFAB, parent);
                tile.GetComponent<Cell>().InitExtraWord(cell.Character);
                tile.transform.position = cell.RectTrans.position;
                tile.transform.DOLocalMove(uiGame.ExtraPos, 0.6f).OnComplete(() => Destroy(tile));
            }
        }
        #endregion

        #region Elimination
        /// <summary>
        /// Clears a found word: erase, reward gold, drop, column packing, combo, listeners, then
        /// the level's success or out-of-words check.
        /// </summary>
        public void HandleAnswer(bool InIsHorizontal, List<Cell> InCells, string InWord)
        {
            answerList.Remove(InWord);
            uiGame.OnSelectChar(string.Empty, true);
            var cells = InCells.ToArray();
            int len = cells.Length;
            foreach (var cell in cells)
            {
                cell.PlayAnim(Cell.CellAnim.Erase);
                if (cell.IsRewardCell)
                {
                    MonoSingleton<UiController>.Instance.FlyGold(cell.RectTrans.position, 1, false);
                }
                Destroy(cell.gameObject, 0.6f);
            }
            if (InIsHorizontal)
            {
                // Each cell is in its own column, which drops by one row above it.
                foreach (var cell in cells)
                {
                    int x = cell.PosX;
                    int y = cell.PosY + 1;
                    for (; y < ConfigData.MAX_ROW_CELL_COUNT_I && null != cellArray[x, y]; y++)
                    {
                        cellArray[x, y - 1] = cellArray[x, y];
                        cellArray[x, y].PosY--;
                        StartCoroutine(cellArray[x, y].MoveDown(mapConfig.CellLen));
                    }
                    cellArray[x, y - 1] = null;
                }
            }
            else
            {
                // The cells above the word's top row drop by the word length.
                int x = cells[0].PosX;
                int y = Math.Max(cells[0].PosY, cells[len - 1].PosY) + 1;
                for (; y < ConfigData.MAX_ROW_CELL_COUNT_I && null != cellArray[x, y]; y++)
                {
                    cellArray[x, y - len] = cellArray[x, y];
                    cellArray[x, y].PosY -= len;
                    StartCoroutine(cellArray[x, y].MoveDown(mapConfig.CellLen * len));
                }
                for (int i = 1; i <= len; i++)
                {
                    cellArray[x, y - i] = null;
                }
            }
            RemoveEmptyColumn();

            comboCount++;
            uiGame.OnAnswerEliminated(comboCount);
            if (null != onAnswerEliminated)
            {
                onAnswerEliminated(InWord);
            }
            if (answerList.Count == 0)
            {
                LevelSucceed();
            }
            else
            {
                NextAnswer = FindAnswer(answerList);
                CheckOutOfWord();
            }
        }

        /// <summary>
        /// Packs columns toward the middle: the left half (to middleX) moves right over its empty
        /// columns, the right half moves left; a column is empty when its row 0 is.
        /// </summary>
        private void RemoveEmptyColumn()
        {
            int emptyCount = 0;
            for (int i = middleX; i > -1; i--)
            {
                if (null == cellArray[i, 0])
                {
                    emptyCount++;
                    continue;
                }
                for (int j = 0; emptyCount > 0 && j < ConfigData.MAX_ROW_CELL_COUNT_I && null != cellArray[i, j]; j++)
                {
                    var cell = cellArray[i, j];
                    cell.PosX += emptyCount;
                    cell.MoveRight(mapConfig.CellLen * emptyCount);
                    cellArray[i + emptyCount, j] = cell;
                    cellArray[i, j] = null;
                }
            }
            emptyCount = 0;
            for (int i = middleX + 1; i < ConfigData.MAX_COLUMN_CELL_COUNT_I; i++)
            {
                if (null == cellArray[i, 0])
                {
                    emptyCount++;
                    continue;
                }
                for (int j = 0; emptyCount > 0 && j < ConfigData.MAX_ROW_CELL_COUNT_I && null != cellArray[i, j]; j++)
                {
                    var cell = cellArray[i, j];
                    cell.PosX -= emptyCount;
                    StartCoroutine(cell.MoveLeft(mapConfig.CellLen * emptyCount));
                    cellArray[i - emptyCount, j] = cell;
                    cellArray[i, j] = null;
                }
            }
        }

        private void LevelSucceed()
        {
            uiGame.GameSucceed();
            uiGame.SetPropEnabled(false, 10001, 10002, 10003);
            DataManager.Instance.UpdateRewardGold(Data.LevelId, 0);
            DataManager.Player.CurrentLevelFinished();
            EventDispatcher<int>.Instance.DispatchEvent(EventKey.LevelSuccess, Data.LevelId - 40000 + 1);
            new TimerTrigger(1.5f, sceneController.NextLevel, this).Run();
        }

        private void CheckOutOfWord()
        {
            if (null == NextAnswer && !IsShufflePlaying)
            {
                MonoSingleton<UiController>.Instance.OpenUI(UiController.CommonUiName.OutOfWord);
            }
        }
        #endregion

        #region Props
        /// <summary>
        /// Lights or clears the hint on the cell at (InX, InY) and returns it.
        /// </summary>
        public Cell SetPromptActive(int InX, int InY, bool InActive)
        {
            var cell = cellArray[InX, InY];
            cell.SetPromptActive(InActive);
            return cell;
        }

        /// <summary>
        /// Swap mode: the next two clicked cells change places.
        /// </summary>
        public void SwitchSwapState()
        {
            IsSwapOff = !IsSwapOff;
            if (null != swapCell)
            {
                swapCell.CancelSelect();
                swapCell = null;
            }
        }

        public void OnMouseClicked(Cell InCell)
        {
            if (cellArray[InCell.PosX, InCell.PosY] != InCell)
            {
                return;
            }
            if (null == swapCell || swapCell == InCell)
            {
                swapCell = null == swapCell ? InCell : null;
                InCell.SetHoverState(null != swapCell, Data.HoverColor);
                return;
            }
            int x = InCell.PosX;
            int y = InCell.PosY;
            InCell.PosX = swapCell.PosX;
            InCell.PosY = swapCell.PosY;
            swapCell.PosX = x;
            swapCell.PosY = y;
            cellArray[InCell.PosX, InCell.PosY] = InCell;
            cellArray[x, y] = swapCell;
            var pos = InCell.RectTrans.localPosition;
            InCell.RectTrans.DOLocalMove(swapCell.RectTrans.localPosition, 0.3f);
            swapCell.RectTrans.DOLocalMove(pos, 0.3f);
            swapCell.CancelSelect();
            swapCell = null;
            IsSwapOff = true;
            uiGame.SwapFinished();
            NextAnswer = FindAnswer(answerList);
        }

        /// <summary>
        /// Shakes the cells, throws them off the board with ConfigData's shuffle values and drops
        /// in the words left, laid out anew.
        /// </summary>
        public IEnumerator Shuffle()
        {
            IsShufflePlaying = true;
            var cells = cellArray;
            int rewardCount = 0;
            foreach (var cell in cells)
            {
                if (null != cell)
                {
                    cell.RectTrans.DOShakeRotation(ConfigData.SHAKE_TIME_F, ConfigData.SHAKE_STRENGTH);
                    rewardCount += cell.IsRewardCell ? 1 : 0;
                }
            }
            yield return new WaitForSeconds(ConfigData.SHUFFLE_WAIT_TIME_F);
            for (int y = ConfigData.MAX_ROW_CELL_COUNT_I - 1; y > -1; y--)
            {
                for (int x = 0; x < ConfigData.MAX_COLUMN_CELL_COUNT_I; x++)
                {
                    if (null == cells[x, y])
                    {
                        continue;
                    }
                    Transform cellTrans = cells[x, y].RectTrans;
                    var pos = cellTrans.localPosition;
                    cellTrans.DOLocalJump(
                        new Vector3(pos.x + UnityEngine.Random.Range(ConfigData.JUMP_MIN_X_F, ConfigData.JUMP_MAX_X_F),
                            pos.y + UnityEngine.Random.Range(ConfigData.JUMP_MIN_Y_F, ConfigData.JUMP_MAX_Y_F)),
                        ConfigData.JUMP_POWER_F, 1, ConfigData.JUMP_TIME_F).OnComplete(() =>
                        {
                            cellTrans.DOLocalMoveY(-DataManager.RealScreenHeight, ConfigData.DOWN_TIME_F);
                        });
                    cellTrans.DOLocalRotate(ConfigData.SHUFFLE_ROTATE, ConfigData.JUMP_TIME_F + ConfigData.DOWN_TIME_F, RotateMode.FastBeyond360);
                    if (ConfigData.SHUFFLE_COLUMN_TIME_F > float.Epsilon)
                    {
                        yield return new WaitForSeconds(ConfigData.SHUFFLE_COLUMN_TIME_F);
                    }
                }
                if (ConfigData.SHUFFLE_ROW_TIME_F > float.Epsilon)
                {
                    yield return new WaitForSeconds(ConfigData.SHUFFLE_ROW_TIME_F);
                }
            }
            yield return new WaitForSeconds(ConfigData.JUMP_TIME_F + ConfigData.DOWN_TIME_F);

            // The reward cells not yet found stay reward cells.
            var map = Data.GetReRandomMapCell(answerList);
            Data.SetRewardGold(map, rewardCount);
            BuildMap(map);
            IsShufflePlaying = false;
            CheckOutOfWord();
            // Only the hint state and the guide follow a shuffle; no answer card is added.
            var onShuffled = onAnswerEliminated - uiGame.OnAnswerFind;
            if (null != onShuffled)
            {
                onShuffled(null);
            }
        }
        #endregion

        #region Guide
        /// <summary>
        /// Vector4(top, bottom, left, right) of the cells holding APPLE.
        /// </summary>
        public Vector4 GetAppleRect()
        {
            return GetWordRect("APPLE");
        }

        /// <summary>
        /// Vector4(top, bottom, left, right) of the cells holding PEAR.
        /// </summary>
        public Vector4 GetPearRect()
        {
            return GetWordRect("PEAR");
        }

        /// <summary>
        /// The word's slots on the grid (not where the cells are mid-drop), in the board's parent frame.
        /// </summary>
        private Vector4 GetWordRect(string InWord)
        {
            var answer = FindAnswer(new[] { InWord });
            if (null == answer)
            {
                return Vector4.zero;
            }
            int endX = answer.PosX + StepX(answer.Orientation) * (InWord.Length - 1);
            int endY = answer.PosY + StepY(answer.Orientation) * (InWord.Length - 1);
            float half = mapConfig.CellLen * 0.5f;
            var origin = trans.localPosition;
            return new Vector4(
                origin.y + mapConfig.RowPosArray[Math.Max(answer.PosY, endY)] + half,
                origin.y + mapConfig.RowPosArray[Math.Min(answer.PosY, endY)] - half,
                origin.x + mapConfig.ColumnPosArray[Math.Min(answer.PosX, endX)] - half,
                origin.x + mapConfig.ColumnPosArray[Math.Max(answer.PosX, endX)] + half);
        }
        #endregion
    }
}
