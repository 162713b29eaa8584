using System.Collections.Generic;
using WordTown.Data;
using WordTown.Manager;

/// <summary>
/// Parsing and text helpers.
/// </summary>
public static class CommonMethod
{
    /// <summary>
    /// pText as an int, 0 when it is no number.
    /// </summary>
    public static int TryParseInt(string pText)
    {
        int.TryParse(pText, out int result);
        return result;
    }

    /// <summary>
    /// pText as a long, 0 when it is no number.
    /// </summary>
    public static long TryParseLong(string pText)
    {
        long.TryParse(pText, out long result);
        return result;
    }

    /// <summary>
    /// Props from comma-separated ids and counts, paired by position.
    /// </summary>
    public static List<PropLocalData> ParsePropString(string pIds, string pCounts)
    {
        string[] ids = (pIds ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] counts = (pCounts ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        List<PropLocalData> result = new List<PropLocalData>();
        for (int i = 0; i < ids.Length && i < counts.Length; i++)
        {
            result.Add(new PropLocalData(TryParseInt(ids[i]), TryParseInt(counts[i])));
        }
        return result;
    }

    /// <summary>
    /// string.Format of pFormat.
    /// </summary>
    public static string GetText(string pFormat, params object[] pArgs)
    {
        return string.Format(pFormat, pArgs);
    }

    /// <summary>
    /// The DescribeConfigEN text of pId, empty for 0 or a missing row.
    /// </summary>
    public static string GetTextByID(int pId)
    {
        return pId == 0 ? string.Empty : DataManager.Instance.SelectDescribeById(pId) ?? string.Empty;
    }
}
