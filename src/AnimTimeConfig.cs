/*
 * Asset that holds the timing, easing, jump and shake settings for the grid animations.
 * GameAnimDemo loads it from Resources by the name "AnimTimeConfig". PlayStartAnim reads the Start
 * group and PlayShuffleAnim reads the rest.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 动画速度配置
/// </summary>
[CreateAssetMenu(menuName = "AnimTime/Create Anim Time Config")]
public class AnimTimeConfig : ScriptableObject
{
    [Header("<---------------Start-------------->")]
    public float AnimTime;//单个格子动画时间
    public Ease AnimEase;
    public float ColumnTime;//每列开始时间间隔
    public float RowTime;//每行开始时间间隔
    /// <summary>
    /// Amplitude and Period go with AnimEase into SetEase, and only eases that take these values,
    /// such as elastic ones, use them.
    /// </summary>
    public float Amplitude;
    public float Period;

    [Header("<---------------Shuffle-------------->")]
    public float JumpMinX;
    public float JumpMaxX;
    public float JumpMinY;
    public float JumpMaxY;
    public float JumpPower;
    public int JumpCount;
    public float ShuffleColumnTime;//每列开始时间间隔
    public float ShuffleRowTime;//每行开始时间间隔
    public float JumpTime;

    public float MoveDownTime;
    public float ShakeTime;
    public Vector3 ShakeStrength;
    public Vector3 Rotate;
    public float WaitTime;
}
