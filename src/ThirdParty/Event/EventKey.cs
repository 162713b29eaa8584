namespace ThirdParty.Event
{
    /// <summary>
    /// Game events.
    /// </summary>
    public enum EventKey
    {
        LevelSuccess
    }
}
