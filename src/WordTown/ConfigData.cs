/*
 * Static holder of game-wide values. The const strings and ints and the readonly vectors are
 * fixed. The fields under Float Param are mutable statics, so any code can change them at run
 * time, and every later reader sees the change. Because const values are copied into calling code
 * at compile time, changing one requires dependent code to be rebuilt.
 */
using DG.Tweening;
using UnityEngine;

namespace WordTown
{
    //此类用于存储游戏内将要使用的属性参数
    public static class ConfigData
    {
        //<---------------------------- String Param ----------------------------->
        public const string VERSION_S = "1.0.13.19";


        //<---------------------------- Int Param ----------------------------->
        public const int ORIGINAL_SCREEN_HEIGHT_I = 1280;
        public const int ORIGINAL_SCREEN_WIDTH_I = 720;
        public const int ORIGINAL_CELL_LENGTH_I = 96;
        public const int ORIGINAL_CELL_COUNT_I = 7;
        public const int ORIGINAL_CELL_MIN_COUNT_I = 5;
        public const int ORIGINAL_CELL_MAX_COUNT_I = 9;
        /// <summary>
        /// GameAnimDemo sizes cellArray as [MAX_COLUMN_CELL_COUNT_I, MAX_ROW_CELL_COUNT_I], which
        /// is 9 by 12, and bounds its loops with them, so a cell position outside this range
        /// throws.
        /// </summary>
        public const int MAX_ROW_CELL_COUNT_I = 12;
        public const int MAX_COLUMN_CELL_COUNT_I = 9;
        public const int MAX_CHAPTER = 100;
        public const int GOLD_ID = 10010;
        public const int REMOVE_AD_ID = 10024;

        //<---------------------------- Vector3 Param ----------------------------->
        public static readonly Vector3 CELL_LOCAL_POSITION = new Vector3(64f, 64f);
        public static readonly Vector3 CHAPTER_ICON_SCALE = new Vector3(0.62f, 0.62f, 0.62f);

        //<---------------------------- Float Param ----------------------------->
        public static float ANIM_TIME_F = 1f;
        public static Ease ANIM_EASE = Ease.InOutElastic;
        public static float COLUMN_TIME_F = 0.02f;
        public static float ROW_TIME_F = 0.02f;
        public static float EASE_AMPLITUDE_F = 0.2f;
        public static float EASE_PERIOD_F = 1.1f;

        public static float START_ANIM_TIME_F = 0.8f;
        public static float SHAKE_TIME_F = 5f;
        public static Vector3 SHAKE_STRENGTH = new Vector3(0, 0, 22);
        public static float SHUFFLE_WAIT_TIME_F = 0.6f;


        public static float JUMP_TIME_F = 0.45f;
        public static float JUMP_MIN_X_F = -180;
        public static float JUMP_MAX_X_F = 180;
        public static float JUMP_MIN_Y_F = 0;
        public static float JUMP_MAX_Y_F = 20;
        public static float JUMP_POWER_F = 240;
        public static float DOWN_TIME_F = 0.35f;
        public static Vector3 SHUFFLE_ROTATE = new Vector3(0, 0, 70);
        public static float SHUFFLE_COLUMN_TIME_F = 0;
        public static float SHUFFLE_ROW_TIME_F = 0;
    }
}
