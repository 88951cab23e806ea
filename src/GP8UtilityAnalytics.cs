/*
 * Forwards game events to Analytics. A timed event is started by one call and closed by another
 * with the same event name, each passing its parameters.
 */
using System.Collections.Generic;

/// <summary>
/// The game's analytics events, plain and timed.
/// </summary>
public static class GP8UtilityAnalytics
{
	public static void AnalyticsLogEvent (string eventName)
	{
		Analytics.LogEvent (eventName);
	}

	public static void AnalyticsLogTimedEventWithParameters (string eventName, Dictionary<string, string> parameters)
	{
		Analytics.BeginTimedEvent (eventName, parameters);
	}

	public static void AnalyticsEndTimedEventWithParameters (string eventName, Dictionary<string, string> parameters)
	{
		Analytics.EndTimedEvent (eventName, parameters);
	}
}
