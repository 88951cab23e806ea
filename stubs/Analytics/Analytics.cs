// Stand-in for an analytics service (not rebuilt): keeps and logs the events and timed events it
// was sent.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
    /// <summary>
    /// Every event sent, as "name", "begin:name" or "end:name".
    /// </summary>
    public static readonly List<string> events = new List<string>();

    /// <summary>
    /// The parameters sent with each timed event's begin and end, by the same key.
    /// </summary>
    public static readonly Dictionary<string, Dictionary<string, string>> parameters = new Dictionary<string, Dictionary<string, string>>();

    public static void LogEvent(string name)
    {
        Keep(name, null);
    }

    public static void BeginTimedEvent(string name, Dictionary<string, string> values)
    {
        Keep("begin:" + name, values);
    }

    public static void EndTimedEvent(string name, Dictionary<string, string> values)
    {
        Keep("end:" + name, values);
    }

    private static void Keep(string key, Dictionary<string, string> values)
    {
        events.Add(key);
        if (values != null)
        {
            parameters[key] = new Dictionary<string, string>(values);
        }
        Debug.Log("Analytics: " + key);
    }

    public static void Reset()
    {
        events.Clear();
        parameters.Clear();
    }
}
