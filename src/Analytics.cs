using UnityEngine;

/// <summary>
/// Game events; the analytics service is not part of this build, so they go to the log.
/// </summary>
public class Analytics : Singleton<Analytics>
{
    public const string Purchase = "Purchase";
    public const string PurchaseTypeToolkit = "Toolkit";
    public const string PurchaseTypeChapter = "Chapter";

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log(string.Format("Analytics event: {0} / {1} / {2} / {3}", category, action, label, value));
    }

    public void LogScreen(string screenName)
    {
        Debug.Log("Analytics screen: " + screenName);
    }
}
