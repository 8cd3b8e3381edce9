// Stand-in for Google Analytics V3 (an analytics service): keeps each event logged and writes it to the log.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3
{
	public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	/// <summary>Events logged so far, as "category/action/label/value".</summary>
	public readonly List<string> Events = new List<string>();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		string entry = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
		Events.Add(entry);
		Debug.Log("GoogleAnalytics: event " + entry);
	}
}
