using UnityEngine;

public class SetColorTintFadeIn : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		// Only objects started within the first 5 seconds of play get a white tint.
		if(Time.time < 5) {
			GetComponent<UISprite>().color = Color.white;
		}	
	}
}
