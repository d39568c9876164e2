/*
 * Collects every Unity log message into one growing static string and draws it in a box on screen.
 * Awake sets this instance as SP and hooks the log callback.
 */
using UnityEngine;

public class OnScreenLog : MonoBehaviour {
	
	public static OnScreenLog SP;

	private static string myLog = string.Empty;
	
	public GUISkin mSkin;
	
	string output = string.Empty;
	
	void Awake(){
		SP = this;
		
		Application.RegisterLogCallback(HandleLog);	
	}
	
	void HandleLog (string logString, string stackTrace, LogType type)
	{
		output = logString;
		myLog = myLog + "\n" + output;
	}
	
	void OnGUI(){
		GUI.skin = mSkin;
		// The box fills the lower half of the screen, with a 10 pixel margin at the sides and
		// bottom.
		GUI.Box(new Rect(10,Screen.height/2,Screen.width - 20 , Screen.height/2 - 10),myLog );
	}
}
