using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene, pause and quit hooks forward to TrackEvent; every tracking method returns early while the
/// Spil objects are null.
/// </summary>
public class MINEVELAnalyticsLayer : MonoBehaviour 
{
	
	
	//---------------------
	//-----LISTENING-------
	//---------------------
	
	void Awake()
	{
		// Sends the first scene once, which Unity gives no load callback for.
		OnLevelWasLoaded(Application.loadedLevel);
	}
	
	void OnApplicationPause(bool paused)
	{		if(paused)
			TrackEvent("game.paused");
		else
			TrackEvent("game.resumed");
	}

	void OnApplicationQuit()
	{	TrackEvent("game.quit");	}

	void OnLevelWasLoaded(int level) 
	{
		TrackEvent("game.scene","scene", Application.loadedLevelName); 
	}
	
	//---------------------
	//-----TRACKING--------
	//---------------------	
	public static void TrackEvent(string eventName) // Track an event
	{
		if (M2HSPIL.SP == null || M2HSPIL.instance == null) return;
	}

	public static void TrackTimedEvent(string eventName)	// Start tracking an event (to know the duration of it)
	{		
		if (M2HSPIL.SP == null || M2HSPIL.instance == null) return;
	}

	public static void EndTimedEvent(string eventName)		// Stop tracking an event
	{		
		if (M2HSPIL.SP == null || M2HSPIL.instance == null) return;
	}
	
	
	public static void TrackEvent(string eventName, Dictionary<string, string> param)	// Track an event with parameters
	{
		if (M2HSPIL.SP == null || M2HSPIL.instance == null) return;
	}
	
	public static void TrackEvent(string eventName, string action, string value)	// Track an event with one parameter
	{
		if (M2HSPIL.SP == null || M2HSPIL.instance == null) return;
		// The parameter dictionary is built and then not used further.
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add(action, value);
	}
	
	
	
}
