using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events; other scripts reach it through the static instance set in
/// Awake.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// One custom event per finished level, carrying how many tries it took.
    /// </summary>
    public void sendLevelTryCount(int level, int tryCount)
    {
        Analytics.CustomEvent("levelTryCount", new Dictionary<string, object>
        {
            { "level", level },
            { "tryCount", tryCount }
        });
    }
}
