/*
 * Holds one level's configuration and word layout and builds its letter grid. The constructor
 * looks up the level and chapter configs, loads the level's MapCellData from a streamingAssets
 * asset bundle and then fetches local progress. GetMapCell, GetRandomMapCell and
 * GetReRandomMapCell all lead to RandomMapCell, unless GetMapCell returns the prestored map.
 * RandomMapCell stacks each word into fixed columns, horizontally or vertically, and then closes
 * up empty columns. SetRewardGold flags random cells of a finished map, and GetMapConfig turns
 * column and row counts into a cell size and pixel positions.
 */
using System.Collections.Generic;
using SQLite3TableDataTmp;
using UnityEngine;
using WordTown.Core;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using Framework.Tools;

namespace WordTown.Data
{
    public class LevelData
    {
        /// <summary>
        /// Loaded layout data; the read-only properties below pass its fields through.
        /// </summary>
        private readonly MapCellData cellData;

        public PlayerData BasePlayerData { get; private set; }
        
        public LevelConfig LevelCfg { get; private set; }

        public ChapterConfig ChapterCfg { get; private set; }

        public LevelLocalData LocalData { get; private set; }

        public int LevelId { get; private set; }

        public string[] Exhibition { get { return cellData.Exhibition; } }
        public string[] ExtraWord { get { return cellData.ExtraWord; } }
        public Color HoverColor { get { return cellData.HoverColor; } }
        public string Theme { get { return cellData.Theme; } }
        public int RewardGold { get { return cellData.RewardGold; } }

        public LevelData(PlayerData InPlayerData, int InId)
        {
            BasePlayerData = InPlayerData;
            LevelId = InId;
            LevelCfg = DataManager.Instance.SelectConfigById<LevelConfig>(InId);
            ChapterCfg = DataManager.Instance.SelectConfigById<ChapterConfig>(LevelCfg.ChapterId);
            // Both the bundle file and the asset inside it are named by WordId, so levels with the
            // same WordId share a layout.
            cellData = ResourcesManager.Instance.LoadAssetBundle<MapCellData>(
                Application.streamingAssetsPath + "/LevelData/" + LevelCfg.WordId, LevelCfg.WordId.ToString());
            UpdateLevelData();
        }

        /// <summary>
        /// Must run after cellData is loaded, because it passes ExtraWord and RewardGold; the
        /// constructor keeps that order.
        /// </summary>
        public void UpdateLevelData()
        {
            LocalData = DataManager.Instance.GetLevelLocalData(LevelId, ExtraWord, RewardGold);
        }

        public MapConfig GetMapConfig(int InColumnCount, int InRowCount)
        {
            // Sets how many cell slots share the 672-unit width: 9 when there are more than 9
            // rows, otherwise the column count raised to at least 7. For example, 5 columns and 4
            // rows give 7 slots and CellLen 96, 8 columns give 84, and 10 rows give 672 / 9 = 74
            // after integer division.
            var slotCount = InRowCount > 9 ? 9 :
                InColumnCount < 7 ? 7 : InColumnCount;
            var config = new MapConfig()
                         {
                             ColumnCount = InColumnCount,
                             CellLen = 672 / slotCount,
                             ColumnPosArray = new int[InColumnCount],
                         };
            // Left margin that centres InColumnCount cells across RealScreenWidth.
            var posX = (DataManager.RealScreenWidth - InColumnCount * config.CellLen) / 2;
            // Scale relative to a 96-unit cell, so CellLen 84 gives 0.875.
            config.CellScale = config.CellLen / 96f;
            // x and y move the origin left by half of Screen.width and down by half of 800, then
            // back by half a cell. With CellLen 96, y is (-800 + 96) / 2 = -352, so row 0 is
            // lowest and each row sits CellLen higher.
            var x = (int)((-Screen.width + config.CellLen) * 0.5f);
            var y = (int)((-800 + config.CellLen) * 0.5f);

            for (int i = 0; i < InColumnCount; i++)
            {
                config.ColumnPosArray[i] = i * config.CellLen + posX + x;
            }

            config.RowPosArray = new int[ConfigData.MAX_ROW_CELL_COUNT_I];
            for (int i = 0; i < ConfigData.MAX_ROW_CELL_COUNT_I; i++)
            {
                config.RowPosArray[i] = i * config.CellLen + y;
            }

            return config;
        }

        /// <summary>
        /// Spreads InRewardGold reward flags over the map in column-by-column order; with 0 it
        /// returns at once and keeps the existing flags.
        /// </summary>
        public void SetRewardGold(MapColumn[] InMap, int InRewardGold)
        {
            if (InRewardGold == 0) return;
            var cellCount = 0;
            var columnCount = InMap.Length;
            for (int i = 0; i < columnCount; i++)
            {
                cellCount += InMap[i].Columns.Length;
            }
            // The walk below matches only if these indexes are distinct and ascending, since it
            // compares each cell with the next unused one. For example, column lengths 3 and 2
            // with indexes [1, 3] flag row 1 of column 0 and row 0 of column 1.
            var indexes = RandomUtility.GetIndexes(InRewardGold, cellCount);
            var rewardCellCount = 0;
            var cellIndex = 0;
            for (int i = 0; i < columnCount; i++)
            {
                var len = InMap[i].Columns.Length;
                for (int j = 0; j < len; j++)
                {
                    var isReward = rewardCellCount < InRewardGold && indexes[rewardCellCount] == cellIndex;
                    if (isReward) rewardCellCount++;
                    // Every cell is written, so a cell that is not chosen loses any earlier reward
                    // flag.
                    InMap[i].Columns[j].IsRewardCell = isReward;
                    cellIndex++;
                }
            }
        }

