/*
 * Runs a word-search board of EditorCell tiles held in a column-by-row array, in two modes toggled
 * by a button. In editor mode, dragged tiles snap into empty slots. In play mode, a press-and-drag
 * selects a straight run of tiles starting at the pressed one. On release the letters are checked
 * against the level's answers, and a match removes the tiles, slides tiles above down to lower row
 * indices, then closes empty columns toward the middle column. The run button instead searches for
 * any answer readable in four directions and removes it the same way.
 */
using System.Collections.Generic;
using Framework.Tools;
using UnityEngine;
using UnityEngine.UI;
using ThirdParty.Debug;
using WordTown.Core;
using WordTown.Manager;
using WordTown.Data;
using WordTown.ResourcesAPI;

namespace WordTown.EditorScene
{
    /// <summary>
    /// Search result from GetNextAnswer: the starting slot, the direction the word reads from
    /// there, and the word itself.
    /// </summary>
    public class FindAnswer
    {
        public int PosX;

        public int PosY;

        public WordOrientation Orientation;

        public string Answer;

        public override string ToString()
        {
            // Formats as, for example, (2,0) ->Right<-CAT.
            return $"({PosX}," + $"{PosY}) ->" + $"{Orientation}" + $"<-" + $"{Answer}";
        }
    }

    public class EditorMapController : MonoBehaviour
    {
        /// <summary>
        /// Indexed [column, row], and a null slot is empty. Occupied slots in a column are expected
        /// to run contiguously up from row 0, since the shift and column-compaction loops stop at
        /// the first null. Every move keeps a tile's PosX/PosY, its slot here and its localPosition
        /// from mapConfig in agreement.
        /// </summary>
        public EditorCell[,] CellArray { get; private set; }

        private Transform trans;

        private Transform mapRoot;

        private Transform dragParent;

        /// <summary>
        /// True from a play-mode press on a tile until Update sees the left button released.
        /// </summary>
        public bool IsMouseDown { get; private set; }

        private GameObject cellPrefab;

        /// <summary>
        /// Tiles in the current selection, ordered from the origin outward; the run-button path
        /// reuses it to hold the tiles being removed.
        /// </summary>
        private List<EditorCell> selectedList;

        /// <summary>
        /// Tile pressed to start the selection; every hover rebuilds the selection from here.
        /// </summary>
        private EditorCell originCell;

        /// <summary>
        /// Remaining words for this board; a word leaves the list when matched by a drag, and an
        /// empty list means every word was found.
        /// </summary>
        private List<string> answerList;

        /// <summary>
        /// Axis of the last selection or removal, written by OnMouseHover and RemoveAnswer and read
        /// when tiles are removed.
        /// </summary>
        private bool isHorizontal;

        /// <summary>
        /// Starts true in Awake, so the board begins in drag-to-edit mode until the mode button is
        /// pressed.
        /// </summary>
        public bool IsEditorMode { get; private set; }

        /// <summary>
        /// Layout for the current board size, giving screen positions per column and row index; set
        /// by InitMap and read by every move.
        /// </summary>
        private MapConfig mapConfig;

        /// <summary>
        /// 中间行(列)索引
        /// </summary>
        private int middleX;

        #region 重写生命周期


        private void Awake()
        {
            trans = transform;
            mapRoot = trans.Find("Panel");
            dragParent = trans.Find("DragParent");
            selectedList = new List<EditorCell>(12);
            // Fixed 9 columns by 12 rows; the loops and bounds below use these same limits.
            CellArray = new EditorCell[ConfigData.MAX_COLUMN_CELL_COUNT_I, ConfigData.MAX_ROW_CELL_COUNT_I];
            answerList = new List<string>(15);
            IsEditorMode = true;
            // Loaded once here and instantiated per tile by InitMap.
            cellPrefab = ResourcesManager.Instance.Load<GameObject>("Editor/EditorCell");
        }

        private void Start()
        {
            // Starts the game first so the player's current level is available, then builds the
            // board from that level's answers and map cells.
            MonoSingleton<GameManager>.Instance.StartGame();
            InitMap(DataManager.Player.Level.Exhibition, DataManager.Player.Level.GetMapCell(), null);
        }


