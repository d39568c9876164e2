/*
 * Survives scene loads and, in the web player, asks the host page for its hostname. Each of three
 * JavaScript snippets checks for a different page-side Unity object and, if it exists, sends the
 * hostname back. The message goes by SendMessage to the GameObject named "WebCommunication" and
 * its SetWebURL method, which stores it in the static webURL.
 */
using UnityEngine;

public class WebCommunication : MonoBehaviour {
	
	public static string webURL = string.Empty;
	
	void Awake () {
		DontDestroyOnLoad (this);
		
		//we gaan de object sturen een message te verzenden met onze url brted javascript module
		CheckURL();
		Invoke("Invoke",5.0f);
	}
	
	void CheckURL(){
		if(Application.isWebPlayer ){
			Debug.Log("WebCommunication.CheckURL fired.");
			
			// Each snippet does nothing if its page object is undefined, so pages without that
			// object are skipped without an error. The reply only arrives if this GameObject is
			// named exactly "WebCommunication".
			Application.ExternalEval(
				 "if(typeof a10UnitySupport != 'undefined'){ "
				+  " a10UnitySupport.getUnityObject().SendMessage(\"WebCommunication\", \"SetWebURL\", window.location.hostname); " 
				+ " }"
			);
			//test:
			Application.ExternalEval(
				 "if(typeof u != 'undefined'){ "
				+  " u.getUnity().SendMessage(\"WebCommunication\", \"SetWebURL\", window.location.hostname); " 
				+ " }"
			);
			
			
			Application.ExternalEval(
				 "if(typeof UnityObject2 != 'undefined'){  " 
				 + " UnityObject2.instances[0].getUnity().SendMessage(\"WebCommunication\", \"SetWebURL\", window.location.hostname); " 
				 + " }"
			);
		}
	}
	
	void SetWebURL( string url){
		Debug.Log("Received SetWebURL: "+ url);
		webURL = url;
	}
		
}
