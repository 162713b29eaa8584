namespace WordTown.Core
{
    /// <summary>
    /// The direction a word runs from its first letter; Up is increasing row index.
    /// </summary>
    public enum WordOrientation
    {
        Right,
        Up,
        Left,
        Down,
    }
}
