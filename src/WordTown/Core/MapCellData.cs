/*
 * Serializable map data. MapCell is one lettered grid position, and MapColumn wraps an array of
 * cells so that PrestoredMap can hold a grid as an array of arrays that Unity can serialize.
 * MapCellData is a ScriptableObject asset holding level settings plus that grid.
 */
using UnityEngine;

namespace WordTown.Core
{
    [System.Serializable]
    public sealed class MapCell
    {
        public int PosX;
        public int PosY;
        public char Character;
        public bool IsRewardCell;

        public MapCell(int InX, int InY, char InCh)
        {
            PosX = InX;
            PosY = InY;
            Character = InCh;
            // New cells are never reward cells; IsRewardCell must be set afterwards.
            IsRewardCell = false;
        }

        public override string ToString()
        {
            return "(" + PosX + ", " + PosY + ", " + Character + "," + IsRewardCell + ")";
        }
    }
    [System.Serializable]
    public sealed class MapColumn
    {
        public MapCell[] Columns;
    }

    public class MapCellData : ScriptableObject
    {
        public bool IsRandom;
        public string Theme;
        public Color HoverColor;
        public string[] Exhibition;
        public string[] ExtraWord;
        public int[] SequenceProbability;
        public int[] OrientationProbability;
        public int RewardGold;
        public MapColumn[] PrestoredMap;

        public override string ToString()
        {
            // Reports only IsRandom and Theme.
            string s = 
            "IsRandom = " + IsRandom +
            "\nTheme = " + Theme;
            return s;
        }
    }
}
