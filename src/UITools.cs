using System;
using UnityEngine;

/// <summary>
/// Helpers of the menus: list items from Resources prefabs, and times kept as Unix seconds.
/// </summary>
public static class UITools
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Detaches and destroys every child, so the list is empty at once and new items can be added
    /// in the same frame.
    /// </summary>
    public static void DestroyChildren(Transform parent)
    {
        while (parent.childCount > 0)
        {
            Transform child = parent.GetChild(0);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Instantiates the Resources prefab at resPath under parent, with a zero local position and
    /// rotation and a unit scale.
    /// </summary>
    public static GameObject CreateObject(Transform parent, string resPath)
    {
        return NGUITools.AddChild(parent.gameObject, Resources.Load<GameObject>(resPath));
    }

    /// <summary>
    /// Unix seconds to local time.
    /// </summary>
    public static DateTime ConvertLongToDateTime(long seconds)
    {
        return UnixEpoch.AddSeconds(seconds).ToLocalTime();
    }

    /// <summary>
    /// Local (or UTC) time to Unix seconds.
    /// </summary>
    public static long ConvertDateTimeToLong(DateTime time)
    {
        return (long)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// A number of seconds as hours:minutes:seconds, e.g. 3725 gives "1:02:05".
    /// </summary>
    public static string GetTimeStringByTimeNum(int seconds)
    {
        int hours = seconds / 3600;
        int minutes = seconds / 60 % 60;
        return string.Format("{0}:{1:D2}:{2:D2}", hours, minutes, seconds % 60);
    }
}
