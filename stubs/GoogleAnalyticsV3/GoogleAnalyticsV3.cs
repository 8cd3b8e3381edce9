// Stand-in for Google Analytics V3 (an analytics service): writes each event logged to the log.
using UnityEngine;

public class GoogleAnalyticsV3
{
	public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		string entry = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
		Debug.Log("GoogleAnalytics: event " + entry);
	}
}
