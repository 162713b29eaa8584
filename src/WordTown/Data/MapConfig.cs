/*
 * Plain holder for grid layout: column count, cell length, cell scale, and row and column
 * positions.
 */
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    public class MapConfig
    {
        public int ColumnCount;
        public int CellLen;
        public int[] RowPosArray;
        public int[] ColumnPosArray;
        public float CellScale;
    }
}
