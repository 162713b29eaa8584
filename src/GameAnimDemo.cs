/*
 * Builds a level's cell grid under this object and plays two test animations from on-screen
 * buttons. Awake starts the game and loads one level and the AnimTimeConfig asset. Reset and Reset
 * Shuffle clear the children and fill cellArray through InitMap or InitMapInPlace. Play and
 * Shuffle then start coroutines that walk cellArray and tween each cell with DOTween. Run the
 * matching reset first: InitMap leaves cells one screen above their slots for PlayStartAnim to
 * drop, and InitMapInPlace leaves them in place for PlayShuffleAnim.
 */
using DG.Tweening;
using Framework.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WordTown;
using WordTown.ResourcesAPI;
using WordTown.Core;
using WordTown.Data;
using WordTown.Manager;

public class GameAnimDemo : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this with the asset loaded from Resources, so an Inspector assignment is
    /// replaced once Awake runs.
    /// </summary>
    public AnimTimeConfig TimeConfig;

    LevelData levelData;
    MapConfig mapConfig;
    /// <summary>
    /// Indexed [column, row] and sized 9 by 12 from ConfigData; slots without a cell stay null and
    /// both animations skip them.
    /// </summary>
    Cell[,] cellArray;

    private Transform trans;

    private void Awake()
    {
        MonoSingleton<GameManager>.Instance.StartGame();
        levelData = DataManager.Player.GetLevelDataById(40000);
        trans = transform;
        cellArray = new Cell[ConfigData.MAX_COLUMN_CELL_COUNT_I, ConfigData.MAX_ROW_CELL_COUNT_I];
        TimeConfig = Resources.Load<AnimTimeConfig>("AnimTimeConfig");
    }

    private void OnGUI()
    {
        GUI.skin.button.fontSize = 32;

        GUILayout.BeginArea(new Rect(0, 120, 200, 300));

        if (GUILayout.Button("Reset"))
        {
            UGUIUtility.ClearChild(trans);
            // Nulling every slot keeps cells from an earlier map out of the animations when the
            // new map is smaller.
            for (int x = 0; x < ConfigData.MAX_COLUMN_CELL_COUNT_I; x++)
            {
                for (int y = 0; y < ConfigData.MAX_ROW_CELL_COUNT_I; y++)
                {
                    cellArray[x, y] = null;
                }
            }
            InitMap(levelData.GetMapCell());
        }
        if (GUILayout.Button("Play"))
        {
            StartCoroutine(PlayStartAnim());
        }


        //shuffle
        if (GUILayout.Button("Reset Shuffle"))
        {
            UGUIUtility.ClearChild(trans);
            for (int x = 0; x < ConfigData.MAX_COLUMN_CELL_COUNT_I; x++)
            {
                for (int y = 0; y < ConfigData.MAX_ROW_CELL_COUNT_I; y++)
                {
                    cellArray[x, y] = null;
                }
            }
            InitMapInPlace(levelData.GetMapCell());
        }
        if (GUILayout.Button("Shuffle"))
        {
            StartCoroutine(PlayShuffleAnim());
        }

        GUILayout.EndArea();
    }

    /// <summary>
    /// 初始化地图数据
    /// </summary>
    /// <param name="InMapData"></param>
    private void InitMap(IList<MapColumn> InMapData)
    {
        int columnCount = InMapData.Count;
        // rowCount becomes the longest column length, since columns may differ in length.
        int rowCount = 0;
        int len;
        for (int i = 0; i < columnCount; i++)
        {
            if (rowCount < (len = InMapData[i].Columns.Length))
                rowCount = len;
        }

        mapConfig = DataManager.Player.Level.GetMapConfig(columnCount, rowCount);
        Vector3 scale = new Vector3(mapConfig.CellScale, mapConfig.CellScale, mapConfig.CellScale);
        for (int x = 0; x < columnCount; x++)
        {
            len = InMapData[x].Columns.Length;
            for (int y = 0; y < len; y++)
            {
                MapCell cellData = InMapData[x].Columns[y];
                // Positions come from each cell's own PosX and PosY, not from the loop indices, so
                // those values must lie within the position arrays and the 9 by 12 cellArray.
                int posX = mapConfig.ColumnPosArray[cellData.PosX];
                int posY = mapConfig.RowPosArray[cellData.PosY];
                GameObject cellObj = Singleton<ResourcesManager>.Instance.LoadPrefab("Game/Prefabs/Cell");
                Cell cell = cellObj.GetComponent<Cell>();
                cell.Init(null, cellData);
                cellArray[cellData.PosX, cellData.PosY] = cell;
                // The added RealScreenHeight puts the cell one screen above its slot, and
                // PlayStartAnim moves it down by the same amount so it lands exactly at posY.
                UGUIUtility.SetCusParent(cellObj.transform, trans, new Vector3(posX, posY + DataManager.RealScreenHeight), scale);
            }
        }
    }

    IEnumerator PlayStartAnim()
    {
        // Walks rows from 0 upward and columns left to right. With ColumnTime 0.02, three cells in
        // row 0 start at 0, 0.02 and 0.04 s, and row 1 begins after 0.06 s plus RowTime. RowTime
        // is spent even on rows with no cells.
        for (int rowIndex = 0; rowIndex < ConfigData.MAX_ROW_CELL_COUNT_I; rowIndex++)
        {
            for (int columnIndex = 0; columnIndex < ConfigData.MAX_COLUMN_CELL_COUNT_I; columnIndex++)
            {
                if (null == cellArray[columnIndex, rowIndex])
                    continue;
                Cell cell = cellArray[columnIndex, rowIndex];
                cell.RectTrans
                    .DOLocalMoveY(cell.RectTrans.localPosition.y - DataManager.RealScreenHeight, TimeConfig.AnimTime)
                    .SetEase(TimeConfig.AnimEase, TimeConfig.Amplitude, TimeConfig.Period);

                yield return new WaitForSeconds(TimeConfig.ColumnTime);
            }

            yield return new WaitForSeconds(TimeConfig.RowTime);
        }
    }


    private void InitMapInPlace(IList<MapColumn> InMapData)
    {
        int columnCount = InMapData.Count;
        int rowCount = 0;
        int len;
        for (int i = 0; i < columnCount; i++)
        {
            if (rowCount < (len = InMapData[i].Columns.Length))
                rowCount = len;
        }

        mapConfig = DataManager.Player.Level.GetMapConfig(columnCount, rowCount);
        Vector3 scale = new Vector3(mapConfig.CellScale, mapConfig.CellScale, mapConfig.CellScale);
        for (int x = 0; x < columnCount; x++)
        {
            len = InMapData[x].Columns.Length;
            for (int y = 0; y < len; y++)
            {
                MapCell cellData = InMapData[x].Columns[y];
                int posX = mapConfig.ColumnPosArray[cellData.PosX];
                int posY = mapConfig.RowPosArray[cellData.PosY];
                GameObject cellObj = Singleton<ResourcesManager>.Instance.LoadPrefab("Game/Prefabs/Cell");
                Cell cell = cellObj.GetComponent<Cell>();
                cell.Init(null, cellData);
                cellArray[cellData.PosX, cellData.PosY] = cell;
                // Unlike InitMap, no screen-height offset is added, so cells start at rest in
                // their slots.
                UGUIUtility.SetCusParent(cellObj.transform, trans, new Vector3(posX, posY), scale);
            }
        }
    }

    IEnumerator PlayShuffleAnim()
    {
        // Shakes every cell at once, from the top row index down, with no yield between cells.
        for (int rowIndex = ConfigData.MAX_ROW_CELL_COUNT_I - 1; rowIndex > -1; rowIndex--)
        {
            for (int columnIndex = 0; columnIndex < ConfigData.MAX_COLUMN_CELL_COUNT_I; columnIndex++)
            {
                if (null == cellArray[columnIndex, rowIndex])
                    continue;
                Transform cellTrans = cellArray[columnIndex, rowIndex].RectTrans;
                cellTrans.DOShakeRotation(TimeConfig.ShakeTime, TimeConfig.ShakeStrength);
            }
        }

        yield return new WaitForSeconds(TimeConfig.WaitTime);

        for (int rowIndex = ConfigData.MAX_ROW_CELL_COUNT_I - 1; rowIndex > -1; rowIndex--)
        {
            for (int columnIndex = 0; columnIndex < ConfigData.MAX_COLUMN_CELL_COUNT_I; columnIndex++)
            {
                if (null == cellArray[columnIndex, rowIndex])
                    continue;
                Transform cellTrans = cellArray[columnIndex, rowIndex].RectTrans;
                // The target is a random offset from the current local position, within [JumpMin,
                // JumpMax] on each axis. The two-argument Vector3 constructor sets z to 0.
                cellTrans.DOLocalJump
                    (new Vector3(cellTrans.localPosition.x + Random.Range(TimeConfig.JumpMinX, TimeConfig.JumpMaxX), cellTrans.localPosition.y + Random.Range(TimeConfig.JumpMinY, TimeConfig.JumpMaxY)),
                    TimeConfig.JumpPower, TimeConfig.JumpCount, TimeConfig.JumpTime).OnComplete(() =>
                    {
                        // The drop target is this object's local y minus RealScreenHeight, not the
                        // cell's own y, so every cell sinks to the same height.
                        cellTrans.DOLocalMoveY(trans.localPosition.y - DataManager.RealScreenHeight, TimeConfig.MoveDownTime);
                    });
                // The spin lasts for the jump plus the drop, and FastBeyond360 lets it go past a
                // full turn.
                cellTrans.DOLocalRotate(TimeConfig.Rotate, TimeConfig.JumpTime + TimeConfig.MoveDownTime, RotateMode.FastBeyond360);

                // Zero intervals are skipped because WaitForSeconds(0) still costs a frame for
                // each cell.
                if (TimeConfig.ShuffleColumnTime > float.Epsilon)
                    yield return new WaitForSeconds(TimeConfig.ShuffleColumnTime);
            }

            if (TimeConfig.ShuffleRowTime > float.Epsilon)
                yield return new WaitForSeconds(TimeConfig.ShuffleRowTime);
        }
    }
}
