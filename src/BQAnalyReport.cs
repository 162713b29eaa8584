using Framework.Tools;
using ThirdParty.Debug;
using UnityEngine;
using WordTown.Manager;

/// <summary>
/// Reports to the game's analytics server.
/// </summary>
public static class BQAnalyReport
{
    /// <summary>
    /// Address of the analytics server.
    /// </summary>
    public static string ReportUrl = "http://analytics.example/report";

    private static readonly string[] DEVICE_KEYS = { "ScreenSize", "AppVersion", "DeviceBrand", "DeviceModel", "BuildLevel", "BuildVersion", "UserCountry", "InstallApkTime" };

    /// <summary>
    /// A returning player.
    /// </summary>
    public static void PutLossrate()
    {
        Put("Lossrate", null);
    }

    /// <summary>
    /// The device info.
    /// </summary>
    public static void PutDeviceInfo()
    {
        Put("DeviceInfo", null);
    }

    /// <summary>
    /// A daily active user.
    /// </summary>
    public static void PutDAU()
    {
        Put("DAU", null);
    }

    /// <summary>
    /// A guide step reached.
    /// </summary>
    public static void PutUserGuide(int pStep)
    {
        Put("UserGuide", pStep.ToString());
    }

    private static void Put(string pEvent, string pStep)
    {
        WWWForm form = new WWWForm();
        form.AddField("Event", pEvent);
        foreach (string key in DEVICE_KEYS)
        {
            form.AddField(key, DataManager.Instance.GetString(key, string.Empty) ?? string.Empty);
        }
        form.AddField("Level", DataManager.Player.CurrentLevel.ToString());
        if (pStep != null)
        {
            form.AddField("Step", pStep);
        }
        NetAPI.Instance.PostForm(ReportUrl, form, null, pError => Log.Error("Report " + pEvent + " failed: " + pError));
    }
}
