/// <summary>
/// State of a day in the daily gifts calendar.
/// </summary>
public enum DailyGiftCollectState
{
    CannotCollect,
    CanCollect,
    Collected
}