        public MapColumn[] GetMapCell()
        {
            // A random layout is used when the local store holds a LevelLocalData value for
            // LevelId + 1 or the level is marked random; only otherwise is the prestored map
            // returned.
            return DataManager.Instance.LocalSQLite3Operate.ValueExists<LevelLocalData>(LevelId + 1)
                ? RandomMapCell(cellData.Exhibition, cellData.OrientationProbability, cellData.SequenceProbability)
                : cellData.IsRandom ? RandomMapCell(cellData.Exhibition, cellData.OrientationProbability, cellData.SequenceProbability)
                : cellData.PrestoredMap;
        }

        public MapColumn[] GetRandomMapCell()
        {
            return RandomMapCell(cellData.Exhibition, cellData.OrientationProbability, cellData.SequenceProbability);
        }

        public MapColumn[] GetReRandomMapCell(IList<string> InLeftExhibition)
        {
            if (InLeftExhibition == null) return null;
            var leftCount = InLeftExhibition.Count;
            IList<int> orientationProbabilities = new List<int>(leftCount);
            IList<int> sequenceProbabilities = new List<int>(leftCount);
            var exhibition = Exhibition;
            var exhibitionLen = exhibition.Length;
            // Each remaining word takes the probabilities of its first match in Exhibition, so it
            // must be one of those words, and duplicates share the first entry's values.
            for (int i = 0; i < leftCount; i++)
            {
                int j = 0;
                for (; j < exhibitionLen; j++)
                {
                    if (InLeftExhibition[i] == exhibition[j]) break;
                }
                orientationProbabilities.Add(cellData.OrientationProbability[j]);
                sequenceProbabilities.Add(cellData.SequenceProbability[j]);
            }
            return RandomMapCell(InLeftExhibition, orientationProbabilities, sequenceProbabilities);
        }