        private void Update()
        {
            // Release is polled here rather than on a tile, so letting go outside any tile still
            // ends the selection.
            if (IsMouseDown && Input.GetMouseButtonUp(0))
            {
                IsMouseDown = false;
                OnMouseUp();
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            if (selectedList.Count != 0)
            {
                selectedList.Clear();
            }
            for (int i = 0; i < ConfigData.MAX_COLUMN_CELL_COUNT_I; i++)
            {
                for (int j = 0; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++)
                {
                    // Only references are dropped here; the tile objects go away with the map
                    // root's children below.
                    CellArray[i, j] = null;
                }
            }
            originCell = null;
            if (answerList.Count != 0)
            {
                answerList.Clear();
            }
            if (mapRoot.childCount > 0)
            {
                mapRoot.ClearChild();
            }
        }
        #endregion

        #region 游戏数据生成

        /// <summary>
        /// 初始化关卡
        /// </summary>
        /// <param name="InAnswer"></param>
        /// <param name="InMapData"></param>
        public void InitMap(string[] InAnswer, MapColumn[] InMapData,MapConfig InMapCfg)
        {
            // Reset runs first, so tiles and answers from a previous board never mix with the new
            // one.
            Reset();
            answerList.AddRange(InAnswer);

            int totalColumn = InMapData.Length;
            int rowCount;
            int maxRowCount = 0;
            // The first pass finds the tallest column; for example, columns of 3, 5 and 4 tiles
            // give 5, so the layout is chosen for a 3-column by 5-row board.
            for (int i = 0; i < totalColumn; i++)
            {
                rowCount = InMapData[i].Columns.Length;
                if (maxRowCount < rowCount)
                {
                    Log.Info("Map config --> " + rowCount);
                    maxRowCount = rowCount;
                }
            }
            Log.Info("Map config --> " + maxRowCount);
            mapConfig = DataManager.Player.Level.GetMapConfig(totalColumn, maxRowCount);
            Vector3 cellScale = new Vector3(mapConfig.CellScale, mapConfig.CellScale, mapConfig.CellScale);

            Log.Info("Map config column len = " + mapConfig.ColumnPosArray.Length);
            Log.Info("Map config row len = " + mapConfig.RowPosArray.Length);
            for (int i = 0; i < totalColumn; i++)
            {
                rowCount = InMapData[i].Columns.Length;
                for (int j = 0; j < rowCount; j++)
                {
                    // Screen position comes from the loop indices i and j, while the array slot
                    // uses the tile's own PosX/PosY, so map data is expected to have them equal.
                    var posX = mapConfig.ColumnPosArray[i];
                    var posY = mapConfig.RowPosArray[j];
                    var cell = GameObject.Instantiate(cellPrefab);
                    EditorCell editorCell = cell.GetComponent<EditorCell>();
                    // An instance without an EditorCell is still parented below but never enters
                    // CellArray.
                    if (editorCell != null)
                    {
                        editorCell.Init(this, mapRoot, dragParent, InMapData[i].Columns[j]);
                        CellArray[InMapData[i].Columns[j].PosX, InMapData[i].Columns[j].PosY] = editorCell;
                    }
                    cell.transform.SetCusParent(mapRoot, new Vector3(posX, posY), cellScale);
                }
            }
            // Middle column for RemoveEmptyColumn: 9 columns give 4 - 0 = 4, while 8 columns give
            // 4 - 1 = 3, the left of the two centre columns.
            middleX = (totalColumn / 2) - (totalColumn % 2 == 0 ? 1 : 0);
        }

        private FindAnswer GetNextAnswer(int InX, int InY)
        {
            //求索当前点是否是某个单词开头
            if (null == CellArray[InX, InY])
            {
                return null;
            }
            // Only answers whose first letter equals this tile's letter are tried, in answer-list
            // order.
            int answerCount = answerList.Count;
            List<string> answerTmpList = new List<string>(answerCount);
            for (int i = 0; i < answerCount; i++)
            {
                if (CellArray[InX, InY].Character == answerList[i][0])
                {
                    answerTmpList.Add(answerList[i]);
                }
            }
            answerCount = answerTmpList.Count;
            if (answerCount == 0)
            {
                return null;
            }
            int posX;
            int posY = InY;
            //第一步检查其是否有横切的单词
            FindAnswer ret = new FindAnswer() { PosX = InX, PosY = InY };
            for (int i = 0; i < answerCount; i++)
            {
                int ansLen = answerTmpList[i].Length;
                bool find = true;
                posX = InX;
                for (int j = 0; j < ansLen; j++)
                {
                    // Walks right one column per letter, and the bound check comes first so the
                    // array is never read past the last column. For example, CAT from (2,0) needs
                    // C, A and T at (2,0), (3,0) and (4,0).
                    if (posX >= ConfigData.MAX_COLUMN_CELL_COUNT_I || null == CellArray[posX, posY] || CellArray[posX, posY].Character != answerTmpList[i][j])
                    {
                        find = false;
                        break;
                    }
                    posX++;
                }
                if (find)
                {
                    // Directions are tried in the order right, up (rising row), left, down, so a
                    // word readable two ways is reported for the first of them.
                    ret.Orientation = WordOrientation.Right;
                    ret.Answer = answerTmpList[i];
                    return ret;
                }
            }
            //第二步检查其是否有顺切的单词
            posX = InX;
            for (int i = 0; i < answerCount; i++)
            {
                int ansLen = answerTmpList[i].Length;
                bool find = true;
                posY = InY;
                for (int j = 0; j < ansLen; j++)
                {
                    if (posY >= ConfigData.MAX_ROW_CELL_COUNT_I || null == CellArray[posX, posY] || CellArray[posX, posY].Character != answerTmpList[i][j])
                    {
                        find = false;
                        break;
                    }
                    posY++;
                }
                if (find)
                {
                    ret.Orientation = WordOrientation.Up;
                    ret.Answer = answerTmpList[i];
                    return ret;
                }
            }

            //第三步检查其是否有横切的单词
            posY = InY;
            for (int i = 0; i < answerCount; i++)
            {
                int ansLen = answerTmpList[i].Length;
                bool find = true;
                posX = InX;
                for (int j = 0; j < ansLen; j++)
                {
                    // posX < 0 is tested before indexing, so a leftward walk off the edge fails
                    // the word instead of reading outside the array.
                    if (posX < 0 || null == CellArray[posX, posY] || CellArray[posX, posY].Character != answerTmpList[i][j])
                    {
                        find = false;
                        break;
                    }
                    posX--;
                }
                if (find)
                {
                    ret.Orientation = WordOrientation.Left;
                    ret.Answer = answerTmpList[i];
                    return ret;
                }
            }

            //第四步检查其是否有顺切的单词
            posX = InX;
            for (int i = 0; i < answerCount; i++)
            {
                int ansLen = answerTmpList[i].Length;
                bool find = true;
                posY = InY;
                for (int j = 0; j < ansLen; j++)
                {
                    if (posY < 0 || null == CellArray[posX, posY] || CellArray[posX, posY].Character != answerTmpList[i][j])
                    {
                        find = false;
                        break;
                    }
                    posY--;
                }
                if (find)
                {
                    ret.Orientation = WordOrientation.Down;
                    ret.Answer = answerTmpList[i];
                    return ret;
                }
            }
            // Null when no answer starting with this letter reads in any direction from here.
            return null;
        }

        private void RemoveAnswer(FindAnswer InAnswer)
        {
            if (InAnswer == null)
            {
                return;
            }
            Log.Info(InAnswer);
            int ansLen = InAnswer.Answer.Length;
            int posX = InAnswer.PosX;
            int posY = InAnswer.PosY;
            switch (InAnswer.Orientation)
            {
                // The found word's tiles are gathered into selectedList in reading order, so the
                // removal code below can run on them.
                case WordOrientation.Right:
                    for (int i = 0; i < ansLen; i++)
                    {
                        selectedList.Add(CellArray[posX + i, posY]);
                    }
                    isHorizontal = true;
                    break;
                case WordOrientation.Up:
                    for (int i = 0; i < ansLen; i++)
                    {
                        selectedList.Add(CellArray[posX, posY + i]);
                    }
                    isHorizontal = false;
                    break;
                case WordOrientation.Left:
                    for (int i = 0; i < ansLen; i++)
                    {
                        selectedList.Add(CellArray[posX - i, posY]);
                    }
                    isHorizontal = true;
                    break;
                case WordOrientation.Down:
                    for (int i = 0; i < ansLen; i++)
                    {
                        selectedList.Add(CellArray[posX, posY - i]);
                    }
                    isHorizontal = false;
                    break;
            }
            for (int i = 0; i < ansLen; i++)
            {
                Log.Info("(" + selectedList[i].PosX + "," + selectedList[i].PosY + "," + selectedList[i].Character + ")");
            }
            // A horizontal word takes one tile from each of several columns, so each column
            // independently drops the tiles above its removed tile by one row.
            if (isHorizontal)
            {
                for (int i = 0; i < ansLen; i++)
                {
                    posX = selectedList[i].PosX;
                    posY = selectedList[i].PosY;
                    string moveLog = i + ">";
                    // For example, a column with tiles in rows 0 to 3 and the removed tile in row
                    // 1: rows 2 and 3 move to 1 and 2, then row 4 is empty, so the now-duplicated
                    // slot 3 is cleared.
                    for (int j = posY + 1; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++)
                    {
                        moveLog += "\n" + j + "<>";
                        if (CellArray[posX, j] == null)
                        {
                            moveLog += "(" + posX + "," + j + ") == null<>";
                            CellArray[posX, j - 1] = null;
                            moveLog += "(" + posX + "," + (j - 1) + ") to null<>";
                            Log.Info(moveLog);
                            break;
                        }
                        moveLog += "ori = " + CellArray[posX, j] + "<>";
                        CellArray[posX, j].PosY--;
                        moveLog += "pos = " + new Vector3(mapConfig.ColumnPosArray[posX], mapConfig.RowPosArray[j - 1]) + "<>";
                        CellArray[posX, j].RectTrans.localPosition = new Vector3(mapConfig.ColumnPosArray[posX], mapConfig.RowPosArray[j - 1]);
                        moveLog += "to = (" + posX + "," + (j - 1) + ") <>";

                        CellArray[posX, j - 1] = CellArray[posX, j];
                    }

                    // If the shift ran up to the top row without meeting a gap, the top slot still
                    // holds the tile that just moved down, so it is cleared here.
                    if (CellArray[posX, ConfigData.MAX_ROW_CELL_COUNT_I - 1] != null)
                    {
                        CellArray[posX, ConfigData.MAX_ROW_CELL_COUNT_I - 1] = null;
                        Log.Info(moveLog);
                    }
                    // The tile's own slot has already been overwritten or cleared by the shift, so
                    // only its object remains to go.
                    GameObject.DestroyImmediate(selectedList[i].gameObject);
                }
            }
            else
            {
                int lastIndex = ansLen - 1;
                posX = selectedList[0].PosX;
                // posY is the higher end of the vertical word, so shifting starts just above it
                // whichever way the word reads.
                posY = selectedList[0].PosY > selectedList[lastIndex].PosY ? selectedList[0].PosY : selectedList[ansLen - 1].PosY;
                int i = 0;
                for (; i < ansLen; i++)
                {
                    GameObject.DestroyImmediate(selectedList[i].gameObject);
                }
                // Each tile above moves down by the word length. For example, with tiles in rows 0
                // to 5 and a word in rows 1 to 3, rows 4 and 5 move to 1 and 2, and the loop stops
                // at empty row 6.
                for (i = posY + 1; i < ConfigData.MAX_ROW_CELL_COUNT_I; i++)
                {
                    if (CellArray[posX, i] == null)
                    {
                        break;
                    }
                    int newY = i - ansLen;
                    CellArray[posX, i].PosY -= ansLen;
                    CellArray[posX, newY] = CellArray[posX, i];
                    CellArray[posX, newY].RectTrans.localPosition = new Vector3(mapConfig.ColumnPosArray[posX], mapConfig.RowPosArray[newY]);
                }

                // j is the last slot read before the gap or the top, and the ansLen slots from
                // there down are now stale; in the example, rows 5, 4 and 3 are cleared. With
                // nothing above the word, this clears the word's own slots.
                int j = (i - 1);
                for (int v = 0; v < ansLen; v++)
                {
                    CellArray[posX, j] = null;
                    j--;
                }
            }
            // Column compaction runs after rows settle, since it tests row 0 of each column to
            // decide whether the column is empty.
            RemoveEmptyColumn();
            selectedList.Clear();
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// 运行按钮按下
        /// </summary>
        public string OnRunBtnClicked()
        {
            // Scans columns left to right and rows upward within each, stopping at the first tile
            // that starts an answer. Returns that word after removing its tiles, or an empty
            // string when nothing is found.
            FindAnswer retAnswer = null;
            for (int i = 0; i < ConfigData.MAX_COLUMN_CELL_COUNT_I; i++)
            {
                for (int j = 0; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++)
                {
                    retAnswer = GetNextAnswer(i, j);
                    if (retAnswer != null)
                    {
                        break;
                    }
                }
                if (retAnswer != null)
                {
                    break;
                }
            }
            if (retAnswer == null)
            {
                return string.Empty;
            }
            else
            {
                RemoveAnswer(retAnswer);
            }
            return retAnswer.Answer;
        }

        /// <summary>
        /// 模式按钮按下
        /// </summary>
        public void OnModeBtnClicked()
        {
            IsEditorMode = !IsEditorMode;
        }

        /// <summary>
        /// 编辑器模式下的鼠标拖拽结束回调
        /// </summary>
        /// <param name="InCell"></param>
        /// <param name="InOriPos"></param>
        /// <param name="InPos"></param>
        public void OnEndDrag(EditorCell InCell, Vector3 InOriPos, Vector3 InPos)
        {
            if (!IsEditorMode)
            {
                return;
            }
            // Half a cell length is taken off both coordinates before they are compared with slot
            // positions. For example, with column positions 0, 100 and 200 and a CellLen of 100, a
            // drop at x 160 gives 110, which lies between 100 and 200, so nextX becomes 2.
            float posX = InPos.x - mapConfig.CellLen * .5f;
            float posY = InPos.y - mapConfig.CellLen * .5f;
            int nextX;
            // A drop before the first or beyond the last column clamps to the edge column. Columns
            // are bounded by mapConfig.ColumnCount, while rows below use the fixed maximum row
            // count.
            if (posX <= mapConfig.ColumnPosArray[0])
            {
                nextX = 0;
            }
            else if (posX > mapConfig.ColumnPosArray[mapConfig.ColumnCount - 1])
            {
                nextX = mapConfig.ColumnCount - 1;
            }
            else
            {
                for (nextX = 1; nextX < mapConfig.ColumnCount; nextX++)
                {
                    if (posX > mapConfig.ColumnPosArray[nextX - 1] && posX < mapConfig.ColumnPosArray[nextX])
                    {
                        break;
                    }
                }
            }

            int nextY;
            if (posY <= mapConfig.RowPosArray[0])
            {
                nextY = 0;
            }
            else if (posY > mapConfig.RowPosArray[ConfigData.MAX_ROW_CELL_COUNT_I - 1])
            {
                nextY = ConfigData.MAX_ROW_CELL_COUNT_I - 1;
            }
            else
            {
                for (nextY = 1; nextY < ConfigData.MAX_ROW_CELL_COUNT_I; nextY++)
                {
                    if (posY > mapConfig.RowPosArray[nextY - 1] && posY < mapConfig.RowPosArray[nextY])
                    {
                        break;
                    }
                }
            }

            // The tile snaps to the chosen slot only if ResetMapCell accepts it; otherwise it
            // returns to where the drag began.
            InCell.RectTrans.localPosition =  ResetMapCell(InCell, nextX, nextY) ? new Vector3(mapConfig.ColumnPosArray[nextX], mapConfig.RowPosArray[nextY]) : InOriPos;
        }
        private bool ResetMapCell(EditorCell InCell, int InX, int InY)
        {
            // Only an empty slot is accepted, and the old slot is cleared before the tile's
            // coordinates change, so the array never holds the tile twice. A drop onto the tile's
            // own slot finds it occupied and is refused.
            if (CellArray[InX, InY] == null)
            {
                CellArray[InCell.PosX, InCell.PosY] = null;
                InCell.PosX = InX;
                InCell.PosY = InY;
                CellArray[InX, InY] = InCell;
                return true;
            }
            else
            {
                Log.Info("[Word]    Not support.");
            }
            return false;
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="InCell"></param>
        public void OnMouseDown(EditorCell InCell)
        {
            if (!IsEditorMode)
            {
                // A press starts a new selection holding just this tile, highlighted.
                IsMouseDown = true;
                originCell = InCell;
                selectedList.Add(InCell);
                InCell.ResetSprite(true);
            }
        }

        /// <summary>
        /// 鼠标根据单元格子移动
        /// </summary>
        /// <param name="InMapCell"></param>
        public void OnMouseHover(EditorCell InMapCell)
        {
            if (!IsEditorMode)
            {
                int len = selectedList.Count;
                for (int i = 0; i < len; i++)
                {
                    // The previous selection is unhighlighted and rebuilt from the origin on every
                    // hover, so moving back toward the origin shrinks it.
                    selectedList[i].ResetSprite(false);
                }
                selectedList.Clear();
                int oriX = originCell.PosX;
                int oriY = originCell.PosY;
                int currX = InMapCell.PosX;
                int currY = InMapCell.PosY;
                // moveX and moveY turn the differences into absolute distances; the axis with the
                // larger distance wins, and ties go vertical. For example, with origin (2,3) and
                // hover (5,4), 3 beats 1, so tiles (2,3) to (5,3) in the origin's row are
                // selected.
                int moveX = currX > oriX ? 1 : -1;
                int moveY = currY > oriY ? 1 : -1;
                isHorizontal = moveX* (currX - oriX) > moveY * (currY - oriY);
                if (isHorizontal)
                {
                    if (moveX == 1)
                    {
                        for (int i = oriX; i <= currX; i++)
                        {
                            // Collection stops at the first empty slot, so a selection never jumps
                            // a gap.
                            if (CellArray[i, oriY] == null)
                            {
                                break;
                            }
                            selectedList.Add(CellArray[i, oriY]);
                            CellArray[i, oriY].ResetSprite(true);
                        }
                    }
                    else
                    {
                        for (int i = oriX; i >= currX; i--)
                        {
                            if (CellArray[i, oriY] == null)
                            {
                                break;
                            }
                            selectedList.Add(CellArray[i, oriY]);
                            CellArray[i, oriY].ResetSprite(true);
                        }
                    }
                }
                else
                {
                    if (moveY == 1)
                    {
                        for (int i = oriY; i <= currY; i++)
                        {
                            if (CellArray[oriX, i] == null)
                            {
                                break;
                            }
                            selectedList.Add(CellArray[oriX, i]);
                            CellArray[oriX, i].ResetSprite(true);
                        }
                    }
                    else
                    {
                        for (int i = oriY; i >= currY; i--)
                        {
                            if (CellArray[oriX, i] == null)
                            {
                                break;
                            }
                            selectedList.Add(CellArray[oriX, i]);
                            CellArray[oriX, i].ResetSprite(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        public void OnMouseUp()
        {
            if (!IsEditorMode)
            {
                int len = selectedList.Count;
                for (int i = 0; i < len; i++)
                {
                    Log.Info(selectedList[i]);
                }
                Log.Info("---------------------------------------------------");
                if (len == 0)
                {
                    return;
                }
                // Selected letters are compared in selection order, so a word matches only when
                // dragged from its first letter. The first answer of equal length that matches is
                // removed from answerList.
                bool isAns = false;
                for (int i = 0; i < answerList.Count; i++)
                {
                    int answerLen = answerList[i].Length;
                    if (len != answerLen)
                    {
                        continue;
                    }
                    bool isSame = true;
                    for (int j = 0; j < answerLen; j++)
                    {
                        if (selectedList[j].Character != answerList[i][j])
                        {
                            isSame = false;
                            break;
                        }
                    }
                    if (!isSame)
                    {
                        continue;
                    }
                    answerList.RemoveAt(i);
                    isAns = true;
                    break;
                }
                Log.Info("Is Answer = " + isAns + "\nIs Horizontal = " + isHorizontal);
                if (isAns)
                {
                    // Removal repeats RemoveAnswer's steps: a one-row drop per column for a
                    // horizontal word, and a multi-row drop within one column for a vertical word.
                    if (isHorizontal)
                    {
                        for (int i = 0; i < len; i++)
                        {
                            int posX = selectedList[i].PosX;
                            int posY = selectedList[i].PosY;
                            string moveLog = i + ">";
                            for (int j = posY + 1; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++)
                            {
                                moveLog += "\n" + j + "<>";
                                EditorCell tempCell = CellArray[posX, j];
                                if (tempCell == null)
                                {
                                    moveLog += "(" + posX + "," + j + ") == null<>";
                                    CellArray[posX, j - 1] = null;
                                    moveLog += "(" + posX + "," + (j - 1) + ") to null<>";
                                    Log.Info(moveLog);
                                    break;
                                }
                                moveLog += "ori = " + tempCell + "<>";
                                tempCell.PosY--;
                                moveLog += "pos = " + new Vector3(mapConfig.ColumnPosArray[posX], mapConfig.RowPosArray[j - 1]) + "<>";
                                tempCell.RectTrans.localPosition = new Vector3(mapConfig.ColumnPosArray[posX], mapConfig.RowPosArray[j - 1]);
                                moveLog += "to = (" + posX + "," + (j - 1) + ") <>";

                                CellArray[posX, j - 1] = CellArray[posX, j];
                            }

                            if (CellArray[posX, ConfigData.MAX_ROW_CELL_COUNT_I - 1] != null)
                            {
                                CellArray[posX, ConfigData.MAX_ROW_CELL_COUNT_I - 1] = null;
                                Log.Info(moveLog);
                            }
                            GameObject.DestroyImmediate(selectedList[i].gameObject);
                        }
                    }
                    else  //此时是垂直方向，注意删除父子关系时的顺序
                    {
                        int lastIndex = len - 1;
                        int posX = selectedList[0].PosX;
                        int posY = selectedList[0].PosY > selectedList[lastIndex].PosY ? selectedList[0].PosY : selectedList[len - 1].PosY;
                        int i = 0;
                        for (; i < len; i++)
                        {
                            // Here the vertical word's tiles are only deactivated, not destroyed,
                            // before the tiles above drop by the word length.
                            selectedList[i].gameObject.SetActive(false);
                        }
                        for (i = posY + 1; i < ConfigData.MAX_ROW_CELL_COUNT_I; i++)
                        {
                            if (CellArray[posX, i] == null)
                            {
                                break;
                            }
                            int newY = i - len;
                            CellArray[posX, i].PosY -= len;
                            CellArray[posX, newY] = CellArray[posX, i];
                            CellArray[posX, newY].RectTrans.localPosition = new Vector3(mapConfig.ColumnPosArray[posX], mapConfig.RowPosArray[newY]);
                        }

                        int j = (i - 1);
                        for (int v = 0; v < len; v++)
                        {
                            CellArray[posX, j] = null;
                            j--;
                        }
                    }
                    RemoveEmptyColumn();
                    selectedList.Clear();
                    // An empty answer list after a match means every word has been found.
                    if (answerList.Count == 0)
                    {
                        Log.Info("Game Succeed.");
                    }
                }
                else
                {
                    // A miss only unhighlights and clears the selection; the board is unchanged.
                    for (int i = 0; i < len; i++)
                    {
                        selectedList[i].ResetSprite(false);
                    }
                    selectedList.Clear();
                }
            }
        }

        /// <summary>
        /// A column counts as empty when its row 0 slot is null. The left half is walked from
        /// middleX down to column 0, and the right half from middleX + 1 upward. k counts the empty
        /// columns passed, and each occupied column moves k columns toward the middle. For example,
        /// with middleX 4 and column 3 empty, column 2 moves to 3 and column 1 moves to 2.
        /// </summary>
        private void RemoveEmptyColumn()
        {
            Log.Info(middleX);
            int k = 0;
            for (int i = middleX; i > -1; i--)
            {
                if (CellArray[i, 0] == null)
                {
                    k++;
                }
                else
                {
                    if (k == 0)
                    {
                        continue;
                    }
                    // Tiles move row by row up to the first empty slot, with PosX, position and
                    // array slot updated together and the source slot cleared.
                    for (int j = 0; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++)
                    {
                        if (CellArray[i, j] == null)
                        {
                            break;
                        }
                        CellArray[i, j].PosX += k;
                        CellArray[i, j].RectTrans.localPosition = new Vector3(mapConfig.ColumnPosArray[CellArray[i, j].PosX], mapConfig.RowPosArray[j]);
                        CellArray[i + k, j] = CellArray[i, j];
                        CellArray[i, j] = null;
                    }
                }
            }
            k = 0;
            // The right half mirrors the left, moving occupied columns down by k toward the
            // middle.
            for (int i = middleX + 1; i < ConfigData.MAX_COLUMN_CELL_COUNT_I; i++)
            {
                if (CellArray[i, 0] == null)
                {
                    k++;
                }
                else
                {
                    if (k == 0)
                    {
                        continue;
                    }
                    for (int j = 0; j < ConfigData.MAX_ROW_CELL_COUNT_I; j++)
                    {
                        if (CellArray[i, j] == null)
                        {
                            break;
                        }
                        CellArray[i, j].PosX -= k;
                        CellArray[i, j].RectTrans.localPosition = new Vector3(mapConfig.ColumnPosArray[CellArray[i, j].PosX], mapConfig.RowPosArray[j]);
                        CellArray[i - k, j] = CellArray[i, j];
                        CellArray[i, j] = null;
                    }
                }
            }
        }
        #endregion
    }
}
