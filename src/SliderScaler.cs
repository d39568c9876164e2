/*
 * Once, at start, sets this object's x scale from the GUI width implied by the screen aspect.
 */
using UnityEngine;

public class SliderScaler : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		float guiWidth = GUIUtils.GUIHeight * ((float)Screen.width/(float)Screen.height);
		
		// 886 + 400 - 47 = 1239, so a GUI width of 2048 gives an x scale of 809.
		float distFromMid = guiWidth - 886 - 400 + 47;
		transform.localScale = new Vector3(distFromMid , transform.localScale.y , transform.localScale.z);
	}
	
}