        /// <summary>
        /// Builds the grid as MAX_COLUMN_CELL_COUNT_I column stacks, each holding at most
        /// MAX_ROW_CELL_COUNT_I cells. A MapCell's PosY is its stack height when added, so cells
        /// always rest on the one below. Returns null when a word is longer than a column can hold.
        /// </summary>
        private MapColumn[] RandomMapCell(IList<string> InExhibition, IList<int> InOrientationProbability,
                                          IList<int> InSequenceProbability)
        {
            var cellCols = new List<MapCell>[ConfigData.MAX_COLUMN_CELL_COUNT_I];
            for (int i = 0; i < ConfigData.MAX_COLUMN_CELL_COUNT_I; i++)
            {
                cellCols[i] = new List<MapCell>(ConfigData.MAX_ROW_CELL_COUNT_I);
            }
            var exhibitionLen = InExhibition.Count;
            for (int i = 0; i < exhibitionLen; i++)
            {
                var word = InExhibition[i];
                var wordLen = word.Length;
                var isForward = CoreUtility.IsPositive(InSequenceProbability[i]);

                // Words longer than 9 letters cannot lie across 9 columns. They go vertically into
                // the first empty column, or with none left, into a column with room as below.
                if (wordLen > ConfigData.MAX_COLUMN_CELL_COUNT_I
                    && (wordLen > ConfigData.MAX_ROW_CELL_COUNT_I || System.Array.Exists(cellCols, InCol => InCol.Count == 0)))
                {
                    // A word too tall for a column fits neither way, so the whole map fails.
                    if (wordLen > ConfigData.MAX_ROW_CELL_COUNT_I) return null;
                    var nextIndex = 0;
                    for (int j = 0; j < ConfigData.MAX_COLUMN_CELL_COUNT_I; j++)
                    {
                        if (cellCols[j].Count == 0) break;
                        nextIndex++;
                    }

                    if (isForward)
                    {
                        for (int j = 0; j < wordLen; j++)
                        {
                            cellCols[nextIndex].Add(new MapCell(nextIndex, j, word[j]));
                        }
                    }
                    
                    else
                    {
                        // When reversed, the last letter gets PosY 0 and the first ends on top.
                        for (int j = wordLen - 1; j > -1; j--)
                        {
                            cellCols[nextIndex].Add(new MapCell(nextIndex, wordLen - 1 - j, word[j]));
                        }
                    }
                    continue;
                }

                // fallbackMode 0 uses the word's orientation probability, 1 forces vertical after
                // a failed horizontal try, and 2 forces horizontal after a failed vertical try. j
                // counts failures, so after two failures the loop ends and the word is left off
                // the map with no error.
                var fallbackMode = 0;
                for (int j = 0; j < 2;)
                {
                    var isHorizontal = false;
                    switch (fallbackMode)
                    {
                        case 0: isHorizontal = CoreUtility.IsPositive(InOrientationProbability[i]); break;
                        case 1: isHorizontal = false; break;
                        case 2: isHorizontal = true; break;
                    }
                    if (isHorizontal)
                    {
                        // Horizontal placement needs wordLen columns that each have at least one
                        // free row; the letters sit on top of those stacks and can end up at
                        // different heights.
                        var colIndexes = new List<int>(12);
                        for (int k = 0; k < ConfigData.MAX_COLUMN_CELL_COUNT_I; k++)
                        {
                            if (ConfigData.MAX_ROW_CELL_COUNT_I - cellCols[k].Count >= 1)
                            {
                                colIndexes.Add(k);
                            }
                        }

                        var avaIndexCount = colIndexes.Count;
                        if (avaIndexCount < wordLen)
                        {
                            fallbackMode = 1;
                            j++;
                        }
                        else
                        {
                            var colIndex = colIndexes[CoreUtility.GetRandomIndex(avaIndexCount - wordLen)];
                            if (isForward)
                            {
                                for (int k = 0; k < wordLen; k++)
                                {
                                    // Stops at the right edge, and any letters not yet placed are
                                    // dropped.
                                    if (colIndex == ConfigData.MAX_COLUMN_CELL_COUNT_I) break;
                                    var rowCount = cellCols[colIndex].Count;
                                    // A full column is skipped: colIndex moves on and k-- retries
                                    // the same letter in the next column.
                                    if (rowCount == ConfigData.MAX_ROW_CELL_COUNT_I)
                                    {
                                        colIndex++;
                                        k--;
                                        continue;
                                    }
                                    cellCols[colIndex].Add(new MapCell(colIndex, rowCount, word[k]));
                                    colIndex++;
                                }
                            }
                            else
                            {
                                for (int k = wordLen - 1; k > -1; k--)
                                {
                                    // Same walk for a reversed word: letters go in from last to
                                    // first, and k++ undoes the loop's k-- when a full column is
                                    // skipped.
                                    if (colIndex == ConfigData.MAX_COLUMN_CELL_COUNT_I) break;
                                    var rowCount = cellCols[colIndex].Count;
                                    if (rowCount == ConfigData.MAX_ROW_CELL_COUNT_I)
                                    {
                                        colIndex++;
                                        k++;
                                        continue;
                                    }
                                    cellCols[colIndex].Add(new MapCell(colIndex, rowCount, word[k]));
                                    colIndex++;
                                }
                            }

                            break;
                        }
                    }

                    else
                    {
                        // Vertical placement needs one column with room for the whole word; the
                        // letters stack on top of what is already there.
                        var colIndexes = new List<int>(9);
                        for (int k = 0; k < ConfigData.MAX_COLUMN_CELL_COUNT_I; k++)
                        {
                            if (ConfigData.MAX_ROW_CELL_COUNT_I - cellCols[k].Count >= wordLen)
                            {
                                colIndexes.Add(k);
                            }
                        }
                        var avaIndexCount = colIndexes.Count;
                        if (avaIndexCount == 0)
                        {
                            fallbackMode = 2;
                            j++;
                        } 
                        else
                        {
                            var colIndex = colIndexes[CoreUtility.GetRandomIndex(avaIndexCount)];
                            var rowCount = cellCols[colIndex].Count;
                            if (isForward)
                            {
                                for (int k = 0; k < wordLen; k++)
                                {
                                    cellCols[colIndex].Add(new MapCell(colIndex, rowCount, word[k]));
                                    rowCount++;
                                }
                            }
                            else
                            {
                                for (int k = wordLen - 1; k > -1; k--)
                                {
                                    cellCols[colIndex].Add(new MapCell(colIndex, rowCount, word[k]));
                                    rowCount++;
                                }
                            }

                            break;
                        }
                    }
                }
            }

            // Closes the gaps left by empty columns: each non-empty column moves left by the
            // number of empty columns before it, and its cells' PosX drops to match. For example,
            // counts [0, 3, 0, 2] move column 1 to 0 and column 3 to 1, giving validColLen 2.
            var offsetPosX = 0;
            var validColLen = 0;
            for (int i = 0; i < ConfigData.MAX_COLUMN_CELL_COUNT_I; i++)
            {
                var cellCount = cellCols[i].Count;
                if (cellCount == 0)
                {
                    offsetPosX++;
                    continue;
                }
                validColLen++;
                if (offsetPosX == 0) continue;
                for (int j = 0; j < cellCount; j++)
                {
                    cellCols[i][j].PosX -= offsetPosX;
                }
                // Slots past validColLen keep stale lists but are never read.
                cellCols[i - offsetPosX] = cellCols[i];
            }
            var columns = new MapColumn[validColLen];
            for (int i = 0; i < validColLen; i++)
            {
                columns[i] = new MapColumn {Columns = cellCols[i].ToArray()};
            }

            return columns;
        }
    }
}
