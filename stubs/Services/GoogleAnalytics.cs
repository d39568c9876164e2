// Stand-in for the Google Analytics plugin: logs what it would send instead of sending it.
using UnityEngine;

namespace Google
{
#pragma warning disable CS8981 // the plugin's own lower-case name
	public static class analytics
	{
		public static void logPageView (string page)
		{
			Debug.Log ("analytics: page view " + page);
		}

		public static void logEvent (string category, string action, string label, string value)
		{
			Debug.Log ("analytics: event " + category + " / " + action + " / " + label + " / " + value);
		}

		public static void logEvent (string page, string category, string action, string label, int value)
		{
			Debug.Log ("analytics: event " + page + ": " + category + " / " + action + " / " + label + " = " + value);
		}
	}
}
